/*
 * Reads typed player settings by key with a fallback default, and writes them.
 */
namespace Apocalypse.Settings
{
	public interface IPlayerSettings
	{
		T GetOrDefault<T>(PlayerSettingKey key, T defaultValue);
		void Set<T>(PlayerSettingKey key, T value);
	}
}
