/// <summary>
/// Holds compile-time constants shared across the game: leaderboard and achievement identifiers,
/// capacity limits, enemy health bar sizes and one float effect value. Being const, each value is
/// inlined wherever it is used.
/// </summary>
public class CConstants
{
    public const string server_url = "";
    public const int MAX_PET_SHOP_CNT = 20;
    /// <summary>
    /// Four leaderboard identifiers numbered 1 to 4, so callers can name a leaderboard without
    /// repeating its string.
    /// </summary>
    public const string NewLBID = "LEADERBOARD_ID_1";
    public const string NewLBID2 = "LEADERBOARD_ID_2";
    public const string NewLBID3 = "LEADERBOARD_ID_3";
    public const string NewLBID4 = "LEADERBOARD_ID_4";

    //안드로이드 1~23
    public const string m_AchieveID1 = "ACHIEVEMENT_ID_1";
    public const string m_AchieveID2 = "ACHIEVEMENT_ID_2";
    public const string m_AchieveID3 = "ACHIEVEMENT_ID_3";
    public const string m_AchieveID4 = "ACHIEVEMENT_ID_4";
    public const string m_AchieveID5 = "ACHIEVEMENT_ID_5";
    public const string m_AchieveID6 = "ACHIEVEMENT_ID_6";
    public const string m_AchieveID7 = "ACHIEVEMENT_ID_7";
    public const string m_AchieveID8 = "ACHIEVEMENT_ID_8";
    public const string m_AchieveID9 = "ACHIEVEMENT_ID_9";
    public const string m_AchieveID10 = "ACHIEVEMENT_ID_10";
    public const string m_AchieveID11 = "ACHIEVEMENT_ID_11";
    public const string m_AchieveID12 = "ACHIEVEMENT_ID_12";
    public const string m_AchieveID13 = "ACHIEVEMENT_ID_13";
    public const string m_AchieveID14 = "ACHIEVEMENT_ID_14";
    public const string m_AchieveID15 = "ACHIEVEMENT_ID_15";
    public const string m_AchieveID16 = "ACHIEVEMENT_ID_16";
    public const string m_AchieveID17 = "ACHIEVEMENT_ID_17";
    public const string m_AchieveID18 = "ACHIEVEMENT_ID_18";
    public const string m_AchieveID19 = "ACHIEVEMENT_ID_19";
    public const string m_AchieveID20 = "ACHIEVEMENT_ID_20";
    public const string m_AchieveID21 = "ACHIEVEMENT_ID_21";
    public const string m_AchieveID22 = "ACHIEVEMENT_ID_22";
    public const string m_AchieveID23 = "ACHIEVEMENT_ID_23";

    //iOS 1~23
    public const string iOSm_AchieveID1 = "IOS_ACHIEVEMENT_ID_1";
    public const string iOSm_AchieveID2 = "IOS_ACHIEVEMENT_ID_2";
    public const string iOSm_AchieveID3 = "IOS_ACHIEVEMENT_ID_3";
    public const string iOSm_AchieveID4 = "IOS_ACHIEVEMENT_ID_4";
    public const string iOSm_AchieveID5 = "IOS_ACHIEVEMENT_ID_5";
    public const string iOSm_AchieveID6 = "IOS_ACHIEVEMENT_ID_6";
    public const string iOSm_AchieveID7 = "IOS_ACHIEVEMENT_ID_7";
    public const string iOSm_AchieveID8 = "IOS_ACHIEVEMENT_ID_8";
    public const string iOSm_AchieveID9 = "IOS_ACHIEVEMENT_ID_9";
    public const string iOSm_AchieveID10 = "IOS_ACHIEVEMENT_ID_10";
    public const string iOSm_AchieveID11 = "IOS_ACHIEVEMENT_ID_11";
    public const string iOSm_AchieveID12 = "IOS_ACHIEVEMENT_ID_12";
    public const string iOSm_AchieveID13 = "IOS_ACHIEVEMENT_ID_13";
    public const string iOSm_AchieveID14 = "IOS_ACHIEVEMENT_ID_14";
    public const string iOSm_AchieveID15 = "IOS_ACHIEVEMENT_ID_15";
    public const string iOSm_AchieveID16 = "IOS_ACHIEVEMENT_ID_16";
    public const string iOSm_AchieveID17 = "IOS_ACHIEVEMENT_ID_17";
    public const string iOSm_AchieveID18 = "IOS_ACHIEVEMENT_ID_18";
    public const string iOSm_AchieveID19 = "IOS_ACHIEVEMENT_ID_19";
    public const string iOSm_AchieveID20 = "IOS_ACHIEVEMENT_ID_20";
    public const string iOSm_AchieveID21 = "IOS_ACHIEVEMENT_ID_21";
    public const string iOSm_AchieveID22 = "IOS_ACHIEVEMENT_ID_22";
    public const string iOSm_AchieveID23 = "IOS_ACHIEVEMENT_ID_23";

    /// <summary>
    /// Capacity limits given as int constants, so they can size arrays or bound loops without a
    /// lookup.
    /// </summary>
    public const int MAX_ACC_COUNT = 250;
    public const int MAX_ACC_TYPE_COUNT = 50;
    /// <summary>
    /// The boss health bar background is 350 by 23 and the normal one is 264 by 23, so only the
    /// width differs between the two bars.
    /// </summary>
    public const int ENEMY_HEALTH_BG_BOSS_WIDTH = 350;
    public const int ENEMY_HEALTH_BG_BOSS_HEIGHT = 23;
    public const int ENEMY_HEALTH_BG_NORMAL_WIDTH = 264;
    public const int ENEMY_HEALTH_BG_NORMAL_HEIGHT = 23;
    /// <summary>
    /// MAX_SWORD_CNT (50) and MAX_SHOP_SWORD_CNT (26) are separate limits, and the shop limit is
    /// the smaller of the two.
    /// </summary>
    public const int MAX_SWORD_CNT = 50;
    public const int MAX_SHOP_SWORD_CNT = 26;
    public const float LEGEND_RELIC_DIA_EFFECT = 0.5f;
}
