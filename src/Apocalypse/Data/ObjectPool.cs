/*
 * Pools reusable objects made by Zenject factories. ObjectPool pre-creates initSize objects into a
 * queue. GetObject dequeues one, or creates one if the queue is empty, and passes it the state
 * through Init. FreeObject calls Free, requeues the object while fewer than maxSize wait, and
 * disposes it otherwise. ObjectPoolWithContainer keeps pooled MonoBehaviours under one parent
 * transform. ObjectPoolMult builds every object from its state and disposes it on release.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Apocalypse.Data
{
  [System.Serializable]
  public class ObjectPool<TState, TObject, TFactory>
    where TObject : class, IReusable<TState>
    where TFactory : class, IFactory<TObject>
  {
    private readonly TFactory _factory;
    private readonly int _initSize;
    private readonly int _maxSize;
    /// <summary>
    /// Protected so the derived pool can reparent objects the base constructor created.
    /// </summary>
    protected readonly Queue<TObject> _pool;

    public ObjectPool(int initSize, int maxSize, TFactory factory)
    {
      _initSize = initSize;
      _maxSize = maxSize;
      _factory = factory;

      _pool = new Queue<TObject>(initSize);
      for (var i = 0; i < initSize; i++)
      {
        _pool.Enqueue(_factory.Create());
      }
    }

    public virtual TObject GetObject(TState state)
    {
      TObject obj;
      obj = _pool.Count > 0 ? _pool.Dequeue() : _factory.Create();

      obj.Init(state);
      return obj;
    }

    /// <summary>
    /// Returns what Free reports; maxSize bounds only idle objects, not how many are handed out.
    /// </summary>
    public virtual TState FreeObject(TObject obj)
    {
      var state = obj.Free();
      if (_pool.Count < _maxSize)
      {
        _pool.Enqueue(obj);
      }
      else
      {
        obj.Dispose();
      }
      return state;
    }

    public override string ToString()
    {
      return string.Format("pool(type: {0}, init: {1}, max: {2}, curr: {3})", typeof (TObject), _initSize, _maxSize, _pool.Count);
    }
  }

  public class ObjectPoolWithContainer<TState, TObject, TFactory> : ObjectPool<TState, TObject, TFactory>
    where TObject : MonoBehaviour, IReusable<TState>
    where TFactory : class, IFactory<TObject>
  {
    private readonly Transform _parentContainer;

    public ObjectPoolWithContainer(int initSize, int maxSize, TFactory factory,
      GameObject parentContainer) : base(initSize, maxSize, factory)
    {
      _parentContainer = parentContainer.transform;
      // Runs after the base constructor filled the queue, parking each object inactive under the
      // container; ToArray iterates a copy.
      foreach (var i in _pool.ToArray())
      {
        i.transform.SetParent(_parentContainer, false);
        i.gameObject.SetActive(false);
      }
    }

    public override TObject GetObject(TState state)
    {
      var result = base.GetObject(state);
      // Objects created on demand are reparented too; the active flag is not changed here.
      result.transform.SetParent(_parentContainer, false);
      return result;
    }
  }

  public class ObjectPoolMult<TState, TObject, TFactory>
    where TObject : class, IReusable<TState>
    where TFactory : class, IFactory<TState, TObject>
  {
    private readonly TFactory _factory;
    private readonly int _maxSize;
    private readonly Dictionary<System.Type, Queue<TObject>> _pools;

    public ObjectPoolMult(int maxSize, TFactory factory)
    {
      _maxSize = maxSize;
      _factory = factory;
      _pools = new Dictionary<System.Type, Queue<TObject>>();
    }

    public virtual TObject GetObject(TState state)
    {
      TObject obj;
      obj = _factory.Create(state);

      obj.Init(state);
      return obj;
    }

    public virtual TState FreeObject(TObject obj)
    {
      var state = obj.Free();
      obj.Dispose();
      return state;
    }

    public override string ToString()
    {
      // curr reports the number of per-type queues in _pools.
      return string.Format("pool(type: {0}, max: {1}, curr: {2})", typeof (TObject), _maxSize, _pools.Count);
    }
  }
}
