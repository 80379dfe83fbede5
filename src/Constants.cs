/*
 * Collects the game's fixed values in one place: a build number, opaque UI and grade colours,
 * scene and asset name strings, sound setting keys, and numeric limits, counts, grade indices and
 * rates. Numbers and strings are compile-time const, but the colours are static fields because
 * Color32 is a struct and cannot be const. The grade colours can be read as named fields or
 * through an array addressed by the INDEX_ constants, so both must keep the same order.
 */
using UnityEngine;

/// <summary>
/// Every member is const or static, so callers read values through the type name and never need an
/// instance.
/// </summary>
public class Constants
{

    /////////////ㅡㅅㅡ///////////////
    /// 코드상 CONSTANT 상수 정의
    public const int	BUILD_NUMBER = 69;

    ////SCENE////
    public static Color32 COLOR_BAR_BG = new Color32(0x7F, 0x7F, 0x7F, 0xFF);		//127,127,127   (7F7F7F)
    /// <summary>
    /// Each colour passes alpha 0xFF, so the bars draw fully opaque. The trailing comments give the
    /// same channels in decimal and hex.
    /// </summary>
    public static Color32 COLOR_RELOADBAR_BG = new Color32(0x12, 0x7A, 0x4D, 0xFF);	//18,122,77		(127A4D)
    public static Color32 COLOR_RELOADBAR = new Color32(0x5F, 0xB1, 0x4B, 0xFF);	//95,177,75		(5FB14B)

    public static Color32 COLOR_ROOKIE = new Color32(0xCC, 0xCC, 0xCC, 0xFF);		//Rookie 컬러 (CCCCCC)
    public static Color32 COLOR_VETERAN = new Color32(0x4F, 0xF0, 0x35, 0xFF);		//Veteran 컬러 (4FF035)
    public static Color32 COLOR_HERO = new Color32(0x00, 0xC0, 0xFF, 0xFF);		//Hero 컬러 (00C0FF)
    public static Color32 COLOR_MASTER = new Color32(0xAA, 0x31, 0xCE, 0xFF);		//Master 컬러 (AA31CE)
    /// <summary>
    /// Static initialisers run in textual order, so these five must stay above COLOR_GRADE. If they
    /// came after it, the array would hold the default Color32 with all channels zero, which is
    /// transparent black.
    /// </summary>
    public static Color32 COLOR_LEGEND = new Color32(0xFF, 0x60, 0x00, 0xFF);		//Legend 컬러 (FF6000)
    /// <summary>
    /// Entries run in grade order and copy the five named colours above, so index this array with
    /// the INDEX_ constants (Rookie 0 to Legend 4).
    /// </summary>
    public static Color32[] COLOR_GRADE = new Color32[]
    {
        COLOR_ROOKIE,
        COLOR_VETERAN,
        COLOR_HERO,
        COLOR_MASTER,
        COLOR_LEGEND
    };

    public const string SCENE_START = "StartScene";
	public const string SCENE_SYNOPSIS = "Synopsis";
	public const string SCENE_GUNSELECT = "GunSelect";
	public const string SCENE_LOBBY = "Lobby Main";
	/// <summary>
	/// Holds the same string as SCENE_LOBBY, so both constants name the same scene.
	/// </summary>
	public const string SCENE_LOBBY_SEARCH = "Lobby Main";
	public const string SCENE_PLAY_SEARCH = "Play Search";
	public const string SCENE_RESULT_SEARCH = "Result Search";
	public const string SCENE_LOBBY_ARCADE = "Lobby Arcade";
	public const string SCENE_PLAY_ARCADE = "Play Arcade";

	/// <summary>
	/// Fits in an int with room to spare, but adding three of them passes int.MaxValue
	/// (2,147,483,647) and wraps around.
	/// </summary>
	public const int NUMBER_INFINITY = 999999999;

	public const float DEFAULT_VOLUME = 1.0f;

	public const string PATH_EFFECT = "Sounds/";
	/// <summary>
	/// Both path prefixes are the same string, so joining an asset name to either one gives the
	/// same path.
	/// </summary>
	public const string PATH_SOUND = "Sounds/";

	// Effect
	public const string EFFECT_BLOOD = "Enermy_Hit_Blood";
	/// <summary>
	/// Headshot entries 01 to 05 share one text naming pattern, and 06 uses a different form.
	/// </summary>
	public const string EFFECT_BLOOD_HEAD = "Enermy_Hit_Blood_Headshot";
	public const string EFFECT_HIT = "Effect_Hit_SpineAnim";
	public const string EFFECT_DMG_TEXT = "text_dmg";
	public const string EFFECT_CRITICAL_TEXT = "text_critical";
	public const string EFFECT_HEADSHOT_01 = "text_headshot";
	public const string EFFECT_HEADSHOT_02 = "text_doublekill";
	public const string EFFECT_HEADSHOT_03 = "text_triplekill";
	public const string EFFECT_HEADSHOT_04 = "text_quadrakill";
	public const string EFFECT_HEADSHOT_05 = "text_pentakill";
	public const string EFFECT_HEADSHOT_06 = "Spine GameObject (Text_Legend)";

	// Sound
	public const string SOUND_ATTACK_01 = "S_Gun 01";
	public const string SOUND_ATTACK_02 = "S_Gun 02";
	public const string SOUND_ATTACK_03 = "S_Gun 03";
	public const string SOUND_ATTACK_04 = "S_Gun 04";
	public const string SOUND_HIT_01 = "s03_06_01 hit";
	public const string SOUND_HIT_HEAD = "s03_06_02 headshot";
	public const string SOUND_HIT_SHIELD_01 = "s01_14_01 shield hit";
	public const string SOUND_HIT_SHIELD_02 = "s01_14_02 shield hit";
	public const string SOUND_HIT_SHIELD_03 = "s01_14_03 shield hit";
	public const string SOUND_DESTROY_SHIELD_01 = "s01_15_01 shield destroy";
	public const string SOUND_DESTROY_SHIELD_02 = "s01_15_02 shield destroy";
	public const string SOUND_DESTROY_SHIELD_03 = "s01_15_03 shield destroy";

    //SCENE & LOCALIZATION//
    public const string sceneHome = "00_Intro_Home";
    public const string sceneEnglishReStart = "02_Learning_EnglishReStart";
    public const string sceneBeyondtheGrammar = "03_Learning_BeyondtheGrammar";
    public const string sceneAcrosstheUniverse = "04_Learning_AcrosstheUniverse";
    public const string sceneRealTalking = "05_Learning_RealTalking";
    public const string sceneSmallTalking = "06_Learning_SmallTalking";
    public const string sceneEveryDayTalking = "07_Learning_EveryDayTalking";

    // Audio
    public const string GAME_SOUND_SETTING_BGM = "SettingBGM";
	public const string GAME_SOUND_SETTING_SOUND = "SettingSound";
	public const string GAME_SOUND_SETTING_PUSH = "SettingPush";

	public const string URL_FACEBOOK = "https://www.facebook.com/ExampleGameStudio/";
	public const string URL_TWITTER = "https://twitter.com/examplegamestudio";
	public const string URL_RENREVIA_HOME = "https://forum.studio.example/headshot";

	public const int DEFAULT_SLOT_COUNT = 5;

	public const int COUNT_MAP_REWARDITEM = 7;

	/// <summary>
	/// The daily and friend mission counts are separate constants from the total of 26. Nothing
	/// here links them, so changing one leaves the others unchanged.
	/// </summary>
	public const int TOTALCOUNT_MISSION = 26;
	public const int TOTALCOUNT_MISSION_DAILY = 2;
	public const int TOTALCOUNT_MISSION_FRIEND = 6;
	public const int TOTALCOUNT_FRIEND_SENDGIFT = 5;
	public const int TOTALCOUNT_TUTORIAL = 37;

	public const int MAX_SLOT_SURVIVOR = 50;

	public const int MAX_ADD_EXP_RATE = 100000;
	public const int MAX_ADD_PARTS_RATE = 1000;
	public const int MAX_ADD_RESOURCE_RATE = 1000;

	public const int MAX_TIER = 7;
	public const int MAX_LEVEL_FOODINVEN = 49;
	public const int MAX_LEVEL_WATERINVEN = 49;
	public const int MAX_LEVEL_WALL = 49;

	/// <summary>
	/// Fence, well and farm cap at level 30, below the cap of 49 for the inventories and the wall.
	/// </summary>
	public const int MAX_LEVEL_FENCE = 30;
	public const int MAX_LEVEL_WELL = 30;
	public const int MAX_LEVEL_FARM = 30;

	//
	//	Personal Setting
	//
	public const int	INIT_PLAYERLEVEL			= 500;
	public const int	MAX_ADD_PLAYERLEVEL_BOOK	= 200;
	public const int	ADD_FARM					= 5;
	public const int	ADD_WELL					= 5;

	public const int INDEX_ROOKIE = 0;
	public const int INDEX_VETERAN = 1;
	public const int INDEX_HERO = 2;
	public const int INDEX_MASTER = 3;
	/// <summary>
	/// With five grades, INDEX_LEGEND (4) is the last valid index into COLOR_GRADE. Indexing it
	/// with a grade of 5 or more throws IndexOutOfRangeException.
	/// </summary>
	public const int INDEX_LEGEND = 4;

	/// <summary>
	/// These rates are fractions, so 0.05 means five percent; applied to a consumption of 200, it
	/// comes to 10.
	/// </summary>
	public const float RATE_WATER_SAVE		= 0.05f;	//식수소비 절감율
	public const float RATE_FOOD_SAVE		= 0.05f;	//식량소비 절감율

	//
	//	Charactor Setting
	//
	public const float VALUE_ATTACK_ENERMY = 1.0035f;
}
