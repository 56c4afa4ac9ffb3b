/*
 * Declares how the game switches between its scenes; the Scene enum names them, with Invalid fixed
 * at -1.
 */
namespace Apocalypse.Bootstrap
{
    public interface ISceneLoader
    {
        void Load(Scene scene);
    }
    
    public enum Scene
    {
        Invalid = -1,
        SplashScreen,
        GameLobby,
        Battle,
        LoadingBattle
    }
}
