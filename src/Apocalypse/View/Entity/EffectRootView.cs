/*
 * Holds scene-assigned parent objects that group effects by kind. It has no behaviour of its own.
 */
using Apocalypse.View.Profiler;
using UnityEngine;

namespace Apocalypse.View.Entity {
	public class EffectRootView : ProfiledMonoBehaviour {
		public GameObject ShootEffects;
		public GameObject HitEffects;
		public GameObject ScheduledSkills;
		public GameObject SkillEffects;
		public GameObject UxEffects;
		public GameObject EventMarkers;
		public GameObject PowerupEffects;
	}
}
