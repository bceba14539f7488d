/*
 * Collects fixed tuning values for the game: limits, speeds, durations, floor counts, resource
 * paths and links, plus one helper that picks background music per theme. The numeric and string
 * values are const, so the compiler copies them into every place that uses them. The Vector3 and
 * Quaternion values are static readonly because C# cannot declare values of those struct types
 * const.
 */
using UnityEngine;
public class LJConfig
{
    public const int MAX_FREEITEMSHOP_URLLINK_COUNT = 4;

    public const string URL_FACEBOOK = "http://facebook.studio.example/page";
    public const string URL_YOUTUBE = "http://youtube.studio.example/channel";
    public const string URL_TWITTER = "http://twitter.studio.example/channel?lang=ko";
    public const string URL_POLICY = "http://forum.studio.example/legal_policy.html";
    /// <summary>
    /// Holds the same address as URL_POLICY, so both constants lead to one page; changing one
    /// leaves the other as is.
    /// </summary>
    public const string URL_AGREEMENT = "http://forum.studio.example/legal_policy.html";

    public const string PUSH_ICON = "";
    public const string PUSH_SOUND = "";

    public const int INIT_GOLD = 1000;
    public const int INIT_CASH = 5;
    public const int INIT_CHARID = 2;
    public const int MAX_POINT_SUPER_JUMP = 5;
    public const int MAX_POINT_FEVER = 75;

    //Higt Limite
    public const float HIGH_LIMIT_NORMAL = 4.65f;
    /// <summary>
    /// Several limits share values: NORMAL and FEVER are both 4.65, and SUPER and FEVER_DASH are
    /// both 4.8. They are separate constants, so editing one does not move the other.
    /// </summary>
    public const float HIGH_LIMIT_SUPER = 4.8f;
    public const float HIGH_LIMIT_START_DASH = 4.75f;
    public const float HIGH_LIMIT_LAST_DASH = 5.05f;
    public const float HIGH_LIMIT_FEVER = 4.65f;
    public const float HIGH_LIMIT_FEVER_DASH = 4.8f;
    public const float HIGH_LIMIT_STAR = 4.0f;
    public const float HIGH_LIMIT_REVIVE = 4.0f;

    //Default
    public const float DEFAULT_JUMP_HEIGHT = 1.0f;
    public const float MAX_JUMP_HEIGHT_ADD = 0.2f;

    /// <summary>
    /// Euler(0, 180, 0) is a half turn about the y axis, while the respawn rotation is
    /// Quaternion.identity, that is no rotation at all.
    /// </summary>
    public static readonly Quaternion ITEM_GIFTBOX_ROTATE_MOVING = Quaternion.Euler(new Vector3(0f, 180f, 0f));
    public static readonly Quaternion ITEM_GIFTBOX_ROTATE_RESPAWN = Quaternion.identity;
    public static readonly Vector3 ITEM_SSUPERBOX_LOCAL_POS = new Vector3(0f, 1.5f, -0.3f);
    public static readonly Vector3 ITEM_GRAVE_LOCAL_POS = new Vector3(0f, 0f, 0f);
    public static readonly Vector3 PRUSSIAN_INIT_POS = new Vector3(2.3f, 0f, -0.8f);
    public static readonly Vector3 PRUSSIAN_INIT_SCALE = new Vector3(0.8f, 0.8f, 0.8f);
    /// <summary>
    /// Stored as a Vector3 of angles in degrees, not as a Quaternion like the gift box rotations
    /// above.
    /// </summary>
    public static readonly Vector3 PRUSSIAN_INIT_ROTATE = new Vector3(0f, -88f, 0f);

	/// <summary>
	/// Matches the two theme indices that GetBGMNormal handles, 0 and 1; raising this count without
	/// adding a case there gives the new index an empty path.
	/// </summary>
	public const int MAX_THEME_COUNT = 2;

	public const string BGM_FEVER              = "Audio/BGM/larva_fever_bgm";
	public const string BGM_PLAY_RESULT        = "Audio/BGM/result_larva_bgm";

	/// <summary>
	/// Maps a theme index to a background music resource path by switch. Indices 0 and 1 have
	/// paths, and any other value, negative ones included, falls through to string.Empty, so
	/// callers get no path for them.
	/// </summary>
	public static string GetBGMNormal(int nSelTheme)
	{
		switch(nSelTheme)
		{
		case 0:		return "Audio/BGM/s1_bgm"; 
		case 1:		return "Audio/BGM/s2_bgm"; 
		}
		return string.Empty;
	}

    //Speed
    public const float CHAR_MOVE_INIT_SPEED = 0.5f;
    /// <summary>
    /// Each INIT_SPEED pairs with a START_SPEED_DELAY and each END_JUMP_SPEED with its own delay,
    /// kept separately for the character and the giant.
    /// </summary>
    public const float CHAR_MOVE_INIT_START_SPEED_DELAY = 23.0f;
    public const float CHAR_MOVE_END_JUMP_SPEED = 2.0f;
    public const float CHAR_MOVE_END_JUMP_START_SPEED_DELAY = 12.0f;

    public const float GIANT_MOVE_INIT_SPEED = 1.0f;
    public const float GIANT_MOVE_INIT_START_SPEED_DELAY = 50.0f;
    public const float GIANT_MOVE_END_JUMP_SPEED = 1.5f;
    public const float GIANT_MOVE_END_JUMP_START_SPEED_DELAY = 35.0f;

    public const float JUMP_BOTTOM_SCROLL_RATE = 5.5f;
    public const float JUMP_SPEED_NORMAL = 1.2f;
    public const float JUMP_SPEED_SUPER = 1.8f;
    public const float JUMP_SPEED_STAR = 2.2f;

    public const float JUMP_SPEED_START_DASH = 3.0f;
    public const float JUMP_SPEED_LAST_DASH = 2.0f;
    public const float JUMP_SPEED_FEVER_DASH = 2.0f;
    public const float JUMP_SPEED_REVIVE = 2.2f;

    public const float SPRING_JUMP_SPEED_RATE = 1.4f;

    //Unbeatable Time
    public const float TIME_UNBEATABLE_GIANT = 3.0f;
    public const float TIME_UNBEATABLE_SHIELD = 2.0f;
    public const float TIME_UNBEATABLE_SHADOW = 2.0f;
    public const float TIME_UNBEATABLE_SPRING = 2.0f;
    public const float TIME_UNBEATABLE_MOVESPEED = 2.0f;
    public const float TIME_UNBEATABLE_JUMP = 2.0f;

    //Death Move
    public const float DEATH_JUMP_POWER = 2.2f;
    public const float DEATH_JUMP_SPEED = 0.3f;
    public const float DEATH_CHAR_NORMAL_ZPOS_MOVE = -0.7f;
    public const float DEATH_CHAR_WINDOW_SPEED = 10.0f;
    public const float DEATH_CHAR_WINDOW_LIMITDIST = -3.5f;
    public const float DEATH_CHAR_FALL_SPEED = 10.0f;
    public const float DEATH_CHAR_SIDE_FLY_SPEED = 30.0f;
    public const float DEATH_CHAR_FIRE_UP_SPEED = 3.0f;
    public const float DEATH_CHAR_FIRE_UP_POWER = 3.0f;

    //Special Jump
    public const int JUMP_UP_FLOOR_NORMAL = 1;
    public const int JUMP_UP_FLOOR_REVIVE = 5;
    /// <summary>
    /// REVIVE, SUPER and FIRE_UP all use 5 floors, and STAR and LAST_DASH both use 20.
    /// </summary>
    public const int JUMP_UP_FLOOR_SUPER = 5;
    public const int JUMP_UP_FLOOR_STAR = 20;
    public const int JUMP_UP_FLOOR_LAST_DASH = 20;
    public const int JUMP_UP_FLOOR_FEVER_DASH = 10;
    public const int JUMP_UP_FLOOR_FIRE_UP = 5;

    //Fever
    public const int FEVER_SCALE_STEP = 3;
    public const float FEVER_SCALE_STEP_DELAY = 0.3f;
    public const float FEVER_SCALE_STEP_DURATION = 0.1f;

    //Floor
    public const float LOAD_DISTANCE_FLOOR = 11.0f;
    public const float DESTROY_DISTANCE_WALL = 16.0f;
    public const float DESTROY_DISTANCE_GROUND = 12.0f;
    public const float DESTROY_DISTANCE_OBJECT = 12.0f;
    public const float DESTROY_DISTANCE_CHAR = 10.0f;
    public const float GROUND_QUAKE_BEGIN_DISTANCE = 9.2f;
    public const int GROUND_QUAKE_RANDOM_RANGE_MIN = 0;
    public const int GROUND_QUAKE_RANDOM_RANGE_MAX = 4;
    public const float GROUND_QUAKE_RANDOM_RANGE_INIT = -1.5f;
    public const float GROUND_DROP_START_DELAY = 0.1f;

    //Camera Scroll
    public const float CAMERA_SCROLL_MAX_VALUE = 0.3f;
    public const float CAMERA_SCROLL_INC = 4.2f;

    public const float MONSTER_HIT_SHAKE_TIME = 2.0f;

    //Time Scale
    public const float TIMESCALE_STAR_TIME = 1.0f;
    public const float TIMESCALE_FIRE_TIME = 1.0f;

    //Item
    public const float ITEM_ROTATE = -240f;
    public const float ITEM_GIFTBOX_MOVE_SPEED = 2f;
    public const float ITEM_GIFTBOX_RESPAWN_SPEED = 30f;
    public const float ITEM_GIFTBOX_RESPAWN_SPEED_JUMP = 70f;
    public const float ITEM_CREATE_COIN_MOVE_TIME = 2f;
    public const float ITEM_CREATE_COIN_DELAY = 0.3f;
    public const float ITEM_CREATE_COIN_ROTATE = -2000f;
    public const float ITEM_MAGNET_GET_ITEM_DISTANCE = 2.5f;
    public const float ITEM_SSUPERBOX_MOVE_SPEED = 1.5f;
    
    //Pet
    public const float PET_MOVE_SPEED = 3.0f;

    //Relay
    public const int RELAY_USE_DONUT_BASE = 1;
    public const int RELAY_USE_DONUT_RATE = 2;
    public const float RELAY_ABLE_TIME_MAX = 3f;
    public const float RELAY_DELAY_TIME = 1f;

    //Limit
    public const int MAX_CHALLENGE_ITEM_COUNT = 5;
    public const int CHALLENGE_RANDOM_RANGE = 100;
    public const int MIN_CHALLENGE_FLOOR = 50;
    public const int MAX_CHALLENGE_REWARDITEM_COUNT = 3;
    /// <summary>
    /// Written as products the compiler folds into constants: 60 * 60 is 3600, 60 * 3 is 180 for
    /// both BASIC and BRONZE, 60 * 8 is 480 and 60 * 12 is 720. MAX_TIMEREWARD_TIME_MIN below uses
    /// 3 * 60, which is also 180.
    /// </summary>
    public const int MAX_CHALLENGE_RESETTIME_MIN = 60 * 60;
    public const int MAX_CHALLENGE_REMAININGTIME_BASIC_MIN = 60 * 3;
    public const int MAX_CHALLENGE_REMAININGTIME_BRONZE_MIN = 60 * 3;
    public const int MAX_CHALLENGE_REMAININGTIME_SILVER_MIN = 60 * 8;
    public const int MAX_CHALLENGE_REMAININGTIME_GOLD_MIN = 60 * 12;
    public const int MIN_MEGAJUMP_FLOOR = 50;
    public const int MEGAJUMP_RANDOM_RANGE = 150;
    public const int MIN_RANDOMBOX_FLOOR = 100;
    public const int RANDOMBOX_RANDOM_RANGE = 300;
    public const int SET_CHARACTER_BASE = 2;
    public const int SET_CHARACTER_FACEBOOK = 3;
	public const int    MAX_TIMEREWARD_TIME_MIN          = 3 * 60;
	public const int    MAX_IGAWORKS_RELAY_COUNT         = 10;

    //PAUSE
    public const int PAUSE_RESUME_DELAY_TIME = 3;

    //Rival
    public const int RIVAL_RANDOM_VALUE = 25;
    public const float RIVAL_DELAY_TIME = 2.8f;
    public const int RIVAL_REWARD_DONUT = 2;

    //RandomBox
    public const int RANDOMBOX_ID_INGAME = 1;
    /// <summary>
    /// The ids are not in declaration order: AD is 3 and TIME is 4. Each of the four box ids has
    /// its own value from 1 to 4.
    /// </summary>
    public const int RANDOMBOX_ID_CHALLENGE = 2;
    public const int RANDOMBOX_ID_TIME = 4;
    public const int RANDOMBOX_ID_AD = 3;

    public const string PRUSSIAN_ACTION_SOUND = "Audio/SFX/Lj_sfx_wing_001";

    public void Log(string strLog)
    {
    }
}
