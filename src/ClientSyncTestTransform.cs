/*
 * Profiled MonoBehaviour with no members of its own, declared in the global namespace.
 */
using Apocalypse.View.Profiler;

public class ClientSyncTestTransform : ProfiledMonoBehaviour
{
}
