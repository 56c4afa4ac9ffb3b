/// <summary>
/// A game mode shown but not playable yet, with the reason to show under its name.
/// </summary>
public class DisabledGameMode
{
    public Apocalypse.GameMenu.UI.LegacyGameMode GameMode;
    /// <summary>
    /// Null when the mode is off by settings; the entry then shows no reason.
    /// </summary>
    public Info Reason;

    public enum ReasonType
    {
        NumberOfPvp1X1Required,
        NumberOfPvBotsRequired
    }

    public class Info
    {
        public readonly ReasonType Type;
        public readonly int Battles;

        public Info(ReasonType type, int battles)
        {
            Type = type;
            Battles = battles;
        }

        /// <summary>
        /// The 1x1 reason carries the battles still to play; the PvBots reason the battles played.
        /// </summary>
        public string GetText()
        {
            return Type == ReasonType.NumberOfPvp1X1Required
                ? string.Format("Play {0} more PvP 1x1 battles", Battles)
                : string.Format("PvBots battles played: {0}", Battles);
        }
    }
}
