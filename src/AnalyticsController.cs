/*
 * Sends gameplay analytics from one persistent object to two back ends: Unity Analytics custom
 * events carrying named parameter dictionaries, and Google Play Games event counters that are
 * incremented by an amount. Each public Event_ method starts one coroutine per back end, and some
 * events go to Unity Analytics only. Most coroutines do their work before their first yield, so
 * the send happens inside the StartCoroutine call itself, while the player-died pair waits one
 * frame first. Google increments are made only while the local Social user is authenticated;
 * otherwise they are dropped, not queued. A static field holds the single instance, which survives
 * scene loads, and one shared string field carries the chosen purchase event ID.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine.SocialPlatforms;



/// <summary>
/// Callers reach this through the static instance field. That only works after Awake has run on the
/// first copy placed in a scene.
/// </summary>
public class AnalyticsController : MonoBehaviour {

    /// <summary>
    /// Set by the first copy whose Awake runs, and null before that. Later copies never replace it,
    /// so code that runs before that Awake, or in a scene loaded without this object, sees null.
    /// </summary>
    public static AnalyticsController instance;

    /// <summary>
    /// Used only by the ProgressionStatus overload of Event_RaisedProgress. The value is sent as
    /// its name text, so Complete arrives as the string "Complete", not as a number.
    /// </summary>
    public enum ProgressionStatus { Start, Complete, Fail }

    #region Event names google play

    /// <summary>
    /// Event IDs passed to PlayGamesPlatform.Instance.Events.IncrementEvent. Each call adds its
    /// amount to the counter that the ID names.
    /// </summary>
    const string google_watchedAd = "EVENT_ID_WATCHED_AD";
    const string google_startedStage = "EVENT_ID_STARTED_STAGE";
    const string google_playerDied = "EVENT_ID_PLAYER_DIED";
    const string google_completedStage = "EVENT_ID_COMPLETED_STAGE";
    const string google_raisedProgress = "EVENT_ID_COMPLETED_STAGE";
    const string google_gainedCurrencyNormal = "EVENT_ID_GAINED_CURRENCY_NORMAL";
    const string google_spentCurrencyNormal = "EVENT_ID_SPENT_CURRENCY_NORMAL";
    const string google_spentCurrencyPremium = "EVENT_ID_SPENT_CURRENCY_PREMIUM";
    const string google_gainedCurrencyPremium = "EVENT_ID_GAINED_CURRENCY_PREMIUM";
    const string google_gainedExperience = "EVENT_ID_GAINED_EXPERIENCE";
    const string google_playerLevelUp = "EVENT_ID_PLAYER_LEVEL_UP";

    /// <summary>
    /// The weapon purchase IDs follow index order. Event_BoughtWeapon_Google maps weaponIndex n to
    /// google_boughtWeaponN, for n from 0 through 13.
    /// </summary>
    const string google_boughtWeapon0 = "EVENT_ID_BOUGHT_WEAPON_0";
    const string google_boughtWeapon1 = "EVENT_ID_BOUGHT_WEAPON_1";
    const string google_boughtWeapon2 = "EVENT_ID_BOUGHT_WEAPON_2";
    const string google_boughtWeapon3 = "EVENT_ID_BOUGHT_WEAPON_3";
    const string google_boughtWeapon4 = "EVENT_ID_BOUGHT_WEAPON_4";
    const string google_boughtWeapon5 = "EVENT_ID_BOUGHT_WEAPON_5";
    const string google_boughtWeapon6 = "EVENT_ID_BOUGHT_WEAPON_6";
    const string google_boughtWeapon7 = "EVENT_ID_BOUGHT_WEAPON_7";
    const string google_boughtWeapon8 = "EVENT_ID_BOUGHT_WEAPON_8";
    const string google_boughtWeapon9 = "EVENT_ID_BOUGHT_WEAPON_9";
    const string google_boughtWeapon10 = "EVENT_ID_BOUGHT_WEAPON_10";
    const string google_boughtWeapon11 = "EVENT_ID_BOUGHT_WEAPON_11";
    const string google_boughtWeapon12 = "EVENT_ID_BOUGHT_WEAPON_12";
    const string google_boughtWeapon13 = "EVENT_ID_BOUGHT_WEAPON_13";

    /// <summary>
    /// The item purchase IDs follow index order. Event_BoughtItem_Google maps itemIndex n to
    /// google_boughtItemN, for n from 0 through 5.
    /// </summary>
    const string google_boughtItem0 = "EVENT_ID_BOUGHT_ITEM_0";
    const string google_boughtItem1 = "EVENT_ID_BOUGHT_ITEM_1";
    const string google_boughtItem2 = "EVENT_ID_BOUGHT_ITEM_2";
    const string google_boughtItem3 = "EVENT_ID_BOUGHT_ITEM_3";
    const string google_boughtItem4 = "EVENT_ID_BOUGHT_ITEM_4";
    const string google_boughtItem5 = "EVENT_ID_BOUGHT_ITEM_5";

    /// <summary>
    /// Scratch field shared by the two purchase coroutines. Each coroutine writes it and reads it
    /// back before its first yield, all inside one StartCoroutine call, so two purchases reported
    /// in the same frame do not mix their IDs.
    /// </summary>
    string stringTemp;
    #endregion

    /// <summary>
    /// Runs once per copy when it loads. The first copy claims the static instance; any later copy,
    /// such as one in a scene loaded again, removes itself.
    /// </summary>
    private void Awake() {
        // Singleton
        if (instance == null) {
            instance = this;
        }
        else {
            // Destroys the newcomer's whole GameObject, not just this component, so any other
            // components on that object go with it. The return keeps the duplicate from being
            // marked to survive loads.
            Destroy(gameObject);
            return;
        }

        // Keeps the surviving instance, and any coroutines it is running, alive across scene
        // loads.
        DontDestroyOnLoad(this.gameObject);
    }

    #region Send events functions

    /// <summary>
    /// Both coroutines started here yield once before sending. If this object is disabled or
    /// destroyed during that frame, Unity stops them and neither event is sent.
    /// </summary>
    public void Event_PlayerDied(float stageID, float playTime, int score, int starsAmount, int playerTotalStars, int killerEnemyEventID) {
        StartCoroutine(Event_PlayerDied_UnityAnalytics( stageID,  playTime,  score,  starsAmount,  playerTotalStars,  killerEnemyEventID));
        StartCoroutine(Event_PlayerDied_Google());
    }

    /// <summary>
    /// Unity Analytics receives the stage details as parameters. The Google side only adds one to a
    /// completion counter per call.
    /// </summary>
    public void Event_CompletedStage(string levelName, float chapterID, float actID, float missionID, float difficultyID, float playTime, 
        int score, int stageStars, int stageStarsRecord, int playerTotalStars, int timesPlayedThisMission, string eventIDs) {
        StartCoroutine(Event_CompletedStage_UnityAnalytics( levelName,  chapterID,  actID,  missionID,  difficultyID,  playTime,  score,  stageStars,  playerTotalStars,  timesPlayedThisMission));
        StartCoroutine(Event_CompletedStage_Google());
    }

    /// <summary>
    /// Reported to Unity Analytics only; no Google counter is touched for weapon usage.
    /// </summary>
    public void Event_WeaponUsage(string level_name, string gameState, int mainWeaponIndex, int mainWeaponShots, float mainWeaponSelectedInSeconds, int specialWeaponIndex, int specialWeaponShots, float specialWeaponSelectedInSeconds) {
        StartCoroutine(Event_WeaponUsage_UnityAnalytics( level_name,  gameState,  mainWeaponIndex,  mainWeaponShots,  mainWeaponSelectedInSeconds,  specialWeaponIndex,  specialWeaponShots,  specialWeaponSelectedInSeconds));
    }

    /// <summary>
    /// This overload also bumps a Google counter. The ProgressionStatus overload below reports to
    /// Unity Analytics only, though both send the event name RaisedProgress with different
    /// parameter keys.
    /// </summary>
    public void Event_RaisedProgress(int newStageID, int playerTotalStars) {
        StartCoroutine(Event_RaisedProgress_UnityAnalytics( newStageID,  playerTotalStars));
        StartCoroutine(Event_RaisedProgress_Google());
    }

    public void Event_RaisedProgress(ProgressionStatus progressionStatus, int playerTotalStars) {
        StartCoroutine(Event_RaisedProgress_UnityAnalytics(progressionStatus, playerTotalStars));
    }

    public void Event_StartedStage(string sceneName, int playerTotalStars, int playerTokensLeft) {
        StartCoroutine(Event_StartedStage_UnityAnalytics( sceneName,  playerTotalStars,  playerTokensLeft));
        StartCoroutine(Event_StartedStage_Google());
    }

    /// <summary>
    /// The amount is cast to int for Unity Analytics but passed to Google as uint. In C#'s default
    /// unchecked context, an amount above int.MaxValue wraps: 3000000000 is sent to Unity as
    /// -1294967296, while Google still adds 3000000000.
    /// </summary>
    public void Event_GainedCurrencyNormal(uint normalQuantity, int normalCurrencyTotal) {
        StartCoroutine(Event_GainedCurrencyNormal_UnityAnalytics((int)normalQuantity, normalCurrencyTotal));
        StartCoroutine(Event_GainedCurrencyNormal_Google(normalQuantity));

    }

    /// <summary>
    /// Same split as the gained-currency method: the cast int goes to Unity Analytics together with
    /// the caller's running total, and the raw uint goes to the Google spent counter.
    /// </summary>
    public void Event_SpentCurrencyNormal(uint normalQuantity, int normalCurrencyTotal) {
        StartCoroutine(Event_SpentCurrencyNormal_UnityAnalytics((int)normalQuantity, normalCurrencyTotal));
        StartCoroutine(Event_SpentCurrencyNormal_Google(normalQuantity));
    }

    /// <summary>
    /// Premium currency follows the same pattern as normal currency, with its own event names and
    /// Google counter.
    /// </summary>
    public void Event_GainedCurrencyPremium(uint premiumQuantity, int premiumCurrencyTotal) {
        StartCoroutine(Event_GainedCurrencyPremium_UnityAnalytics((int)premiumQuantity, premiumCurrencyTotal));
        StartCoroutine(Event_GainedCurrencyPremium_Google(premiumQuantity));
    }

    public void Event_SpentCurrencyPremium(uint premiumQuantity, int premiumCurrencyTotal) {
        StartCoroutine(Event_SpentCurrencyPremium_UnityAnalytics((int)premiumQuantity, premiumCurrencyTotal));
        StartCoroutine(Event_SpentCurrencyPremium_Google(premiumQuantity));
    }

    /// <summary>
    /// Google adds the full experience amount to its counter, so the counter sums experience rather
    /// than counting events. Unity gets the amount and the total.
    /// </summary>
    public void Event_GainedExperience(uint experienceQuantity, int experienceTotal) {
        StartCoroutine(Event_GainedExperience_UnityAnalytics((int)experienceQuantity, experienceTotal));
        StartCoroutine(Event_GainedExperience_Google(experienceQuantity));
    }

    /// <summary>
    /// Unity Analytics receives weaponIndex as a plain number. Google turns it into one of fourteen
    /// fixed counter IDs.
    /// </summary>
    public void Event_BoughtWeapon(int weaponIndex) {
        StartCoroutine(Event_BoughtWeapon_UnityAnalytics(weaponIndex));
        StartCoroutine(Event_BoughtWeapon_Google(weaponIndex));
    }

    /// <summary>
    /// Unity Analytics receives itemIndex as a plain number. Google turns it into one of six fixed
    /// counter IDs.
    /// </summary>
    public void Event_BoughtItem(int itemIndex) {
        StartCoroutine(Event_BoughtItem_UnityAnalytics(itemIndex));
        StartCoroutine(Event_BoughtItem_Google(itemIndex));
    }

    /// <summary>
    /// Only Unity Analytics sees newLevel; Google just adds one level-up.
    /// </summary>
    public void Event_PlayerLevelUp(int newLevel) {
        StartCoroutine(Event_PlayerLevelUp_UnityAnalytics(newLevel));
        StartCoroutine(Event_PlayerLevelUp_Google());
    }

    /// <summary>
    /// sceneName and reward are sent as text to Unity Analytics only. Google counts one watched ad
    /// per call.
    /// </summary>
    public void Event_WatchedAd(string sceneName, string reward) {
        StartCoroutine(Event_WatchedAd_UnityAnalytics( sceneName,  reward));
        StartCoroutine(Event_WatchedAd_Google());
    }

    /// <summary>
    /// Reported to Unity Analytics only, with no parameters.
    /// </summary>
    public void Event_ClickedMoreGamesButton() {
        StartCoroutine(Event_ClickedMoreGamesButton_UnityAnalytics());
    }

    /// <summary>
    /// Reported to Unity Analytics only, with no parameters.
    /// </summary>
    public void Event_ClickedMoreGamesAd() {
        StartCoroutine(Event_ClickedMoreGamesAd_UnityAnalytics());
    }

    #endregion


    /// <summary>
    /// Every Google increment is gated on the Unity Social API's local user being authenticated.
    /// The check is made at send time, so events fired before sign-in completes are skipped and not
    /// retried later.
    /// </summary>
    bool CheckPostAllowed() {
        if (Social.localUser.authenticated == true) {
            return true;
        }
        else {
            return false;
        }
    }

    #region Event sending coroutines Google
    /// <summary>
    /// The increment happens before the yield, so it runs inside StartCoroutine. The yield only
    /// lets the coroutine end on the next frame.
    /// </summary>
    IEnumerator Event_WatchedAd_Google() {
        if (CheckPostAllowed() == true) {
            PlayGamesPlatform.Instance.Events.IncrementEvent(google_watchedAd, 1);
        }
        yield return null;
    }

    IEnumerator Event_PlayerLevelUp_Google() {
        if (CheckPostAllowed() == true) {
            PlayGamesPlatform.Instance.Events.IncrementEvent(google_playerLevelUp, 1);
        }
        yield return null;
    }

    /// <summary>
    /// Picks the item ID for indices 0 through 5 into stringTemp, then increments that counter by
    /// one if the user is signed in.
    /// </summary>
    IEnumerator Event_BoughtItem_Google(int itemIndex) {
        switch (itemIndex) {
            case 0:
                stringTemp = google_boughtItem0;
                break;
            case 1:
                stringTemp = google_boughtItem1;
                break;
            case 2:
                stringTemp = google_boughtItem2;
                break;
            case 3:
                stringTemp = google_boughtItem3;
                break;
            case 4:
                stringTemp = google_boughtItem4;
                break;
            case 5:
                stringTemp = google_boughtItem5;
                break;
        }

        if (CheckPostAllowed() == true) {
            PlayGamesPlatform.Instance.Events.IncrementEvent(stringTemp, 1);
        }
        yield return null;
    }

    IEnumerator Event_BoughtWeapon_Google(int weaponIndex) {


        // Only indices 0 through 13 have a case. The chosen ID is kept in stringTemp until the
        // increment below reads it in the same synchronous step.
        switch (weaponIndex) {
            case 0:
                stringTemp = google_boughtWeapon0;
                break;
            case 1:
                stringTemp = google_boughtWeapon1;
                break;
            case 2:
                stringTemp = google_boughtWeapon2;
                break;
            case 3:
                stringTemp = google_boughtWeapon3;
                break;
            case 4:
                stringTemp = google_boughtWeapon4;
                break;
            case 5:
                stringTemp = google_boughtWeapon5;
                break;
            case 6:
                stringTemp = google_boughtWeapon6;
                break;
            case 7:
                stringTemp = google_boughtWeapon7;
                break;
            case 8:
                stringTemp = google_boughtWeapon8;
                break;
            case 9:
                stringTemp = google_boughtWeapon9;
                break;
            case 10:
                stringTemp = google_boughtWeapon10;
                break;
            case 11:
                stringTemp = google_boughtWeapon11;
                break;
            case 12:
                stringTemp = google_boughtWeapon12;
                break;
            case 13:
                stringTemp = google_boughtWeapon13;
                break;
        }

        if (CheckPostAllowed() == true) {
            PlayGamesPlatform.Instance.Events.IncrementEvent(stringTemp, 1);
        }
        yield return null;
    }

    /// <summary>
    /// Passes the full quantity as the increment, so this counter totals experience points rather
    /// than counting calls.
    /// </summary>
    IEnumerator Event_GainedExperience_Google(uint quantity) {
        if (CheckPostAllowed() == true) {
            PlayGamesPlatform.Instance.Events.IncrementEvent(google_gainedExperience, quantity);
        }
        yield return null;
    }

    /// <summary>
    /// Adds the whole uint quantity, not the int cast sent to Unity Analytics, so the two back ends
    /// can differ for very large amounts.
    /// </summary>
    IEnumerator Event_GainedCurrencyNormal_Google(uint quantity) {
        if (CheckPostAllowed() == true) {
            PlayGamesPlatform.Instance.Events.IncrementEvent(google_gainedCurrencyNormal, quantity);
        }
        yield return null;
    }

    IEnumerator Event_SpentCurrencyNormal_Google(uint quantity) {
        if (CheckPostAllowed() == true) {
            PlayGamesPlatform.Instance.Events.IncrementEvent(google_spentCurrencyNormal, quantity);
        }
        yield return null;
    }

    IEnumerator Event_GainedCurrencyPremium_Google(uint quantity) {
        if (CheckPostAllowed() == true) {
            PlayGamesPlatform.Instance.Events.IncrementEvent(google_gainedCurrencyPremium, quantity);
        }
        yield return null;
    }

    IEnumerator Event_SpentCurrencyPremium_Google(uint quantity) {
        if (CheckPostAllowed() == true) {
            PlayGamesPlatform.Instance.Events.IncrementEvent(google_spentCurrencyPremium, quantity);
        }
        yield return null;
    }

    IEnumerator Event_StartedStage_Google() {
        if (CheckPostAllowed() == true) {
            PlayGamesPlatform.Instance.Events.IncrementEvent(google_startedStage, 1);
        }
        yield return null;
    }

    /// <summary>
    /// The leading yield defers both the authentication check and the increment to the next frame.
    /// Signing in or out during that frame changes whether this death is counted.
    /// </summary>
    IEnumerator Event_PlayerDied_Google() {

        yield return null;

        if (CheckPostAllowed() == true) {
            PlayGamesPlatform.Instance.Events.IncrementEvent(google_playerDied, 1);
        }

        yield return null;
    }

    IEnumerator Event_CompletedStage_Google() {
        if (CheckPostAllowed() == true) {
            PlayGamesPlatform.Instance.Events.IncrementEvent(google_completedStage, 1);
        }
        yield return null;
    }

    IEnumerator Event_RaisedProgress_Google() {
        if (CheckPostAllowed() == true) {
            PlayGamesPlatform.Instance.Events.IncrementEvent(google_raisedProgress, 1);
        }
        yield return null;
    }

    #endregion

    #region Event sending coroutines unity analytics

    /// <summary>
    /// Each Unity Analytics coroutine builds a fresh name-to-value dictionary and hands it, with a
    /// fixed event name, to CustomEvent. The keys are the parameter names that get reported, so
    /// changing a key changes what the reports show.
    /// </summary>
    IEnumerator Event_StartedStage_UnityAnalytics(string sceneName, int playerTotalStars, int playerTokensLeft) {
        string eventName;
        Dictionary<string, object> customEvents;

        eventName = "StartedStage";
        customEvents = new Dictionary<string, object>()
        {
        {"sceneName", sceneName},
        {"playerTotalStars", playerTotalStars},
        {"playerTokensLeft", playerTokensLeft }
    };
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, customEvents);

        yield return null;
    }

    /// <summary>
    /// Waits one frame before sending, like its Google partner. The event is named GameOver, and
    /// starsAmount goes under the key stageStars, which is the same key CompletedStage uses for a
    /// stage's stars.
    /// </summary>
    IEnumerator Event_PlayerDied_UnityAnalytics(float stageID, float playTime, int score, int starsAmount, int playerTotalStars, int killerEnemyEventID) {

        yield return null;

        string eventName;
        Dictionary<string, object> customEvents;

        eventName = "GameOver";
        customEvents = new Dictionary<string, object>()
        {
        {"stageID", stageID},
        {"playTime", playTime},
        {"score", score},
        {"stageStars", starsAmount },
        {"playerTotalStars", playerTotalStars },
        {"killerEnemyEventID", killerEnemyEventID}

    };
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, customEvents);

        yield return null;

    }

    /// <summary>
    /// The chapter, act, mission and difficulty IDs are boxed as floats, so they are reported as
    /// floating-point values even when they hold whole numbers.
    /// </summary>
    IEnumerator Event_CompletedStage_UnityAnalytics(string levelName, float chapterID, float actID, float missionID, float difficultyID, float playTime, 
        int score, int stageStars, int playerTotalStars, int timesPlayedThisMission) {
        string eventName;
        Dictionary<string, object> customEvents;

        eventName = "CompletedStage";
        customEvents = new Dictionary<string, object>()
        {
        {"levelName", levelName},
        {"chapterID", chapterID},
        {"actID", actID},
        {"missionID", missionID},
        {"difficultyID", difficultyID },
        {"playTime", playTime},
        {"score", score},
        {"stageStars", stageStars},
        {"playerTotalStars", playerTotalStars},
        {"timesPlayedThisMission", timesPlayedThisMission }
    };
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, customEvents);

        yield return null;

    }

    /// <summary>
    /// Reports per-weapon counts and selection times for one level and game state. The values go in
    /// exactly as given; nothing here sums or checks them.
    /// </summary>
    IEnumerator Event_WeaponUsage_UnityAnalytics(string level_name, string gameState, int mainWeaponIndex, int mainWeaponShots, float mainWeaponSelectedInSeconds, int specialWeaponIndex, int specialWeaponShots, float specialWeaponSelectedInSeconds) {
        string eventName;
        Dictionary<string, object> customEvents;

        eventName = "WeaponUsage";
        customEvents = new Dictionary<string, object>()
        {
        {"level_name", level_name},
        {"gameState", gameState},
        {"mainWeaponIndex", mainWeaponIndex},
        {"mainWeaponShots", mainWeaponShots},
        {"mainWeaponSelectedInSeconds", mainWeaponSelectedInSeconds },
        {"specialWeaponIndex", specialWeaponIndex},
        {"specialWeaponShots", specialWeaponShots},
        {"specialWeaponSelectedInSeconds", specialWeaponSelectedInSeconds}
    };
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, customEvents);
        yield return null;
    }

    /// <summary>
    /// Shares the event name RaisedProgress with the overload below but sends newStageID instead of
    /// progressionStatus, so the two appear as one event with differing parameters.
    /// </summary>
    IEnumerator Event_RaisedProgress_UnityAnalytics(int newStageID, int playerTotalStars) {
        string eventName;
        Dictionary<string, object> customEvents;

        eventName = "RaisedProgress";
        customEvents = new Dictionary<string, object>()
        {
        {"newStageID", newStageID },
        {"playerTotalStars", playerTotalStars}
    };
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, customEvents);
        yield return null;
    }

    /// <summary>
    /// ToString turns the enum into its member name, for example ProgressionStatus.Fail becomes
    /// "Fail".
    /// </summary>
    IEnumerator Event_RaisedProgress_UnityAnalytics(ProgressionStatus progressionStatus, int playerTotalStars) {
        string eventName;
        Dictionary<string, object> customEvents;

        eventName = "RaisedProgress";
        customEvents = new Dictionary<string, object>()
        {
        {"progressionStatus", progressionStatus.ToString() },
        {"playerTotalStars", playerTotalStars}
    };
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, customEvents);
        yield return null;
    }

    /// <summary>
    /// normalCurrencyGained arrives already cast from uint, so it can be negative if the caller's
    /// amount exceeded int.MaxValue.
    /// </summary>
    IEnumerator Event_GainedCurrencyNormal_UnityAnalytics(int normalCurrencyGained, int normalCurrencyTotal) {

        string eventName;
        Dictionary<string, object> customEvents;

        eventName = "GainedCurrencyNormal";
        customEvents = new Dictionary<string, object>()
        {
        {"normalCurrencyGained", normalCurrencyGained},
        {"normalCurrencyTotal", normalCurrencyTotal}
    };
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, customEvents);

        yield return null;
    }

    /// <summary>
    /// Receives the premium amount after the same uint-to-int cast as the normal currency path.
    /// </summary>
    IEnumerator Event_GainedCurrencyPremium_UnityAnalytics(int premiumCurrencyGained, int premiumCurrencyTotal) {
        string eventName;
        Dictionary<string, object> customEvents;

        eventName = "GainedCurrencyPremium";
        customEvents = new Dictionary<string, object>()
        {
        {"premiumCurrencyGained", premiumCurrencyGained},
        {"premiumCurrencyTotal", premiumCurrencyTotal}
    };
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, customEvents);

        yield return null;
    }

    /// <summary>
    /// The spent amount is reported as a positive number under its own event name, rather than as a
    /// negative gain.
    /// </summary>
    IEnumerator Event_SpentCurrencyNormal_UnityAnalytics(int normalCurrencySpent, int normalCurrencyTotal) {

        string eventName;
        Dictionary<string, object> customEvents;

        eventName = "SpentCurrencyNormal";
        customEvents = new Dictionary<string, object>()
        {
        {"normalCurrencySpent", normalCurrencySpent},
        {"normalCurrencyTotal", normalCurrencyTotal}
    };
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, customEvents);

        yield return null;
    }

    IEnumerator Event_SpentCurrencyPremium_UnityAnalytics(int premiumCurrencySpent, int premiumCurrencyTotal) {
        string eventName;
        Dictionary<string, object> customEvents;

        eventName = "SpentCurrencyPremium";
        customEvents = new Dictionary<string, object>()
        {
        {"premiumCurrencySpent", premiumCurrencySpent},
        {"premiumCurrencyTotal", premiumCurrencyTotal}
    };
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, customEvents);

        yield return null;
    }

    /// <summary>
    /// Reports the amount gained together with the total that the caller passed in; the total is
    /// not computed here.
    /// </summary>
    IEnumerator Event_GainedExperience_UnityAnalytics(int experienceGained, int experienceTotal) {
        string eventName;
        Dictionary<string, object> customEvents;

        eventName = "GainedExperience";
        customEvents = new Dictionary<string, object>()
        {
        {"experienceGained", experienceGained},
        {"experienceTotal", experienceTotal},
    };
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, customEvents);

        yield return null;
    }

    /// <summary>
    /// Sends only the raw index. Unlike the Google path, there is no range limit, so any int is
    /// reported as given.
    /// </summary>
    IEnumerator Event_BoughtWeapon_UnityAnalytics(int weaponIndex) {
        string eventName;
        Dictionary<string, object> customEvents;

        eventName = "BoughtWeapon";
        customEvents = new Dictionary<string, object>()
        {
        {"weaponIndex", weaponIndex }
    };
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, customEvents);

        yield return null;
    }

    /// <summary>
    /// Sends only the raw index, with no range limit, unlike the Google path.
    /// </summary>
    IEnumerator Event_BoughtItem_UnityAnalytics(int itemIndex) {
        string eventName;
        Dictionary<string, object> customEvents;

        eventName = "BoughtItem";
        customEvents = new Dictionary<string, object>()
        {
        {"itemIndex", itemIndex }
    };
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, customEvents);

        yield return null;
    }

    /// <summary>
    /// Reports the new level exactly as the caller passes it; no previous level is tracked here.
    /// </summary>
    IEnumerator Event_PlayerLevelUp_UnityAnalytics(int newLevel) {
        string eventName;
        Dictionary<string, object> customEvents;

        eventName = "PlayerLevelUp";
        customEvents = new Dictionary<string, object>()
        {
        {"newLevel", newLevel }
    };
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, customEvents);

        yield return null;
    }

    /// <summary>
    /// Both values are sent as strings, so an empty scene name or reward is sent as it stands.
    /// </summary>
    IEnumerator Event_WatchedAd_UnityAnalytics(string sceneName, string reward) {


        string eventName;
        Dictionary<string, object> customEvents;

        eventName = "WatchedAd";
        customEvents = new Dictionary<string, object>()
        {
        {"sceneName", sceneName },
        {"reward", reward }
    };
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, customEvents);

        yield return null;
    }

    /// <summary>
    /// Uses the CustomEvent overload that takes only an event name, so no parameters are attached.
    /// </summary>
    IEnumerator Event_ClickedMoreGamesButton_UnityAnalytics() {
        UnityEngine.Analytics.Analytics.CustomEvent("ClickedMoreGamesButton");

        yield return null;
    }

    /// <summary>
    /// Uses the CustomEvent overload that takes only an event name, so no parameters are attached.
    /// </summary>
    IEnumerator Event_ClickedMoreGamesAd_UnityAnalytics() {
        UnityEngine.Analytics.Analytics.CustomEvent("ClickedMoreGamesAd");

        yield return null;
    }

    #endregion
}
