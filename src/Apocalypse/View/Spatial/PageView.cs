/*
 * Renders one level page: it builds a floor mesh from the page's tiles and places pooled wall,
 * structure and powerup views on top of it. Init binds a Page model and creates one container
 * object per house. It then calls UpdateContent(true), which builds the mesh and a vertex-lighting
 * snapshot for it, and fills that snapshot with ambient, shadow and light data from the
 * decorations it spawns. Tile-change notifications, throttled by frame, call UpdateContent again,
 * and powerup add and remove events are mirrored into pooled views. Free hands all pooled views
 * back and returns the model, so the view can be reused for another page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Data;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Spatial;
using Apocalypse.Services;
using Apocalypse.Services.LevelInit;
using Apocalypse.TempCode;
using Apocalypse.Utils;
using Apocalypse.View.Entity;
using Apocalypse.View.Lightning;
using Apocalypse.View.Profiler;
using Apocalypse.View.UI;
using Apocalypse.View.Utils;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Mesh = UnityEngine.Mesh;
using Object = UnityEngine.Object;
using Vector3 = UnityEngine.Vector3;

namespace Apocalypse.View.Spatial
{
    [RequireComponent(typeof(MeshFilter))]
    public class PageView : ProfiledMonoBehaviour, IReusable<Page>
    {
        /// <summary>
        /// Supplies the page mesh through GetOrCreate, with CreatePageMesh passed as the builder.
        /// </summary>
        private PageMeshCache _meshCache;
        private readonly List<PowerupPlaceView> _powerups = new List<PowerupPlaceView>();
        private MeshFilter _meshFilter;
        private MeshRenderer _meshRenderer;

        private Page _pageModel;
        private PowerupViewPool _powerupViewPool;
        private ResourcePool<StructureView, Structure> _structureViewPool;

        /// <summary>
        /// Views taken from the structure pool; Free returns each of them.
        /// </summary>
        private readonly List<StructureView> _structures = new List<StructureView>();

        [SerializeField] protected Transform HousesContainer;
        [SerializeField] protected Transform StructureContainer;
        private TileTextureRepository _tileTextures;
        private WallViewPool _wallPool;
        private readonly List<WallViewBase> _walls = new List<WallViewBase>();
        /// <summary>
        /// Maps each house of the page data to an empty child object under HousesContainer, used as
        /// the parent for wall and structure views that belong to that house.
        /// </summary>
        private readonly Dictionary<House, Transform> _houses = new Dictionary<House, Transform>();
        private MeshFilter MeshFilterRef => _meshFilter ?? (_meshFilter = GetComponent<MeshFilter>());
        private MeshRenderer MeshRendererRef => _meshRenderer ?? (_meshRenderer = GetComponent<MeshRenderer>());
        /// <summary>
        /// Built only while null; UpdateContent skips mesh creation once this is set.
        /// </summary>
        private Mesh _pageMesh;
        private IVertexLightning _vertexLightning;
        /// <summary>
        /// Tied to _pageMesh and the page's WorldRect; walls, structures and house rooms register
        /// their lighting here during decoration regeneration.
        /// </summary>
        private VertexLightningSnapshot _lightSnapshot;

        /// <summary>
        /// Holds the powerup subscriptions; Free clears them so a reused view stops reacting to the
        /// previous page.
        /// </summary>
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        /// <summary>
        /// The position must be set before UpdateContent, because CreatePageMesh subtracts
        /// transform.position from tile world positions to get local vertices. House containers
        /// must exist before the walls and structures are built, since the parenting code indexes
        /// _houses directly.
        /// </summary>
        public virtual void Init(Page state)
        {
            _pageModel = state;
            transform.position = _pageModel.Position.ToVector3();
            gameObject.SetActive(true);
            state.PageData.Houses.ForEach(CreateContainerForHouses);
            UpdateContent(true);
            // ThrottleFrame(1) coalesces a burst of tile changes into one call a frame later; the
            // call passes no flag, so it regenerates no decorations.
            _pageModel.TileChanged.ThrottleFrame(1).ProfiledSubscribe(T => UpdateContent() , "PageView.UpdateContent" );
            // ObserveOnUpdate runs the handlers on the Update loop rather than at the point the
            // collection changes.
            _pageModel.Powerups.ObserveAdd().ObserveOnUpdate().ProfiledSubscribe(item => OnPowerupAdded(item.Value), "PageView.OnPowerupAdded").AddTo(_disposables);
            _pageModel.Powerups.ObserveRemove().ObserveOnUpdate().ProfiledSubscribe(item => OnPowerupRemoved(item.Value), "PageView.OnPowerupRemoved").AddTo(_disposables);
        }


        /// <summary>
        /// Deactivates the object, returns walls, structures and powerups to their pools, drops the
        /// powerup subscriptions and hands back the model that was bound.
        /// </summary>
        public Page Free()
        {
            gameObject.SetActive(false);
            Page model = _pageModel;
            _pageModel = null;

            for (int i = 0; i < _walls.Count; i++)
            {
                _wallPool.FreeObject(_walls[i]);
            }

            _walls.Clear();

            _structures.ForEach(structure => _structureViewPool.Free(structure));
            _structures.Clear();

            _powerups.ForEach(powerup => _powerupViewPool.Free(powerup));
            _powerups.Clear();

            _disposables.Clear();

            return model;
        }

        /// <summary>
        /// Destroys the GameObject only while the application is playing.
        /// </summary>
        public void Dispose()
        {
            if (gameObject != null && Application.isPlaying)
            {
                Destroy(gameObject);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Dispose();
        }

        /// <summary>
        /// Creates an empty object named from house.ToString(); Dictionary.Add throws if the same
        /// house is passed twice.
        /// </summary>
        private void CreateContainerForHouses(House house)
        {
            var houseView = new GameObject(house.ToString());
            houseView.transform.parent = HousesContainer;
            _houses.Add(house, houseView.transform);
        }

        /// <summary>
        /// Called by Zenject to supply the pools, caches and lighting service before Init is used.
        /// </summary>
        [Inject]
        public void Construct(PageMeshCache meshCache, WallViewPool wallPool, ResourcePool<StructureView, Structure> structureViewPool, TileTextureRepository tileTextures, PowerupViewPool powerupViewPool, IVertexLightning vertexLightning)
        {
            _vertexLightning = vertexLightning;
            _meshCache = meshCache;
            _wallPool = wallPool;
            _structureViewPool = structureViewPool;
            _tileTextures = tileTextures;
            _powerupViewPool = powerupViewPool;
        }

        /// <summary>
        /// When regenerating, walls, structures, powerups and room lighting are rebuilt in that
        /// order, and each step writes into _lightSnapshot, which the mesh branch above must
        /// already have created.
        /// </summary>
        public void UpdateContent(bool regenerateDecorations = false)
        {
            if (_pageMesh == null)
            {
                // Any earlier snapshot is disposed before a new one is created for the current
                // mesh.
                _lightSnapshot?.Dispose();
                _pageMesh = _meshCache.GetOrCreate(_pageModel, CreatePageMesh);
                MeshFilterRef.sharedMesh = _pageMesh;
                _lightSnapshot = _vertexLightning.CreateLightSnapshot(_pageMesh, _pageModel.WorldRect);
            }

            if (regenerateDecorations)
            {
                RegenerateWalls();
                RegenerateStructures();
                RegeneratePowerups();
                AddHouseLightning();
            }
        }

        /// <summary>
        /// roomIndex runs across all houses rather than restarting per house. For example, a first
        /// house with two rooms gets indices 0 and 1, and the next house's first room gets 2. Order
        /// follows the enumeration of _houses keys.
        /// </summary>
        private void AddHouseLightning()
        {
            int roomIndex = 0;
            foreach (var house in _houses.Keys)
            {
                house.ForEachRoom(room =>
                {
                    _lightSnapshot.AddRoomAmbient(house.GetRoomRect(room), roomIndex, house.IsHousePoint);
                    roomIndex++;
                });
            }
        }

        /// <summary>
        /// Each tile with data becomes a quad from TileTemplate, textured with its atlas rect and
        /// rotation and grouped by material index. Each group is merged into one mesh, and the
        /// groups are then combined as separate submeshes. Tiles without data produce no geometry.
        /// </summary>
        private Mesh CreatePageMesh()
        {
            var width = _pageModel.SizeX;
            var height = _pageModel.SizeY;

            var lists = new Dictionary<int, List<CombineInstance>>();

            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    Tile tile = _pageModel.GetTileRelative(x, y);

                    Vector3 position = tile.Position.ToWorldPosition().ToVector3();
                    Vector3 tilePos = position - transform.position;
                    if (tile.Data != null)
                    {
                        TileTextureRepository.TileAtlasData textureData = _tileTextures.GetTextureData(tile.Data.Floor);
                        // Adds the floor orientation's heading minus 90 to the atlas rotation, so
                        // a heading of 90 leaves it unchanged and a heading of 180 adds 90.
                        textureData.Rotation += tile.Data.Floor.Orientation.ToHeading() - 90;
                        if (!lists.ContainsKey(textureData.MaterialIndex))
                        {
                            lists.Add(textureData.MaterialIndex, new List<CombineInstance>());
                        }

                        List<CombineInstance> tempList = lists[textureData.MaterialIndex];

                        tempList.Add(new CombineInstance()
                        {
                            mesh = Meshes.TileTemplate.ToMesh(tilePos - LevelGeometryConstants.TileOriginOffset, textureData.Rect, textureData.Rotation),
                            transform = Matrix4x4.identity
                        });
                    }
                }
            }

            // Material slot i matches submesh i, because both are filled in the same key order in
            // the loop below.
            Material[] newMaterialsArray = new Material[lists.Keys.Count];
            List<CombineInstance> tempCombine = new List<CombineInstance>();
            int tempIterator = 0;
            var materialIteratorArray = lists.Keys;
            foreach (var materialIterator in materialIteratorArray)
            {
                Mesh tempMesh = new Mesh();
                tempMesh.CombineMeshes(lists[materialIterator].ToArray(), true, true);
                tempCombine.Add(new CombineInstance() {mesh = tempMesh, transform = Matrix4x4.identity});
                newMaterialsArray[tempIterator] = _tileTextures.Materials[materialIterator];
                tempIterator++;
                // CombineMeshes has already copied the per-tile quads into tempMesh, so their data
                // is cleared here.
                lists[materialIterator].ForEach(tileInstance => tileInstance.mesh.Clear());
                lists[materialIterator].Clear();
            }

            MeshRendererRef.sharedMaterials = newMaterialsArray;

            Mesh combinedMesh = new Mesh();
            // mergeSubMeshes is false, so each material group stays its own submesh and lines up
            // with sharedMaterials.
            combinedMesh.CombineMeshes(tempCombine.ToArray(), false, true);
            combinedMesh.RecalculateNormals();
            tempCombine.ForEach(tempMesh => tempMesh.mesh.Clear());
            tempCombine.Clear();

            return combinedMesh;
        }

        /// <summary>
        /// Any earlier wall views are returned first, so repeated calls do not stack duplicates.
        /// Every tile with data adds outside-tint ambient over its one-unit cell. Tiles with walls
        /// spawn one view per wall, parent it to its house, cast the wall's shadow and add light
        /// from any LightCaster children.
        /// </summary>
        private void RegenerateWalls()
        {
            if (_walls.Count > 0)
            {
                for (int i = 0; i < _walls.Count; i++)
                {
                    _wallPool.FreeObject(_walls[i]);
                }

                _walls.Clear();
            }

            float width = _pageModel.SizeX;
            float height = _pageModel.SizeY;

            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    Tile tile = _pageModel.GetTileRelative(x, y);

                    if (tile.Data == null)
                    {
                        continue;
                    }
                    WorldRect tileRect = WorldRect.GetCellRect(tile.Position.ToWorldPosition(), 1);
                    _lightSnapshot.AddAmbient(tileRect, _vertexLightning.OutsideTint);

                    if (tile.Data.Walls == null)
                    {
                        continue;
                    }
                    for (int i = 0; i < tile.Walls.Count; i++)
                    {
                        Wall wall = tile.Walls[i];
                        WallViewBase wallView = _wallPool.GetObject(wall);
                        _walls.Add(wallView);
                        AddWallViewToHouse(wall, wallView);

                        _lightSnapshot.AddShadow(wall.Rect, wall.Data.ShadowPower);
                        var lightCasters = wallView.GetComponentsInChildren<LightCaster>();
                        Array.ForEach(lightCasters, caster => _lightSnapshot.AddLight(caster.GetWorldShape(), caster.LightColor, caster.LightPower));
                    }
                }
            }
        }

        /// <summary>
        /// A wall belongs to the first house whose outer or inner wall arrays contain its data
        /// (compared with ==); otherwise the view is parented to the page itself.
        /// </summary>
        private void AddWallViewToHouse(Wall wall, WallViewBase wallView)
        {
            var containingHouse = _pageModel.PageData.Houses.Find(h => Array.Exists(h.Walls, w => w == wall.Data) || Array.Exists(h.InnerWalls, w => w == wall.Data));

            wallView.transform.parent = containingHouse != null ? _houses[containingHouse] : this.transform;
        }

        /// <summary>
        /// A structure belongs to the first house whose WorldRect fully contains the structure's
        /// rect; otherwise it goes under StructureContainer.
        /// </summary>
        private void AddStructureToHouse(Structure structure, StructureView structureView)
        {
            var containingHouse = _pageModel.PageData.Houses.Find(h => h.WorldRect.ContainsRect(StructureUtil.GetStructureRect(structure.Data)));

            structureView.transform.parent = containingHouse != null ? _houses[containingHouse] : StructureContainer;
        }

        /// <summary>
        /// Each structure view is created by its skin id, parented to a house, and its ShadowCaster
        /// and LightCaster children are registered in the light snapshot.
        /// </summary>
        private void RegenerateStructures()
        {
            if (_pageModel.Structures == null)
            {
                return;
            }

            for (int i = 0; i < _pageModel.Structures.Count; i++)
            {
                Structure structure = _pageModel.Structures[i];
                StructureView structureView = _structureViewPool.Create(structure.Data.SkinId, structure);
                _structures.Add(structureView);
                AddStructureToHouse(structure, structureView);

                var shadowCasters = structureView.GetComponentsInChildren<ShadowCaster>();
                Array.ForEach(shadowCasters, caster => _lightSnapshot.AddShadow(caster.GetWorldShape(), caster.ShadowPower));
                var lightCasters = structureView.GetComponentsInChildren<LightCaster>();
                Array.ForEach(lightCasters, caster => _lightSnapshot.AddLight(caster.GetWorldShape(), caster.LightColor, caster.LightPower));
            }
        }

        /// <summary>
        /// Goes through OnPowerupAdded, so initial powerups and later additions are handled the
        /// same way.
        /// </summary>
        private void RegeneratePowerups()
        {
            var powerups = _pageModel.Powerups;
            if (powerups == null)
            {
                return;
            }
            for (int i = 0; i < _pageModel.Powerups.Count; i++)
            {
                PowerupPlace state = _pageModel.Powerups[i];
                OnPowerupAdded(state);
            }
        }

        private void OnPowerupAdded(PowerupPlace powerup)
        {
            PowerupPlaceView view = _powerupViewPool.Create(powerup);
            _powerups.Add(view);
        }

        /// <summary>
        /// The view is matched by reference to its State; a removal with no matching view is
        /// ignored.
        /// </summary>
        private void OnPowerupRemoved(PowerupPlace powerup)
        {
            PowerupPlaceView view = _powerups.Find(powerupView => powerupView.State == powerup);
            if (view != null)
            {
                _powerupViewPool.Free(view);
                _powerups.Remove(view);
            }
        }
    }
}
