/*
 * Assigns edge and corner variants to tiles from their eight neighbours. For each processed cell
 * it builds a bit mask with one bit per qualifying neighbour, takes the first EdgePatterns entry
 * whose bits are all present in the mask, and maps it through EdgePatternToVariant. DetectEdges
 * does this for floor cells of a PageData that carry one texture, writing the variant to the floor
 * and optionally reporting it to a callback. BuildEdgeVariationInRegion does it for flagged cells
 * of an integer CellRegion, storing the variant in the low byte that HasWallInDirection later
 * reads.
 */
using System;
using System.Collections.Generic;
using Apocalypse.Data;
using Apocalypse.Data.Geometry;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Services;
using UnityEngine;

namespace Apocalypse.View.Utils
{
    public static class EdgedTexturesUtil
    {
        /// <summary>
        /// The low byte of a region cell value holds its edge variant; GetVariation extracts it,
        /// e.g. 0x1234 &amp; 0xFF gives 0x34.
        /// </summary>
        public const int VariationMask = 0xFF;

        /// <summary>
        /// Cross, Any and both diagonal patterns all collapse to the Cross variant; each other
        /// pattern has a variant of the same name.
        /// </summary>
        private static readonly Dictionary<EdgePattern, EdgeType> EdgePatternToVariant = new Dictionary<EdgePattern, EdgeType>
        {
            {EdgePattern.Any, EdgeType.Cross},
            {EdgePattern.Cross, EdgeType.Cross},
            {EdgePattern.DiagAsc, EdgeType.Cross},
            {EdgePattern.DiagDesc, EdgeType.Cross},
            {EdgePattern.Top, EdgeType.Top},
            {EdgePattern.Bottom, EdgeType.Bottom},
            {EdgePattern.Left, EdgeType.Left},
            {EdgePattern.Right, EdgeType.Right},
            {EdgePattern.TopLeft, EdgeType.TopLeft},
            {EdgePattern.TopRight, EdgeType.TopRight},
            {EdgePattern.BottomLeft, EdgeType.BottomLeft},
            {EdgePattern.BottomRight, EdgeType.BottomRight},
            {EdgePattern.TopLeftIn, EdgeType.TopLeftIn},
            {EdgePattern.TopRightIn, EdgeType.TopRightIn},
            {EdgePattern.BottomLeftIn, EdgeType.BottomLeftIn},
            {EdgePattern.BottomRightIn, EdgeType.BottomRightIn}
        };

        /// <summary>
        /// Order matters: both algorithms take the first entry whose bits all appear in the mask,
        /// so an earlier entry wins over a later one that also matches, with Any tried last.
        /// </summary>
        private static readonly List<EdgePattern> EdgePatterns = new List<EdgePattern> {
            EdgePattern.Cross,         
            EdgePattern.TopLeftIn,
            EdgePattern.TopRightIn,
            EdgePattern.BottomLeftIn,
            EdgePattern.BottomRightIn,
            EdgePattern.DiagAsc,       
            EdgePattern.DiagDesc,      
            EdgePattern.Top,           
            EdgePattern.Bottom,        
            EdgePattern.Left,          
            EdgePattern.Right,         
            EdgePattern.TopLeft,       
            EdgePattern.TopRight,      
            EdgePattern.BottomLeft,    
            EdgePattern.BottomRight,   
            EdgePattern.Any
        };

        /// <summary>
        /// X grows to the right and Y grows upward, so Top is (0, 1) and BottomLeft is (-1, -1).
        /// </summary>
        private static readonly Dictionary<Neighbours, IntVector2> NeighbourOffsets = new Dictionary<Neighbours, IntVector2>
        {
            {Neighbours.TopLeft, new IntVector2(-1, 1)},
            {Neighbours.Top, new IntVector2(0, 1)},
            {Neighbours.TopRight, new IntVector2(1, 1)},
            {Neighbours.Left, new IntVector2(-1, 0)},
            {Neighbours.Right, new IntVector2(1, 0)},
            {Neighbours.BottomLeft, new IntVector2(-1, -1)},
            {Neighbours.Bottom, new IntVector2(0, -1)},
            {Neighbours.BottomRight, new IntVector2(1, -1)}
        };
        /// <summary>
        /// Fixed order in which the eight neighbours are visited; each Neighbours value is OR'd
        /// into the mask as its bit.
        /// </summary>
        private static readonly List<Neighbours> NeighbourTypes = new List<Neighbours>
        {
            Neighbours.TopLeft,
            Neighbours.Top,
            Neighbours.TopRight,
            Neighbours.Left,
            Neighbours.Right,
            Neighbours.BottomLeft,
            Neighbours.Bottom,
            Neighbours.BottomRight
        };

        /// <summary>
        /// Variants that count as a wall on a given side, e.g. North matches Top and both top
        /// corners.
        /// </summary>
        private static readonly Dictionary<Direction, EdgeType[]> DirectionToVariation = new Dictionary<Direction, EdgeType[]>
        {
            { Direction.North, new[] { EdgeType.Top, EdgeType.TopLeft, EdgeType.TopRight } },
            { Direction.South, new[] { EdgeType.Bottom, EdgeType.BottomLeft, EdgeType.BottomRight } },
            { Direction.West, new[] { EdgeType.Left, EdgeType.TopLeft, EdgeType.BottomLeft } },
            { Direction.East, new[] { EdgeType.Right, EdgeType.TopRight, EdgeType.BottomRight } }
        };

        public static int GetVariation(int value)
        {
            return value & VariationMask;
        }

        /// <summary>
        /// Recomputes edges for every cell of the page, column by column.
        /// </summary>
        public static void DetectEdges(PageData data, TextureType texture, bool connectToOutside, TextureType[] connectedTextureTypes = null, Action<int, int, SurfaceData> setFloorAction = null)
        {
            for (var localX = 0; localX < data.Width; localX++)
            {
                for (var localY = 0; localY < data.Height; localY++)
                {
                    ProcessCellEdge(data, texture, connectToOutside, connectedTextureTypes, setFloorAction, localX, localY);
                }
            }
        }

        /// <summary>
        /// Recomputes only the 3x3 block centred on the tile, i.e. the cell itself and the
        /// neighbours whose masks depend on it; i runs 0 to 8 with offset (i % 3 - 1, i / 3 - 1),
        /// so i = 0 is (-1, -1), i = 4 the tile itself and i = 8 (1, 1).
        /// </summary>
        public static void DetectEdges(PageData data, TileCoordinates tilePoint, TextureType texture, bool connectToOutside, TextureType[] connectedTextureTypes = null, Action<int, int, SurfaceData> setFloorAction = null)
        {
            var point = tilePoint.ToIntVector2();
            for (var i = 0; i < 9; i++)
            {
                ProcessCellEdge(data, texture, connectToOutside, connectedTextureTypes, setFloorAction, point.X + (i % 3) - 1, point.Y + (i / 3) - 1);
            }
        }

        private static void ProcessCellEdge(PageData data, TextureType texture, bool connectToOutside, TextureType[] connectedTextureTypes, Action<int, int, SurfaceData> setFloorAction, int localX, int localY)
        {
            // A null result from GetCellSafe ends processing for this position.
            var thisCell = data.GetCellSafe(localX, localY);
            if (thisCell == null)
            {
                return;
            }

            // Only cells painted with the texture being edged are touched, and cells marked
            // Uniform keep their edge type.
            if (thisCell.Floor.Texture != texture || thisCell.Floor.EdgeType == EdgeType.Uniform)
            {
                return;
            }

            var floor = thisCell.Floor;
            var currentVariant = EdgeType.Cross;

            var pattern = 0;

            for (int i = 0, count = NeighbourTypes.Count; i < count; i++)
            {
                var neighbourId = NeighbourTypes[i];
                var neighbourOffset = NeighbourOffsets[neighbourId];
                var nX = localX + neighbourOffset.X;
                var nY = localY + neighbourOffset.Y;

                // An in-page neighbour sets its bit when it has the same texture or one listed in
                // connectedTextureTypes, and a null in-page neighbour leaves it clear; a position
                // off the page sets it only when connectToOutside is true, which decides whether
                // the page border reads as continuous or edged.
                var bitFlag = false;
                if (nX >= 0 && nX < data.Width && nY >= 0 && nY < data.Height)
                {
                    var neighbour = data.GetCellSafe(nX, nY);
                    if (neighbour == null)
                    {
                        continue;
                    }

                    var nTexture = neighbour.Floor.Texture;
                    bitFlag = nTexture == texture;
                    if (!bitFlag && connectedTextureTypes != null)
                    {
                        bitFlag = Array.Exists(connectedTextureTypes, other => other == nTexture);
                    }
                }
                else if (connectToOutside)
                {
                    bitFlag = true;
                }


                if (bitFlag)
                {
                    pattern |= (int)neighbourId;
                }
            }

            // If no entry matches, the variant stays Cross.
            for (int i = 0, count = EdgePatterns.Count; i < count; i++)
            {
                var checkedPattern = (int)EdgePatterns[i];
                if ((pattern & checkedPattern) == checkedPattern)
                {
                    currentVariant = EdgePatternToVariant[(EdgePattern)checkedPattern];
                    break;
                }
            }

            floor.EdgeType = currentVariant;
            // Orientation is always reset to North; the chosen variant alone says which side
            // carries the edge.
            floor.Orientation = Direction.North;

            thisCell.Floor = floor;

            // The callback receives the same local coordinates and the updated floor, so callers
            // can mirror the change elsewhere.
            if (setFloorAction != null)
            {
                setFloorAction(localX, localY, floor);
            }
        }

        /// <summary>
        /// Same mask-and-match scheme over an integer grid: only cells with the cellType flag are
        /// processed, and a neighbour bit is set when that neighbour has the same flag.
        /// </summary>
        public static void BuildEdgeVariationInRegion(CellRegion region, int cellType)
        {
            var cells = region.Cells;
            for (var x = 0; x < region.Width; x++)
            {
                for (var y = 0; y < region.Height; y++)
                {
                    if (!region.IsFlagSet(x, y, cellType))
                    {
                        continue;
                    }

                    var variation = cells[x, y];
                    // Starts from the cell's current low byte, so when no pattern matches, the
                    // cell value is left unchanged.
                    var currentCellVariation = GetVariation(variation);

                    var pattern = 0;

                    for (int i = 0, count = NeighbourTypes.Count; i < count; i++)
                    {
                        var neighbourId = NeighbourTypes[i];
                        var neighbourOffset = NeighbourOffsets[neighbourId];
                        var currentCheckedNeighbourX = x + neighbourOffset.X;
                        var currentCheckedNeighbourY = y + neighbourOffset.Y;

                        pattern |= (int)(region.IsFlagSet(currentCheckedNeighbourX, currentCheckedNeighbourY, cellType) ?
                            neighbourId : Neighbours.None);
                    }

                    for (int i = 0, count = EdgePatterns.Count; i < count; i++)
                    {
                        var checkedPattern = (int)EdgePatterns[i];
                        if ((pattern & checkedPattern) == checkedPattern)
                        {
                            currentCellVariation = (int)EdgePatternToVariant[(EdgePattern)checkedPattern];
                            break;
                        }
                    }

                    // The variant is OR'd into the existing value, so no bit that is already set
                    // is cleared.
                    cells[x, y] = variation | currentCellVariation;
                }
            }
        }

        /// <summary>
        /// True when the cell's low byte equals one of the variants listed for that direction, e.g.
        /// a TopRight cell has a wall to both North and East.
        /// </summary>
        public static bool HasWallInDirection(int cell, Direction direction)
        {
            var variants = DirectionToVariation[direction];
            var cellVariant = GetVariation(cell);

            for (var i = 0; i < variants.Length; i++)
            {
                var variant = variants[i];
                if (cellVariant == (int)variant)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
