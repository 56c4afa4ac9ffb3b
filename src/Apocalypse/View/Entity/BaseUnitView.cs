/*
 * Abstract base for unit views that exposes the unit model, an early fixed-tick hook and a
 * show-with-light toggle.
 */
using Apocalypse.Model.Entity;
using Apocalypse.Utils;
using Apocalypse.View.Profiler;
using UniRx;
using UnityEngine;
using Unit = Apocalypse.Model.Entity.Unit;

namespace Apocalypse.View.Entity
{
  public abstract class BaseUnitView : ProfiledMonoBehaviour
  {
    public abstract Unit GetUnit();
    
    public abstract void EarlyFixedTick();
    public abstract void TempShowWithLight(bool isToShow);
  }
}
