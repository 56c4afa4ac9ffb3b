// Stand-in for the 2D light library's DynamicLight component: it keeps its settings and draws no light mesh.
using UnityEngine;

public class DynamicLight : MonoBehaviour
{
    /// <summary>
    /// The plane the light lies in; the other axis is height.
    /// </summary>
    public enum AxisType
    {
        XY,
        XZ
    }

    public float LightRadius = 10f;
    public LayerMask Layer;
    public Color color = Color.white;

    public bool IsRendering { get; private set; } = true;

    public void EnableRendering(bool enable)
    {
        IsRendering = enable;
    }

    public void Rebuild()
    {
    }

    public void GenerateDebugMesh()
    {
    }
}
