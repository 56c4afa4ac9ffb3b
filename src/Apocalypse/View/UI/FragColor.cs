/*
 * FragColor kinds: self, friendly and enemy.
 */
namespace Apocalypse.View.UI
{
    public enum FragColor
    {
        Self,
        Friendly,
        Enemy
    }
}
