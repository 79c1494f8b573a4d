/// <summary>
/// Holds compile-time string constants for object names, keys, paths, format strings and text
/// fragments, so each literal is written once. Because they are const, each use is copied into the
/// calling code at compile time, which also lets them serve as switch case labels and attribute
/// arguments. Many values are built to be joined: prefixes end in an underscore, slash or bracket,
/// and short fragments such as C, _A, _M and _D concatenate into names like C1_A1_M1_D. C# compares
/// strings by exact, case-sensitive text by default, so changing a value stops it matching anything
/// still written with the old text.
/// </summary>
public static class Strings
{
	/// <summary>
	/// Plain display text with a space, unlike the identifier-style values that follow.
	/// </summary>
	public const string grandShooter = "Grand Shooter";

	/// <summary>
	/// Same text as the property names Unity's built-in shaders use for the main texture and the
	/// tint colour; material property lookups go by exact name.
	/// </summary>
	public const string _MainTex = "_MainTex";

	public const string _Color = "_Color";

	public const string _dot = ".";

	/// <summary>
	/// Leading-underscore suffixes, meant to follow another name rather than stand alone.
	/// </summary>
	public const string _GunPrefab = "_GunPrefab";

	public const string _MagazinePrefab = "_MagazinePrefab";

	/// <summary>
	/// Folder prefixes that already end in a slash, so "Guns/" + "X" gives "Guns/X" with no
	/// separator to add.
	/// </summary>
	public const string Guns_slash = "Guns/";

	public const string Magazines_slash = "Magazines/";

	/// <summary>
	/// Lowercase names with _L and _R side suffixes. These differ from Tags.chestTag and
	/// Tags.headTag, which are capitalised, so "chest" and "Chest" are different strings.
	/// </summary>
	public const string chest = "chest";

	public const string belly = "belly";

	public const string upper_arm_L = "upper_arm_L";

	public const string forearm_L = "forearm_L";

	public const string hand_L = "hand_L";

	public const string upper_arm_R = "upper_arm_R";

	public const string forearm_R = "forearm_R";

	public const string hand_R = "hand_R";

	public const string head = "head";

	public const string explosion = "explosion";

	public const string Explode = "Explode";

	public const string UVScrollAnimated = "UVScrollAnimated";

	public const string ReleaseTargetRealtime = "ReleaseTargetRealtime";

	public const string ReloadAreaCollider = "ReloadAreaCollider";

	public const string ReloadWarningText = "ReloadWarningText";

	public const string ChangeWeaponCollider = "ChangeWeaponCollider";

	public const string ButtonPauseCollider = "ButtonPauseCollider";

	public const string FastLoaderCollider = "FastLoaderCollider";

	public const string FastFowardButton = "FastFowardButton";

	public const string Animate = "Animate";

	public const string StopAnimation = "StopAnimation";

	public const string Action = "Action";

	public const string SceneLoader = "SceneLoader";

	public const string Benchmark = "Benchmark";

	public const string Intro = "Intro";

	public const string Menu = "Menu";

	public const string MissionSelect = "MissionSelect";

	public const string MenuLevel = "MenuLevel";

	/// <summary>
	/// MenuLevel with a suffix appended, so a prefix test against MenuLevel matches all three.
	/// </summary>
	public const string MenuLevel_Standalone = "MenuLevel_Standalone";

	public const string MenuLevel_SureShot = "MenuLevel_SureShot";

	/// <summary>
	/// Chap1_Act + "0" gives exactly Chap1_Act0.
	/// </summary>
	public const string Chap1_Act = "Chap1_Act";

	public const string Chap1_Act0 = "Chap1_Act0";

	public const string C1_A6_PostBoss = "C1_A6_PostBoss";

	/// <summary>
	/// Equals C + "1" + _A + "1" + _M + "1" + _D, so code can build it from the fragments below or
	/// use it whole.
	/// </summary>
	public const string C1_A1_M1_D = "C1_A1_M1_D";

	/// <summary>
	/// Leading-underscore suffixes, each meant to follow another name.
	/// </summary>
	public const string _Scenario = "_Scenario";

	public const string _Act = "_Act";

	public const string _Side = "_Side";

	public const string _Dif = "_Dif";

	/// <summary>
	/// Concatenation fragments: C is the first piece and _A, _M and _D each bring their own
	/// underscore, so numbers can sit directly between them.
	/// </summary>
	public const string C = "C";

	public const string _A = "_A";

	public const string _M = "_M";

	public const string _D = "_D";

	/// <summary>
	/// Each title constant's value equals its own field name, so these are lookup identifiers, not
	/// text shown as is.
	/// </summary>
	public const string title = "title";

	public const string titleBuy = "titleBuy";

	public const string titleBoughtWeapon = "titleBoughtWeapon";

	public const string titleYes = "titleYes";

	public const string titleNo = "titleNo";

	public const string titleClose = "titleClose";

	public const string titleChapter = "titleChapter";

	public const string titleSelect = "titleSelect";

	public const string titleLogin = "titleLogin";

	public const string titleLevel = "titleLevel";

	public const string titleStoreTab = "titleStoreTab";

	public const string titleEvents = "titleEvents";

	public const string titleNextMission = "titleNextMission";

	public const string titleMissionSelect = "titleMissionSelect";

	public const string titleMainWeapon = "titleMainWeapon";

	public const string titleSpecialWeapon = "titleSpecialWeapon";

	public const string titleFreeDiamonds = "titleFreeDiamonds";

	public const string titleBestDeal = "titleBestDeal";

	public const string titleItems = "titleItems";

	public const string titleWeapons = "titleWeapons";

	public const string titleUpgrades = "titleUpgrades";

	public const string titleRequirement = "titleRequirement";

	public const string titleWeaponOwned = "titleWeaponOwned";

	public const string titleWeight = "titleWeight";

	public const string titleReload = "titleReload";

	public const string titleWeaponReload = "titleWeaponReload";

	public const string titlePower = "titlePower";

	public const string titleWeaponDamage = "titleWeaponDamage";

	public const string titleWeaponClipSize = "titleWeaponClipSize";

	public const string titleWeaponAmmo = "titleWeaponAmmo";

	public const string titlePiercing = "titlePiercing";

	public const string titleAutomatic = "titleAutomatic";

	public const string titleSpread = "titleSpread";

	public const string titleBurst = "titleBurst";

	public const string titleGuns = "titleGuns";

	public const string titleNew = "titleNew";

	public const string titleName = "titleName";

	public const string titleNameC = "titleNameC";

	public const string titleEquipLimit = "titleEquipLimit";

	public const string titleEquipment = "titleEquipment";

	public const string titleUnequip = "titleUnequip";

	public const string titleReward = "titleReward";

	public const string titlePlay = "titlePlay";

	public const string titleOnInventory = "titleOnInventory";

	public const string titleOptions = "titleOptions";

	public const string titleLanguage = "titleLanguage";

	public const string titleVideo = "titleVideo";

	public const string titleAudio = "titleAudio";

	public const string titleQuit = "titleQuit";

	public const string titleVibrate = "titleVibrate";

	public const string titleNotifications = "titleNotifications";

	public const string titleSaveData = "titleSaveData";

	public const string titleDelete = "titleDelete";

	public const string titleLogOut = "titleLogOut";

	public const string titleResolution = "titleResolution";

	public const string titleFrameRate = "titleFrameRate";

	public const string titleVsync = "titleVsync";

	public const string titleMusic = "titleMusic";

	public const string titleSoundFX = "titleSoundFX";

	public const string titleCredits = "titleCredits";

	public const string titleRateUs = "titleRateUs";

	public const string titleHigh = "titleHigh";

	public const string titleMid = "titleMid";

	public const string titleLow = "titleLow";

	public const string titleWatchVideo = "titleWatchVideo";

	public const string titleApplySkin = "titleApplySkin";

	public const string titleOthers = "titleOthers";

	public const string titlemoreGames = "titlemoreGames";

	/// <summary>
	/// Trailing-underscore prefix: "Equip_" + "X" gives "Equip_X".
	/// </summary>
	public const string Equip_ = "Equip_";

	public const string messageDescription = "messageDescription";

	/// <summary>
	/// The value is messageDescription + "C", spelled in full, so lookups through this field use
	/// "messageDescriptionC".
	/// </summary>
	public const string messageDescritionC = "messageDescriptionC";

	public const string messageUpdateGame = "messageUpdateGame";

	/// <summary>
	/// The value contains a space that the field name lacks, so it is "Camera Environment" that
	/// must match.
	/// </summary>
	public const string CameraEnvironment = "Camera Environment";

	/// <summary>
	/// UI, Default and Water (below) share their text with Unity's built-in layer names;
	/// LayerMask.NameToLayer returns -1 for a name the project does not define.
	/// </summary>
	public const string UI = "UI";

	public const string CrosshairAndCollectables = "CrosshairAndCollectables";

	public const string Default = "Default";

	public const string SkyboxCube = "SkyboxCube";

	public const string NullParentController = "NullParentController";

	public const string Spawners = "Spawners";

	public const string Floor = "Floor";

	public const string Static = "Static";

	public const string Moveable = "Moveable";

	public const string MoveableObject = "MoveableObject";

	public const string MoveableVehicle = "MoveableVehicle";

	public const string CutsceneObjects = "CutsceneObjects";

	public const string ScenarioLoader = "ScenarioLoader";

	public const string LayerTemp = "LayerTemp";

	public const string CharacterBody = "CharacterBody";

	public const string CharacterMovement = "CharacterMovement";

	public const string Intact = "Intact";

	public const string Boss = "Boss";

	public const string Water = "Water";

	public const string MenuWeapons = "MenuWeapons";

	public const string NOTHING = "NOTHING";

	public const string ButtonSettings = "ButtonSettings";

	public const string ButtonCurrencyPremiumScreen = "ButtonCurrencyPremiumScreen";

	public const string Joan = "Joan";

	/// <summary>
	/// Names equal to their field names, one per controller, all with the same Controller-style
	/// spelling they carry here.
	/// </summary>
	public const string SoundController = "SoundController";

	public const string GunsController = "GunsController";

	public const string AdsController = "AdsController";

	public const string InternetController = "InternetController";

	public const string TextController = "TextController";

	public const string LoadXmlData = "LoadXmlData";

	public const string StoreController = "StoreController";

	public const string PlayerLevelController = "PlayerLevelController";

	public const string LoadingAnimation = "LoadingAnimation";

	public const string TutorialsController = "TutorialsController";

	public const string InventoryController = "InventoryController";

	public const string ErrorMessageController = "ErrorMessageController";

	public const string AnalyticsController = "AnalyticsController";

	public const string PushNotificator = "PushNotificator";

	public const string UserConfigController = "UserConfigController";

	public const string EventSystem = "EventSystem";

	public const string Recalculate = "Recalculate";

	/// <summary>
	/// Like CameraEnvironment, the value has a space its field name lacks.
	/// </summary>
	public const string SimulateDrop = "Simulate Drop";

	public const string Player = "Player";

	public const string PlayerStealth = "PlayerStealth";

	public const string CameraDying = "CameraDying";

	/// <summary>
	/// Uppercase values; comparisons are case-sensitive, so "Score" would not match.
	/// </summary>
	public const string SCORE = "SCORE";

	public const string FULL = "FULL";

	public const string EventToDo = "EventToDo";

	public const string TokenSlot = "TokenSlot";

	public const string TokenSlot2D = "TokenSlot2D";

	public const string PanelBack = "PanelBack";

	public const string PanelFront = "PanelFront";

	public const string MaskPanel = "MaskPanel";

	public const string LevelBasic = "LevelBasic";

	public const string switchBlobShadow = "switchBlobShadow";

	/// <summary>
	/// Camel-case identifiers, each equal to its field name.
	/// </summary>
	public const string tokens = "tokens";

	public const string quarterLife = "quarterLife";

	public const string fastLoader = "fastLoader";

	public const string kevlarVest = "kevlarVest";

	public const string xpPack = "xpPack";

	public const string boxOfAmmo = "boxOfAmmo";

	public const string bigBoxOfAmmo = "bigBoxOfAmmo";

	public const string adrenaline = "adrenaline";

	public const string currencyPremium = "currencyPremium";

	/// <summary>
	/// bgm1Volume, bgm2Volume and bgmIntroVolume all begin with "bgm" but none begins with the
	/// whole of bgmVolume, so a prefix test on bgmVolume matches only itself.
	/// </summary>
	public const string bgmVolume = "bgmVolume";

	public const string bgm1Volume = "bgm1Volume";

	public const string bgm2Volume = "bgm2Volume";

	public const string bgmIntroVolume = "bgmIntroVolume";

	public const string sfxVolume = "sfxVolume";

	/// <summary>
	/// Label prefixes with a trailing colon and space, so "TargetFrameRate: " + 60 gives
	/// "TargetFrameRate: 60".
	/// </summary>
	public const string DevDebug_TargetFrameRate = "TargetFrameRate: ";

	public const string DevDebug_Vsync = "Vsync: ";

	public const string Off = "Off";

	public const string On = "On";

	public const string Double = "Double";

	/// <summary>
	/// Unity names an object created by Object.Instantiate after its source with "(Clone)"
	/// appended, which is the form this value has.
	/// </summary>
	public const string MusicClone = "Music(Clone)";

	public const string UpdateDebugger = "UpdateDebugger";

	/// <summary>
	/// Leading space so a number joins cleanly: 150 + spcXP gives "150 XP".
	/// </summary>
	public const string spcXP = " XP";

	/// <summary>
	/// Uppercase display text with spaces, unlike the identifier-style values around it.
	/// </summary>
	public const string noInternetConnection = "NO INTERNET CONNECTION";

	public const string DATA = "DATA";

	public const string WIFI = "WIFI";

	public const string HIDE = "HIDE";

	public const string SHOW = "SHOW";

	public const string EnvironmentKill = "EnvironmentKill";

	/// <summary>
	/// Trailing-underscore prefix: "EquipmentContainer_" + 2 gives "EquipmentContainer_2".
	/// </summary>
	public const string EquipmentContainer_ = "EquipmentContainer_";

	/// <summary>
	/// Leading-underscore suffixes, meant to follow another name.
	/// </summary>
	public const string _MainMission = "_MainMission";

	public const string _SideMission = "_SideMission";

	public const string _Description = "_Description";

	/// <summary>
	/// As a .NET custom numeric format, "00" pads to at least two digits, so 5.ToString("00") gives
	/// "05".
	/// </summary>
	public const string _doubleZero = "00";

	/// <summary>
	/// Time-display separators. For example "1" + _minutesSymbol + "05" + _secondsSymbol gives
	/// 1'05" and the C# escape makes _secondsSymbol one double-quote character.
	/// </summary>
	public const string _clockSymbol = ":";

	public const string _minutesSymbol = "'";

	public const string _secondsSymbol = "\"";

	/// <summary>
	/// Two characters, a double quote then an apostrophe, unlike the one-character symbols above
	/// it.
	/// </summary>
	public const string _centisecondsSymbol = "\"'";

	public const string _space = " ";

	public const string _percentageSymbol = "%";

	/// <summary>
	/// Non-ASCII characters (U+00D7 and U+221E), not the letter x or a digit, so the source file's
	/// encoding must keep them intact.
	/// </summary>
	public const string _multiplicationSign = "×";

	public const string _plusSign = "+";

	public const string _infinitySign = "∞";

	public const string _void = "";

	/// <summary>
	/// Standard .NET numeric formats with digit grouping: under invariant culture 1234.56 gives
	/// "1,234.56" with "n", "1,235" with "n0" and "1,234.6" with "n1".
	/// </summary>
	public const string _n = "n";

	public const string _n0 = "n0";

	public const string _n1 = "n1";

	/// <summary>
	/// Leading-underscore suffix: "X" + _presented gives "X_presented", a different shape from the
	/// TUT_presented keys at the end of this class.
	/// </summary>
	public const string _presented = "_presented";

	/// <summary>
	/// Platform store addresses, each written with an app-store URI scheme rather than http.
	/// </summary>
	public const string AndroidStoreURL = "market://details?id=com.Belvivex.GrandShooter";

	public const string iOSStoreURL = "itms-apps:itunes.apple.com/app/grand-shooter/id973980834";

	/// <summary>
	/// Project-relative paths with folder and extension, the form Unity's editor AssetDatabase
	/// takes; both lie under a Resources folder.
	/// </summary>
	public const string ItemsDatabaseAssetPath = "Assets/Resources/ItemsDatabase.asset";

	public const string CurrenciesDatabaseAssetPath = "Assets/Resources/CurrenciesDatabase.asset";

	/// <summary>
	/// Bare names with no folder or extension, the form Resources.Load takes for assets inside a
	/// Resources folder.
	/// </summary>
	public const string LevelXpPopUpResourcesPath = "LevelXpPopUp";

	public const string TokensPopUpPanelPath = "TokensPopUpPanel";

	public const string MenuDailyRewardPath = "DailyRewardPopUp";

	public const string AdjustWeightPopUpPath = "AdjustWeightPopUp";

	public const string ConfirmationPopUpPath = "ConfirmationPopUp";

	public const string ItemConfirmationPopUpPath = "ItemConfirmationPopUp";

	public const string WeaponBuyNotificationPath = "WeaponBuyNotificationPopUp";

	public const string WeaponBoughtPanelPath = "WeaponBoughtPanel";

	public const string RatePopUpPath = "RatePopUp";

	public const string ReceivedEquippablePopUpPath = "ReceivedEquippablePopUp";

	/// <summary>
	/// CFG_ prefix groups the config keys; each value equals its field name.
	/// </summary>
	public const string CFG_DeviceGameVersion = "CFG_DeviceGameVersion";

	public const string CFG_ForcedResolutionFirstTime = "CFG_ForcedResolutionFirstTime";

	public const string CFG_FrameRateTarget = "CFG_FrameRateTarget";

	public const string CFG_FXVolume = "CFG_FXVolume";

	public const string CFG_HeightCurrent = "CFG_HeightCurrent";

	public const string CFG_MusicVolume = "CFG_MusicVolume";

	public const string CFG_ScreenHeight = "CFG_ScreenHeight";

	public const string CFG_ScreenWidth = "CFG_ScreenWidth";

	public const string CFG_VideoResolution = "CFG_VideoResolution";

	public const string CFG_SaverBattery = "CFG_SaverBattery";

	public const string CFG_Vibrate = "CFG_Vibrate";

	public const string CFG_Vsync = "CFG_Vsync";

	public const string CFG_Benchmarked = "CFG_Benchmarked";

	public const string CFG_WidthCurrent = "CFG_WidthCurrent";

	public const string CFG_Language = "CFG_Language";

	/// <summary>
	/// Key names for stored dates and notification identifiers, grouped under the same CFG_ prefix.
	/// </summary>
	public const string CFG_lastTokenRecoverDate = "CFG_lastTokenRecoverDate";

	public const string CFG_lastDailyRewardDate = "CFG_lastDailyRewardDate";

	public const string CFG_firstRun = "CFG_firstRun";

	public const string CFG_notifyTokenToggle = "CFG_notifyTokenToggle";

	public const string CFG_notificationID_dailyReward = "CFG_notificationID_dailyReward";

	public const string CFG_notificationID_dailyReward_day = "CFG_notificationID_dailyReward_day";

	public const string CFG_notificationID_tokenRecovery = "CFG_notificationID_tokenRecovery";

	public const string CFG_EndlessTokensDate = "CFG_EndlessTokensDate";

	public const string CFG_EndlessTokensSeconds = "CFG_EndlessTokensSeconds";

	public const string CFG_RatePopUp = "CFG_RatePopUp";

	public const string CFG_ScreenCaptureActive = "CFG_ScreenCaptureActive";

	/// <summary>
	/// Three currency keys sharing the CUR_ prefix.
	/// </summary>
	public const string CUR_premium = "CUR_premium";

	public const string CUR_normal = "CUR_normal";

	public const string CUR_token = "CUR_token";

	/// <summary>
	/// INV_weapon_bracket and INV_item_bracket are INV_weapon and INV_item followed by an opening
	/// bracket, so a StartsWith test on INV_weapon also matches any key built from
	/// INV_weapon_bracket.
	/// </summary>
	public const string INV_weapon = "INV_weapon";

	public const string INV_weapon_bracket = "INV_weapon[";

	public const string INV_item = "INV_item";

	public const string INV_item_bracket = "INV_item[";

	public const string INV_misc = "INV_misc";

	public const string INV_lives = "INV_lives";

	public const string INV_lifeQuarters = "INV_lifeQuarters";

	/// <summary>
	/// Trailing-underscore prefix, meant to take a suffix.
	/// </summary>
	public const string INV_specialSale_ = "INV_specialSale_";

	public const string INV_specialWeaponAmmo = "INV_specialWeaponAmmo";

	/// <summary>
	/// PLR_ prefix groups the player keys; several below are prefixes or fragments meant to be
	/// extended.
	/// </summary>
	public const string PLR_bigHeadMode = "PLR_bigHeadMode";

	public const string PLR_currentStage = "PLR_currentStage";

	public const string PLR_newScore = "PLR_newScore";

	/// <summary>
	/// Prefixes for per-stage keys: "PLR_stars_" + Chap1_Act gives exactly PLR_stars_Chap1_Act, and
	/// the same holds for played.
	/// </summary>
	public const string PLR_played_ = "PLR_played_";

	public const string PLR_stars_ = "PLR_stars_";

	public const string PLR_score_ = "PLR_score_";

	public const string PLR_PlayerScore = "PLR_PlayerScore";

	public const string PLR_playerXP = "PLR_playerXP";

	/// <summary>
	/// Companion keys: PLR_playerXP_temp adds "_temp" while PLR_timesPlayedTemp adds "Temp" without
	/// an underscore, so one suffix rule cannot derive both.
	/// </summary>
	public const string PLR_playerXP_temp = "PLR_playerXP_temp";

	/// <summary>
	/// PLR_stars_ + "Chap" and PLR_played_ + "Chap", shorter prefixes of the Chap1_Act keys below.
	/// </summary>
	public const string PLR_stars_Chap = "PLR_stars_Chap";

	public const string PLR_played_Chap = "PLR_played_Chap";

	public const string PLR_stars_Chap1_Act = "PLR_stars_Chap1_Act";

	public const string PLR_played_Chap1_Act = "PLR_played_Chap1_Act";

	/// <summary>
	/// "PLR_currentSideStage" + _Act gives this value, and the next ends in "_" + C, ready for a
	/// number to follow.
	/// </summary>
	public const string PLR_currentSideStage_Act = "PLR_currentSideStage_Act";

	public const string PLR_currentMissionStage_C = "PLR_currentMissionStage_C";

	/// <summary>
	/// PLR_stars_ + Chap1_Act0, which also begins with PLR_stars_Chap1_Act, so a prefix test on the
	/// latter matches both.
	/// </summary>
	public const string PLR_stars_Chap1_Act0 = "PLR_stars_Chap1_Act0";

	public const string PLR_mainWeaponIndex = "PLR_mainWeaponIndex";

	public const string PLR_specialWeaponIndex = "PLR_specialWeaponIndex";

	public const string PLR_specialWeaponClips = "PLR_specialWeaponClips";

	/// <summary>
	/// Trailing-underscore prefix for numbered slots, beside PLR_SlotsAvailable.
	/// </summary>
	public const string PLR_Slot_ = "PLR_Slot_";

	public const string PLR_SlotsAvailable = "PLR_SlotsAvailable";

	public const string PLR_startWithSpecialWeapon = "PLR_startWithSpecialWeapon";

	public const string PLR_timesPlayed = "PLR_timesPlayed";

	public const string PLR_timesPlayedTemp = "PLR_timesPlayedTemp";

	/// <summary>
	/// PLR_played_ + C + "1" + _A; appending "1" + _M + "1" + _D gives PLR_played_ + C1_A1_M1_D.
	/// The stars and score keys follow the same pattern.
	/// </summary>
	public const string PLR_played_C1_A = "PLR_played_C1_A";

	public const string PLR_stars_C1_A = "PLR_stars_C1_A";

	public const string PLR_score_C1_A = "PLR_score_C1_A";

	/// <summary>
	/// Contains C1_A5_M1_D, built the same way as C1_A1_M1_D but with 5 after _A.
	/// </summary>
	public const string PLR_ThanksScene_C1_A5_M1_D = "PLR_ThanksScene_C1_A5_M1_D";

	/// <summary>
	/// TUT_ prefix groups the tutorial keys; each TUT_presented key is "TUT_presented" plus a name,
	/// which also begins with TUT_present.
	/// </summary>
	public const string TUT_present = "TUT_present";

	public const string TUT_presentedBigHead = "TUT_presentedBigHead";

	public const string TUT_presentedBuySpecialWeapon = "TUT_presentedBuySpecialWeapon";

	public const string TUT_presentedBuyAdrenaline = "TUT_presentedBuyAdrenaline";

	public const string TUT_presentedCongratulations = "TUT_presentedCongratulations";

	public const string TUT_presentedMainMenu = "TUT_presentedMainMenu";

	public const string TUT_presentedMenuLevel = "TUT_presentedMenuLevel";

	public const string TUT_presentedRailsHostage = "TUT_presentedRailsHostage";

	public const string TUT_presentedRailsReload = "TUT_presentedRailsReload";

	public const string TUT_presentedRailsShot = "TUT_presentedRailsShot";
}
