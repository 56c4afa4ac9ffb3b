/// <summary>
/// Holds compile-time string constants, grouped by name prefix into achievement, leaderboard and
/// event identifiers. Because they are const, the compiler copies each value into every caller, so
/// changing one means recompiling the code that uses it. The static class has no state or behavior
/// beyond these values.
/// </summary>
public static class GPGSIds
{
    public const string achievement_win_10_games = "ACHIEVEMENT_WIN_10_GAMES_ID";
    public const string leaderboard_alpha_playtest__25_march = "LEADERBOARD_ALPHA_PLAYTEST_25_MARCH_ID";
    public const string achievement_headshot_kill_2 = "ACHIEVEMENT_HEADSHOT_KILL_2_ID";
    public const string leaderboard_test_rating = "LEADERBOARD_TEST_RATING_ID";
    public const string achievement_tutorial_completed = "ACHIEVEMENT_TUTORIAL_COMPLETED_ID";
    public const string achievement_first_blood = "ACHIEVEMENT_FIRST_BLOOD_ID";
    public const string achievement_throw_grenade = "ACHIEVEMENT_THROW_GRENADE_ID";
    public const string event_testkillenemy = "EVENT_TESTKILLENEMY_ID";
    public const string achievement_win_5_games = "ACHIEVEMENT_WIN_5_GAMES_ID";
    public const string achievement_headshot_kill = "ACHIEVEMENT_HEADSHOT_KILL_ID";
    public const string leaderboard_april_season_playtest = "LEADERBOARD_APRIL_SEASON_PLAYTEST_ID";
}
