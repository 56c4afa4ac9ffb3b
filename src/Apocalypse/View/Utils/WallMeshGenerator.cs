/*
 * Builds wall meshes and wall outlines from level data. GetMeshForWall picks the health-state mesh
 * for a wall's type and subtype and adds a connection piece for each connected end. It merges all
 * of them submesh by submesh into one mesh, while walls without usable pieces go through a pool
 * keyed by a hash of the main mesh. The outline methods move the wall end points by offsets that
 * depend on connection type and on the thicknesses in LevelGeometrySettings, then hand them to
 * StructureUtil to build polygons; the vision variant also trims ends that meet non-blocking
 * walls. GetShadowCasterMeshForWall builds a triangle in the wall's local frame.
 */
using System;
using System.Collections.Generic;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services;
using Apocalypse.Settings.Prefabs;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Utils
{
    public class WallMeshGenerator
    {
        private readonly BuildingPrefabs _prefabs;
        private readonly LevelGeometrySettings _levelGeometrySettings;
        /// <summary>
        /// Pool of meshes for walls that need no additions, keyed by the hash built in
        /// GetMeshForWall; entries are only ever added.
        /// </summary>
        private readonly Dictionary<int, Mesh> _meshPool = new Dictionary<int, Mesh>();

        /// <summary>
        /// Zenject supplies the prefab set and the geometry settings through this constructor.
        /// </summary>
        [Inject]
        public WallMeshGenerator(BuildingPrefabs prefabs, LevelGeometrySettings levelGeometrySettings)
        {
            _prefabs = prefabs;
            _levelGeometrySettings = levelGeometrySettings;
        }

        /// <summary>
        /// Return mesh for a wall instance with optimal vertices count by it's state and neighbors.
        /// </summary>
        /// <param name="wall">Wall instance</param>
        /// <returns>Mesh with a minimal vertices count</returns>
        public Mesh GetMeshForWall(WallData wall, float healthPercent)
        {
            // State arrays run from intact to most damaged (see GetMeshForHealth); a missing array
            // or a missing mesh for this health yields null for the whole wall.
            var meshes = _prefabs.GetMeshStates(wall.Type, wall.SubType);
            if (meshes == null)
                return null;
            var mainMesh = GetMeshForHealth(meshes, healthPercent);
            if (mainMesh == null)
                return null;

            var leftConn = wall.LeftConnectionType;
            var rightConn = wall.RightConnectionType;
            var leftWall = wall.GetWallConnectionLeft();
            var rightWall = wall.GetWallConnectionRight();

            // The hash starts at 17 and mixes in each part as hash*31+part; on the pooled paths it
            // depends only on the main mesh, so all walls that share a main mesh share one pool
            // entry.
            int configHashCode = 17;
            configHashCode = configHashCode * 31 + mainMesh.GetHashCode();

            if (leftConn == ConnectionType.None && rightConn == ConnectionType.None)
            {
                return GetOrCreate(configHashCode, () => MeshGenerator.Clone(mainMesh));
            }

            // Either piece can be null when its end is unconnected or when no piece exists for
            // that type and health; if both are null the wall falls back to the pooled path.
            var leftMesh = GetWallAddition(leftConn, wall, leftWall, healthPercent);
            var rightMesh = GetWallAddition(rightConn, wall, rightWall, healthPercent);

            if (leftMesh == null && rightMesh == null)
            {
                return GetOrCreate(configHashCode, () => MeshGenerator.Clone(mainMesh));
            }

            configHashCode = configHashCode * 31 + (leftMesh != null ? leftMesh.GetHashCode() : 0);
            configHashCode = configHashCode * 31 + (rightMesh != null ? rightMesh.GetHashCode() : 0);

            // Walls with additions get a new mesh on every call and do not touch the pool.
            var combinedMesh = new Mesh();
            // The name, which joins the main and addition mesh names with +, is set only in the
            // editor.
            if (Application.isEditor)
                combinedMesh.name = mainMesh.name;

            // Pieces are grouped by submesh index so that each material slot stays its own
            // submesh: key i collects submesh i of the main mesh and of every addition.
            var subMeshCombiner = new Dictionary<int, List<CombineInstance>>();

            AddMeshWithSubmeshes(subMeshCombiner, mainMesh);

            if (leftMesh != null)
            {
                AddMeshWithSubmeshes(subMeshCombiner, leftMesh);
                if (Application.isEditor)
                    combinedMesh.name += "+" + leftMesh.name;
            }

            if (rightMesh != null)
            {
                // Both ends use the same connect meshes (the lookup takes no side), so by default
                // the right piece is turned 180° about Y.
                var rightTransform = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0, 180, 0), Vector3.one);
                // Outside walls keep the piece's orientation instead: a large joint is shifted
                // along -Z, any other joint is mirrored by scaling Z by -1.
                if (wall.IsOutside)
                {
                    if (rightConn == ConnectionType.JointLarge)
                    {
                        // Example with outside thickness 0.1: wall width 1-0.2=0.8, and both
                        // addition widths are 0.1 whether the type is outside or inside, because
                        // both tables give the outside thickness for JointLarge, so the shift is
                        // 0.8+0.1+0.1=1.
                        float rotationFix = GetWallWidth(wall.Type) + GetAdditionWidth(wall.Type, rightConn) + GetAdditionWidth(wall.Type, ConnectionType.JointLarge);
                        rightTransform = Matrix4x4.TRS(new Vector3(0, 0, -rotationFix), Quaternion.identity, Vector3.one);
                    }
                    else
                    {
                        rightTransform = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, -1));
                    }
                }

                AddMeshWithSubmeshes(subMeshCombiner, rightMesh, rightTransform);
                if (Application.isEditor)
                    combinedMesh.name += "+" + rightMesh.name;
            }

            // Each group becomes one mesh with the piece transforms already applied, in submesh
            // order.
            CombineInstance[] combineInstances = CombineParts(subMeshCombiner);

            // mergeSubMeshes false keeps one submesh per group, and useMatrices false is fine
            // because the transforms were applied in CombineParts.
            combinedMesh.CombineMeshes(combineInstances, false, false);

            // Normals are recomputed from the final combined triangles, after the rotation, shift
            // or mirroring of the right piece.
            combinedMesh.RecalculateNormals();

            return combinedMesh;
        }

        /// <summary>
        /// Reads keys 0..Count-1, which works because AddMeshWithSubmeshes always fills keys 0 to
        /// the highest submesh count minus one without gaps; entry i becomes submesh i of the final
        /// mesh.
        /// </summary>
        private CombineInstance[] CombineParts(Dictionary<int, List<CombineInstance>> parts)
        {
            var instances = new CombineInstance[parts.Count];
            for (int i=0; i<parts.Count; i++)
            {
                var list = parts[i];
                var mesh = new Mesh();
                // Default arguments merge the group into a single submesh and apply each
                // instance's transform.
                mesh.CombineMeshes(list.ToArray());
                instances[i] = new CombineInstance
                {
                    mesh = mesh,
                    transform = Matrix4x4.identity
                };
            }

            return instances;
        }

        private void AddMeshWithSubmeshes(Dictionary<int, List<CombineInstance>> result, Mesh mesh)
        {
            AddMeshWithSubmeshes(result, mesh, Matrix4x4.identity);
        }

        /// <summary>
        /// Adds one CombineInstance per submesh of the mesh, under key i with the given transform.
        /// Example: a main mesh with 2 submeshes and an addition with 1 give key 0 → [main:0,
        /// addition:0] and key 1 → [main:1].
        /// </summary>
        private void AddMeshWithSubmeshes(Dictionary<int, List<CombineInstance>> result, Mesh mesh, Matrix4x4 transform)
        {
            for (int i = 0; i < mesh.subMeshCount; i++)
            {
                List<CombineInstance> combineInstances;
                if (result.ContainsKey(i))
                {
                    combineInstances = result[i];
                }
                else
                {
                    combineInstances = new List<CombineInstance>();
                }

                combineInstances.Add(new CombineInstance {mesh = mesh, subMeshIndex = i, transform = transform});

                // For an existing list this reassignment changes nothing; for a new list it stores
                // it.
                result[i] = combineInstances;
            }
        }

        /// <summary>
        /// Returns the connection piece for one wall end at the given health, or null when the end
        /// has no connection or when no piece exists for the type and connection.
        /// </summary>
        private Mesh GetWallAddition(ConnectionType connType, WallData wall, WallData connWall, float healthPercent)
        {
            if (connType == ConnectionType.None)
                return null;

            var wallType = wall.Type;
            // The type is substituted only when the neighbour differs in type or direction; with
            // no neighbour, or a matching one, a door or window keeps its own type, and the lookup
            // for it may find nothing.
            if (connWall != null && 
                (wall.Type != connWall.Type ||
                 wall.Direction != connWall.Direction))
            {
                // Certain wall types doesn't have additions
                if (wallType == WallType.Door || wallType == WallType.Window) wallType = WallType.ThickOuter;
                if (wallType == WallType.DoorInner) wallType = WallType.ThinInner;
            }

            Mesh mesh;
            var meshes = _prefabs.GetConnectStates(wallType, connType);
            // Uses the same health mapping as the main mesh, so the pieces degrade in step with
            // the wall.
            if (meshes != null && (mesh = GetMeshForHealth(meshes, healthPercent)) != null)
                return mesh;
            
            return null;
        }

        /// <summary>
        /// On a hit it returns the pooled mesh itself. On a miss it stores the factory's result and
        /// returns the result of MeshGenerator.Clone applied to it.
        /// </summary>
        private Mesh GetOrCreate(int configHashCode, Func<Mesh> createFunc)
        {

            return _meshPool.ContainsKey(configHashCode)
                ? _meshPool[configHashCode]
                : MeshGenerator.Clone(_meshPool[configHashCode] = createFunc());
        }

        /// <summary>
        /// Maps healthPercent (1 is intact, 0 or below is destroyed) to a state in an array ordered
        /// from intact to most damaged. With one state that state is returned; at health ≤ 0 the
        /// last is returned. At health ≥ 1, or with exactly two states, the first is returned.
        /// Otherwise it counts ceil(health×(n-1)) steps back from the end. Example with n=4: health
        /// 0.5 gives ceil(1.5)=2 → meshes[1], health 0.2 gives 1 → meshes[2], and health 0.9 gives
        /// 3 → meshes[0].
        /// </summary>
        public static Mesh GetMeshForHealth(Mesh[] meshes, float healthPercent)
        {
            if (meshes == null || meshes.Length == 0)
                return null;
            if (meshes.Length == 1)
                return meshes[0];

            if (healthPercent <= 0)
                return meshes[meshes.Length - 1] ;
            
            var damagedPart = 1 - healthPercent;

            if (damagedPart <=0 || meshes.Length == 2)
                return meshes[0];

            // Between 0 and 1 the index is at least 1, so the last state is returned only when
            // health ≤ 0.
            int meshIndex = Mathf.CeilToInt(healthPercent * (meshes.Length-1));

            return meshes[(meshes.Length - 1) - meshIndex];
        }



        /// <summary>
        /// Returns the material override of the first wall binding of this type, or null when no
        /// binding matches.
        /// </summary>
        public Material GetSharedMaterial(WallType type)
        {
            var binding = Array.Find(_prefabs.Walls, (wallBinding) => wallBinding.Type == type);
            if (binding == null)
                return null;
            return binding.MaterialOverride;
        }

        public Mesh GetShadowCasterMeshForWall(WallData wall)
        {
            WorldPosition startPoint, endPoint;
            CalculateWallMeshPoints(wall, out startPoint, out endPoint);

            // restore points
            var direction = wall.Direction;
            // The wall's end positions are moved so the midpoint is the origin, then turned by the
            // negative heading so they are expressed in the wall's own frame.
            var startPos = wall.GetStartPosition().ToVector3();
            var endPos = wall.GetEndPosition().ToVector3();
            var alignQuaternion = Quaternion.Euler(0, -direction.ToHeading(), 0);
            var wallMiddle = Vector3.Lerp(startPos, endPos, 0.5f);
            startPos = startPos - wallMiddle;
            endPos = endPos - wallMiddle;
            startPos = alignQuaternion * startPos;
            endPos = alignQuaternion * endPos;
            
            var extend = new Vector3(0,wall.Height,0);
            // Three points: the start at ground level, the end raised by the wall height, and the
            // end at ground level, giving a vertical triangle.
            var points = new[]
            {
                startPos,
                endPos + extend,
                endPos
            };
            var mesh = MeshGenerator.FromSequentialConvexPoints(points).ToMesh();
            return mesh;
        }

        /// <summary>
        /// Builds the wall's footprint polygon from the connection-adjusted end points, using the
        /// outside or inside thickness as the width.
        /// </summary>
        public WorldPosition[] BuildWallOutline(WallData data)
        {
            WorldPosition startPoint, endPoint;
            CalculateWallMeshPoints(data, out startPoint, out endPoint);
            var wallWidth = data.IsOutside 
                ? _levelGeometrySettings.OutsideWallThickness 
                : _levelGeometrySettings.InsideWallThickness;
            return  StructureUtil.BuildWallOutline(startPoint, endPoint, wallWidth, data.IsOutside ? true : false);
        }

        /// <summary>
        /// Moves each end along the wall direction by that end's addition width, where a negative
        /// width shortens the wall. Example: an outside wall with thickness 0.1 from (0,0) to
        /// (3,0), with its left end None and its right end JointMedium, gives start (0.1,0) and end
        /// (3.1,0).
        /// </summary>
        private void CalculateWallMeshPoints(WallData data, out WorldPosition startPoint, out WorldPosition endPoint)
        {
            startPoint = data.GetStartCoordinates().ToWorldPosition();
            endPoint = data.GetEndCoordinates().ToWorldPosition();
            var direction = (endPoint - startPoint).Normalized;

            if (data.IsOutside)
            {
                startPoint = startPoint 
                             - direction * GetOutsideAdditionWidth(data.LeftConnectionType, _levelGeometrySettings.OutsideWallThickness);
                endPoint = endPoint 
                           + direction * GetOutsideAdditionWidth(data.RightConnectionType, _levelGeometrySettings.OutsideWallThickness);
            }
            else
            {
                startPoint = startPoint 
                             - direction * GetInsideAdditionWidth(data.LeftConnectionType, _levelGeometrySettings.InsideWallThickness, _levelGeometrySettings.OutsideWallThickness);
                endPoint = endPoint 
                           + direction * GetInsideAdditionWidth(
                               data.RightConnectionType, _levelGeometrySettings.InsideWallThickness, _levelGeometrySettings.OutsideWallThickness);
            }
        }

        /// <summary>
        /// Chooses the outside or inside width table according to WallData.IsOutsideType of the
        /// type.
        /// </summary>
        private float GetAdditionWidth(WallType wallType, ConnectionType connType)
        {
            if (WallData.IsOutsideType(wallType))
                return GetOutsideAdditionWidth(connType, _levelGeometrySettings.OutsideWallThickness);
            else
                return GetInsideAdditionWidth(connType, _levelGeometrySettings.InsideWallThickness, _levelGeometrySettings.OutsideWallThickness);
        }

        /// <summary>
        /// One minus twice the outside thickness, for every wall type; with thickness 0.1 this is
        /// 0.8.
        /// </summary>
        private float GetWallWidth(WallType wallType)
        {
            return 1 - _levelGeometrySettings.OutsideWallThickness * 2;
        }

        /// <summary>
        /// How far an outside wall end reaches past its coordinate: None pulls back by the
        /// thickness, medium and large joints reach out by it, and small joints and the Endian
        /// values stay at 0.
        /// </summary>
        private static float GetOutsideAdditionWidth(ConnectionType connectionType, float wallThickness)
        {
            switch (connectionType)
            {
                case ConnectionType.None:
                    return -wallThickness;
                case ConnectionType.JointMedium:
                    return wallThickness;
                case ConnectionType.JointLarge:
                    return wallThickness;
                case ConnectionType.JointSmall:
                    return 0;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Inside wall end offsets: None pulls back by the outside thickness, a large joint reaches
        /// out by it, a medium joint reaches half the inside thickness, a small joint pulls back by
        /// half of it, and the Endian values give 0. Example with inside 0.06 and outside 0.1: None
        /// -0.1, Large 0.1, Medium 0.03, Small -0.03.
        /// </summary>
        private static float GetInsideAdditionWidth(ConnectionType connectionType, float wallThickness, float outsideThickness)
        {

            switch (connectionType)
            {
                case ConnectionType.None:
                    return -outsideThickness;
                case ConnectionType.JointLarge:
                    return outsideThickness;
                case ConnectionType.JointMedium:
                    return wallThickness / 2f;
                case ConnectionType.JointSmall:
                    return -wallThickness / 2f;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Outline used for vision. Windows and walls without connected walls use the plain
        /// outline. Otherwise each end that a connected, non-view-blocking wall touches is pulled
        /// inward by wallToWindowVisionOffset; if no end is touched, the plain outline is returned.
        /// </summary>
        public WorldPosition[] BuildWallVisionOutline(WallData data, float wallToWindowVisionOffset)
        {
            if (data.ConnectedWalls == null || data.ConnectedWalls.Length == 0 || data.IsWindow)
            {
                return BuildWallOutline(data);
            }

            WorldPosition startPoint, endPoint;
            CalculateWallMeshPoints(data, out startPoint, out endPoint);

            var dataStart = data.GetStartCoordinates().ToIntVector2();
            var dataEnd = data.GetEndCoordinates().ToIntVector2();

            var hasAttachmentStart = false;
            var hasAttachmentEnd = false;

            // Ends are compared as integer grid coordinates, and either end of a neighbour may
            // meet either end of this wall.
            for (var i1 = 0; i1 < data.ConnectedWalls.Length; i1++)
            {
                WallData otherData = data.ConnectedWalls[i1];
                // Neighbours that block view are skipped, so only joints with non-blocking walls
                // trim the outline.
                if (otherData.IsViewBlocker)
                {
                    continue;
                }

                var otherStart = otherData.GetStartCoordinates().ToIntVector2();
                var otherEnd = otherData.GetEndCoordinates().ToIntVector2();

                if (otherStart == dataStart || otherEnd == dataStart)
                {
                    hasAttachmentStart = true;
                }

                if (otherStart == dataEnd || otherEnd == dataEnd)
                {
                    hasAttachmentEnd = true;
                }
            }

            var direction = (endPoint - startPoint).Normalized;
            if (hasAttachmentStart)
            {
                // Example: with offset 0.2, a wall running from 0.1 to 3.1 along x with both ends
                // attached becomes 0.3 to 2.9.
                startPoint = startPoint + direction * wallToWindowVisionOffset;
            }

            if (hasAttachmentEnd)
            {
                endPoint = endPoint - direction * wallToWindowVisionOffset;
            }

            if (hasAttachmentStart || hasAttachmentEnd)
            {
                var wallWidth = data.IsOutside
                    ? _levelGeometrySettings.OutsideWallThickness 
                    : _levelGeometrySettings.InsideWallThickness;

                // Same width choice and StructureUtil call as in BuildWallOutline, but with the
                // trimmed end points.
                return StructureUtil.BuildWallOutline(
                    startPoint,
                    endPoint,
                    wallWidth,
                    data.IsOutside);
            }

            return BuildWallOutline(data);
        }
    }
}
