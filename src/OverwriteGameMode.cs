/// <summary>
/// Holds a pair of legacy game modes, Original and ReplaceWith.
/// </summary>
public class OverwriteGameMode
{
    public Apocalypse.GameMenu.UI.LegacyGameMode Original;
    public Apocalypse.GameMenu.UI.LegacyGameMode ReplaceWith;
}
