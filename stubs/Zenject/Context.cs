// Stand-in for Zenject (4.x-era API): MonoInstaller and the project and scene contexts that run installers and drive the lifecycle.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenject
{
    public class MonoInstaller : MonoBehaviour
    {
        [Inject]
        protected DiContainer Container { get; set; }

        public virtual void InstallBindings()
        {
        }
    }

    /// <summary>
    /// Runs its Installers into a new container, then drives the container's lifecycle from its own
    /// MonoBehaviour messages: IInitializable on Start, the tickables on Update, FixedUpdate and
    /// LateUpdate, IDisposable on OnDestroy.
    /// </summary>
    public abstract class Context : MonoBehaviour
    {
        public List<MonoInstaller> Installers = new List<MonoInstaller>();

        private bool _ran;
        private bool _started;
        private bool _initialized;

        public DiContainer Container { get; private set; }

        public void Run()
        {
            if (_ran)
            {
                return;
            }
            _ran = true;
            List<MonoBehaviour> injectables = GetInjectables().Where(IsInjectable).ToList();
            Container = CreateContainer();
            foreach (MonoInstaller installer in Installers)
            {
                Container.Inject(installer);
                installer.InstallBindings();
            }
            Container.ResolveRoots();
            foreach (MonoBehaviour behaviour in injectables)
            {
                if (behaviour != null)
                {
                    Container.Inject(behaviour);
                }
            }
            if (_started)
            {
                InitializeOnce();
            }
        }

        protected abstract DiContainer CreateContainer();

        protected abstract IEnumerable<MonoBehaviour> GetInjectables();

        private bool IsInjectable(MonoBehaviour behaviour)
        {
            // The installers' own GameObjects hold their prefabs and settings, not scene objects.
            return !(behaviour is Context) && !(behaviour is MonoInstaller)
                && !Installers.Any(i => i != null && behaviour.transform.IsChildOf(i.transform));
        }

        private void InitializeOnce()
        {
            if (!_initialized)
            {
                _initialized = true;
                Container.Initialize();
            }
        }

        protected void Start()
        {
            _started = true;
            if (_ran)
            {
                InitializeOnce();
            }
        }

        protected void Update()
        {
            if (_initialized)
            {
                Container.Tick();
            }
        }

        protected void FixedUpdate()
        {
            if (_initialized)
            {
                Container.FixedTick();
            }
        }

        protected void LateUpdate()
        {
            if (_initialized)
            {
                Container.LateTick();
            }
        }

        protected virtual void OnDestroy()
        {
            Container?.DisposeAll();
        }
    }

    /// <summary>
    /// The one context shared by all scenes; its GameObject survives scene loads and its container
    /// is the parent of every scene container.
    /// </summary>
    public class ProjectContext : Context
    {
        public static ProjectContext Instance { get; private set; }

        /// <summary>
        /// Creates the project context on a new DontDestroyOnLoad GameObject, moves the given
        /// installers' GameObjects under it, and runs them.
        /// </summary>
        public static ProjectContext Create(params MonoInstaller[] installers)
        {
            if (Instance != null)
            {
                throw new ZenjectException("The project context already exists");
            }
            GameObject gameObject = new GameObject("ProjectContext");
            DontDestroyOnLoad(gameObject);
            ProjectContext context = gameObject.AddComponent<ProjectContext>();
            foreach (MonoInstaller installer in installers)
            {
                installer.transform.SetParent(gameObject.transform, false);
                context.Installers.Add(installer);
            }
            context.Run();
            return context;
        }

        protected override DiContainer CreateContainer()
        {
            Instance = this;
            DiContainer container = new DiContainer();
            container.DefaultParent = transform;
            return container;
        }

        protected override IEnumerable<MonoBehaviour> GetInjectables()
        {
            return GetComponentsInChildren<MonoBehaviour>(true);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }

    /// <summary>
    /// One per scene: its container's parent is the project container; Run installs, then injects
    /// the MonoBehaviours that were in the scene beforehand.
    /// </summary>
    public class SceneContext : Context
    {
        protected override DiContainer CreateContainer()
        {
            return new DiContainer(ProjectContext.Instance != null ? ProjectContext.Instance.Container : null);
        }

        protected override IEnumerable<MonoBehaviour> GetInjectables()
        {
            return gameObject.scene.GetRootGameObjects().SelectMany(root => root.GetComponentsInChildren<MonoBehaviour>(true));
        }
    }
}
