using UnityEngine;

/// <summary>
/// Const strings are copied into every caller at build time, so changing one means rebuilding every
/// caller that uses it.
/// </summary>
public static class GooglePlayConstants
{
    //acheviements and leaderboards 

    public const string achievement_round_won_ai = "ACHIEVEMENT_ROUND_WON_AI_ID";//round won againt ai
    public const string achievement_round_lost_ai = "ACHIEVEMENT_ROUND_LOST_AI_ID";//round lost against ai
    public const string achievement_2_points_in_1_game_semi_pro = "ACHIEVEMENT_2_POINTS_IN_1_GAME_ID";//2 points in 1 game(solo, 2player, multiplyer)
    public const string achievement_game_lost_ai = "ACHIEVEMENT_GAME_LOST_AI_ID";//game lost against ai
    public const string achievement_digging_the_rules = "ACHIEVEMENT_DIGGING_THE_RULES_ID";//digging rules
    public const string achievement_game_won_ai = "ACHIEVEMENT_GAME_WON_AI_ID";//game won against ai
    /// <summary>
    /// This is the only leaderboard key here; the others are achievements or events.
    /// </summary>
    public const string leaderboard_score_in_round_of_7_games = "LEADERBOARD_SCORE_ROUND_OF_7_ID";//score in round of 7 games
    public const string achievement_digging_the_settings = "ACHIEVEMENT_DIGGING_THE_SETTINGS_ID";//digging settings
    /// <summary>
    /// It has no trailing note; the name marks the three-point tier.
    /// </summary>
    public const string achievement_3_points_in_1_game_pro_player = "ACHIEVEMENT_3_POINTS_IN_1_GAME_ID";

    // event achievements
    public const string event_total_points_earned_local_games = "EVENT_TOTAL_POINTS_LOCAL_ID";//total points earned in local games event
    public const string event_total_points_earned_multiplayer_games = "EVENT_TOTAL_POINTS_MULTIPLAYER_ID";//total points earned in multiplayer games event

}
