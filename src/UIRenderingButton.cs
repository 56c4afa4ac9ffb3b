/*
 * Holds a serialized layer mask and adds no behaviour of its own.
 */
using Apocalypse.View.Profiler;
using UnityEngine;

public class UIRenderingButton : ProfiledMonoBehaviour
{
	[SerializeField]
	private LayerMask Layer;
}
