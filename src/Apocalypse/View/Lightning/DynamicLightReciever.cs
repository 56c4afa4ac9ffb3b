/*
 * Tints an object's renderers by the light colour sampled from IVertexLightning at its position.
 * Awake replaces every material that has an _AColor property with a per-object copy, including the
 * HumanUnitSkin2 regular and selected materials, and sets the copies to white. After injection,
 * each update eases the colour toward the sampled value and writes it to all copies. Destruction
 * resets the copies to white.
 */
using System.Collections.Generic;
using Apocalypse.View.Entity;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Lightning
{
    public class DynamicLightReciever : Profiler.ProfiledMonoBehaviour
    {

	    [SerializeField] protected Renderer[] Renderers;
		[SerializeField] protected HumanUnitSkin2 HumanSkin;

	    private IVertexLightning _lightning;
		/// <summary>
		/// Holds only the cloned copies that have _AColor; materials without that property stay
		/// shared and are never tinted.
		/// </summary>
		private Material[] _materials;
		private Vector3 _lastPosition;
	    private Color _lastColor;
	    private Color _targetColor;
	    /// <summary>
	    /// Lerp factor per second: at 60 fps, smoothDeltaTime of about 0.0167 times 3 closes
	    /// roughly 5% of the remaining gap each frame.
	    /// </summary>
	    private float _smoothColorSpeed = 3f;

		private void Awake()
		{
			CloneMaterials();
			_lastPosition = transform.position;
			_lastColor = Color.white;
			_targetColor = Color.white;
			ResetColor();
		}

	    private void CloneMaterials()
	    {
		    var mats = new List<Material>();
		    var mightBeUsed = new List<Material>();

		    foreach (var renderer in Renderers)
		    {
			    mightBeUsed.Clear();
			    foreach (var material in renderer.sharedMaterials)
			    {
				    mightBeUsed.Add(CloneMaterial(material, mats));
			    }

			    // ToArray builds a new array for each renderer, so its slots point to the copies
			    // rather than to the shared assets.
			    renderer.materials = mightBeUsed.ToArray();
		    }

		    if (HumanSkin != null)
		    {
			    HumanSkin._regularMaterial = CloneMaterial(HumanSkin._regularMaterial, mats);
			    HumanSkin._selectedMaterial = CloneMaterial(HumanSkin._selectedMaterial, mats);
		    }

		    _materials = mats.ToArray();
	    }

	    private Material CloneMaterial(Material source, List<Material> materials)
	    {
		    if (!source.HasProperty("_AColor"))
			    return source;

		    var newMaterial = new Material(source);
		    materials.Add(newMaterial);
		    return newMaterial;
	    }

	    private void ResetColor()
	    {
		    if (_materials == null)
			    return;

		    foreach (var material in _materials)
		    {
			    if (material == null)
				    continue;

			    material.SetColor("_AColor", Color.white);
		    }
	    }

		[Inject]
		public void PostInject(IVertexLightning lightning)
		{
			_lightning = lightning;
			Update = OnUpdate;
		}

		private void OnUpdate()
		{
			var distancePosition = (transform.position - _lastPosition).sqrMagnitude;
			// Skips the frame while the object is within 0.1 units of _lastPosition (squared
			// distance 0.01) and the eased colour already equals its target.
			if (distancePosition < 0.01f && _targetColor == _lastColor)
				return;

			_targetColor = _lightning.GetColorAtPoint(transform.position);
			_lastColor = Color.Lerp(_lastColor, _targetColor, Time.smoothDeltaTime * _smoothColorSpeed);

			foreach (var sharedMaterial in _materials)
			{
				sharedMaterial.SetColor("_AColor", _lastColor);
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			ResetColor();
		}
	}
}
