/*
 * Keeps one persistent instance that schedules local Android notifications through
 * NotificationManager: five daily-reward reminders and one token-recovery reminder. Notification
 * IDs are stored in PlayerPrefs so a later session can cancel what an earlier one scheduled, with
 * -1 meaning none is recorded. On start both kinds are rescheduled. On pause the token reminder is
 * rescheduled or removed according to a saved toggle, and on resume the pending one is cancelled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using Assets.SimpleAndroidNotifications;

public class PushNotificator : MonoBehaviour {
    public static PushNotificator instance;
    
    /// <summary>
    /// -1 marks an ID with no scheduled notification; these values mirror the CFG_notificationID_*
    /// PlayerPrefs keys.
    /// </summary>
    int notificationID_dailyReward_day1 = -1, notificationID_dailyReward_day3 = -1, notificationID_dailyReward_day7 = -1,
        notificationID_dailyReward_day15 = -1, notificationID_dailyReward_day30 = -1, notificationID_tokenRecovery = -1;

    Color dailyRewardNotificationColor = new Color(64 / 255.0f, 90 / 255.0f, 145 / 255.0f),
    tokenRecoverNotificationColor = new Color(223 / 255.0f, 26 / 255.0f, 26 / 255.0f);

    int currentTokensQuantity, secondsAheadToSchedule;
    /// <summary>
    /// 86,400 seconds; thirty days is 2,592,000, well inside int range.
    /// </summary>
    public const int oneDayInSeconds = 24 * 3600;
    
    long dateTemp;
    DateTime currentDate;
    DateTime oldDate;
    TimeSpan timeDifference;

    void Awake () {
        if (instance == null) {
            instance = this;
        } else {
            // Only this component is removed from a duplicate, and the next line marks the
            // surviving instance to outlive scene loads.
            Destroy(this);
        }
        DontDestroyOnLoad(instance);
    }

    void Start () {
        notificationID_dailyReward_day1 = PlayerPrefs.GetInt("CFG_notificationID_dailyReward_day1", -1);
        notificationID_dailyReward_day3 = PlayerPrefs.GetInt("CFG_notificationID_dailyReward_day3", -1);
        notificationID_dailyReward_day7 = PlayerPrefs.GetInt("CFG_notificationID_dailyReward_day7", -1);
        notificationID_dailyReward_day15 = PlayerPrefs.GetInt("CFG_notificationID_dailyReward_day15", -1);
        notificationID_dailyReward_day30 = PlayerPrefs.GetInt("CFG_notificationID_dailyReward_day30", -1);

        // Runs after the saved IDs are loaded, so reminders from a previous session are cancelled
        // before new ones are made.
        ResetDailyRewardNotification();

        notificationID_tokenRecovery = PlayerPrefs.GetInt("CFG_notificationID_tokenRecovery", -1);

        ResetNotificationForTokenRecovery();
    }

    public void ResetDailyRewardNotification () {
        // Only the day-1 ID is checked. The five IDs are written together below, so a set day-1 ID
        // stands for the whole group.
        if (notificationID_dailyReward_day1 != -1) {
            NotificationManager.Cancel(notificationID_dailyReward_day1);
            NotificationManager.Cancel(notificationID_dailyReward_day3);
            NotificationManager.Cancel(notificationID_dailyReward_day7);
            NotificationManager.Cancel(notificationID_dailyReward_day15);
            NotificationManager.Cancel(notificationID_dailyReward_day30);
        }

        // Reminders fire 1, 3, 7, 15 and 30 days from now, so each call moves the whole series
        // forward from the current moment.
        notificationID_dailyReward_day1 = NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds(oneDayInSeconds), "Grand Shooter", TextController.instance.TranslateAndChangeCase("messageDailyReward"), dailyRewardNotificationColor, NotificationIcon.Event);
        notificationID_dailyReward_day3 = NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds(oneDayInSeconds * 3), "Grand Shooter", TextController.instance.TranslateAndChangeCase("messageDailyReward"), dailyRewardNotificationColor, NotificationIcon.Event);
        notificationID_dailyReward_day7 = NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds(oneDayInSeconds * 7), "Grand Shooter", TextController.instance.TranslateAndChangeCase("messageDailyReward"), dailyRewardNotificationColor, NotificationIcon.Event);
        notificationID_dailyReward_day15 = NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds(oneDayInSeconds * 15), "Grand Shooter", TextController.instance.TranslateAndChangeCase("messageDailyReward"), dailyRewardNotificationColor, NotificationIcon.Event);
        notificationID_dailyReward_day30 = NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds(oneDayInSeconds * 30), "Grand Shooter", TextController.instance.TranslateAndChangeCase("messageDailyReward"), dailyRewardNotificationColor, NotificationIcon.Event);

        PlayerPrefs.SetInt("CFG_notificationID_dailyReward_day1", notificationID_dailyReward_day1);
        PlayerPrefs.SetInt("CFG_notificationID_dailyReward_day3", notificationID_dailyReward_day3);
        PlayerPrefs.SetInt("CFG_notificationID_dailyReward_day7", notificationID_dailyReward_day7);
        PlayerPrefs.SetInt("CFG_notificationID_dailyReward_day15", notificationID_dailyReward_day15);
        PlayerPrefs.SetInt("CFG_notificationID_dailyReward_day30", notificationID_dailyReward_day30);
    }

    void OnRegisteredForPushNotifications (string token) {
    }

    void OnFailedToRegisteredForPushNotifications (string error) {
    }

    void OnPushNotificationsReceived (string payload) {
    }

    void OnApplicationPause (bool paused) {
        // On pause the token reminder is rescheduled or cancelled according to the toggle. On
        // resume it is cancelled but its ID is kept, so the next scheduling cancels it again
        // before making a new one.
        if (paused == true) {
            ResetNotificationForTokenRecovery();
        } else {
            ClearPreviousNotificationForTokenRecovery();
        }
    }

    public void ScheduleNotificationForTokenRecovery () {
        secondsAheadToSchedule = InventoryController.instance.GetTotalTimeForTokenRecovery();

        // Zero or less means nothing is left to recover, and any earlier reminder is left as it
        // is.
        if (secondsAheadToSchedule > 0) {
            ClearPreviousNotificationForTokenRecovery();
            notificationID_tokenRecovery = NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds(secondsAheadToSchedule), "Grand Shooter", TextController.instance.TranslateAndChangeCase("messageTokensRecovered"), tokenRecoverNotificationColor, NotificationIcon.Event);
            PlayerPrefs.SetInt("CFG_notificationID_tokenRecovery", notificationID_tokenRecovery);
        }
    }

    public void UnScheduleNotificationForTokenRecovery () {
        // Unlike ClearPreviousNotificationForTokenRecovery, this also resets the ID to -1 in
        // memory and in PlayerPrefs.
        if (notificationID_tokenRecovery != -1) {
            NotificationManager.Cancel(notificationID_tokenRecovery);
            Debug.Log("Cancelled notification id: " + notificationID_tokenRecovery);
            notificationID_tokenRecovery = -1;
            PlayerPrefs.SetInt("CFG_notificationID_tokenRecovery", notificationID_tokenRecovery);
        }
    }

    void ResetNotificationForTokenRecovery () {
        // The toggle defaults to 1 when never saved, so reminders stay on unless turned off.
        if (PlayerPrefs.GetInt("CFG_notifyTokenToggle", 1) == 1) {
            ScheduleNotificationForTokenRecovery();
        } else {
            UnScheduleNotificationForTokenRecovery();
        }
    }
    
    void ClearPreviousNotificationForTokenRecovery () {
        if (notificationID_tokenRecovery != -1) {
            NotificationManager.Cancel(notificationID_tokenRecovery);
        }
    }
}
