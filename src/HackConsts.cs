/*
 * Holds string constants for achievement and leaderboard identifiers in one static class, so other
 * code can refer to them by field name.
 */
using UnityEngine;

public static class HackConsts
{
    /// <summary>
    /// Because these are const, each value is compiled into the code that uses it, so changing one
    /// means rebuilding every assembly that references it.
    /// </summary>
    public const string achievement_25                  = "ACHIEVEMENT_25_ID";
    public const string achievement_10                  = "ACHIEVEMENT_10_ID";
    public const string achievement_75                  = "ACHIEVEMENT_75_ID";
    public const string leaderboard_high_score          = "LEADERBOARD_HIGH_SCORE_ID";
    public const string achievement_50                  = "ACHIEVEMENT_50_ID";
    public const string leaderboard_hardcore_high_score = "LEADERBOARD_HARDCORE_HIGH_SCORE_ID";
    public const string leaderboard_zen_high_score      = "LEADERBOARD_ZEN_HIGH_SCORE_ID";
    public const string achievement_hack_the_mainframe  = "ACHIEVEMENT_HACK_THE_MAINFRAME_ID";
    public const string achievement_system_breached     = "ACHIEVEMENT_SYSTEM_BREACHED_ID";
}
