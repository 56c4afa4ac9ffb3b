/*
 * Exposes a single Unity UI Text component through a public field.
 */
using Apocalypse.View.Profiler;
using UnityEngine;
using UnityEngine.UI;

namespace Apocalypse.View.UI
{
	public class UICropContainer : ProfiledMonoBehaviour
	{
		public Text Text;
	}
}
