/*
 * Spins this object about its local Z axis at _rotationSpeed degrees per real second.
 */
using Apocalypse.View.Profiler;
using UnityEngine;

public class UnitSelectionView : ProfiledMonoBehaviour
{
    [SerializeField]
    private float _rotationSpeed = 15;

    private void Awake()
    {
        // Routes per-frame work through the inherited Update member.
        Update = OnUpdate;
    }

    private void OnUpdate()
    {
        // Unscaled time keeps it spinning when the time scale is 0; at 60 fps and speed 15, it
        // turns 0.25 degrees per frame.
        var offset = Time.unscaledDeltaTime * _rotationSpeed;
        transform.Rotate(new Vector3(0f, 0f, 1f), offset);
    }
}
