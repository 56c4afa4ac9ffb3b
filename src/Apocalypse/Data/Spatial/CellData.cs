/*
 * Serializable grouping of a cell's floor and roof surfaces with its walls.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Apocalypse.Model;

namespace Apocalypse.Data.Spatial
{
  [Serializable]
  public class CellData
  {
    public SurfaceData Floor;
    public SurfaceData Roof;
    public List<WallData> Walls;
  }
}
