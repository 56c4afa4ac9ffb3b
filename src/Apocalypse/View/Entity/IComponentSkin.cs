/*
 * Mirrors Unity component members, so a MonoBehaviour satisfies it without extra code.
 */
using UnityEngine;

namespace Apocalypse.View.Entity
{
    public interface IComponentSkin
    {
        Transform transform { get; }
        GameObject gameObject { get; }
        TType GetComponent<TType>();
    }
}
