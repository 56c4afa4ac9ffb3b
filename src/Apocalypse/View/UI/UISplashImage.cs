/*
 * Declares a component type that adds no members to ProfiledMonoBehaviour.
 */
using Apocalypse.View.Profiler;
using UnityEngine;

namespace Apocalypse.View.UI
{ 
    public class UISplashImage : ProfiledMonoBehaviour { }
}
