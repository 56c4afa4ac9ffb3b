using System;
using System.Collections;
using System.Collections.Generic;
using Apocalypse.Services.Common;

namespace Apocalypse.Data
{
  /// <summary>
  /// Items with weights; GetRandom picks one with a chance proportional to its weight and leaves it
  /// in the list.
  /// </summary>
  public class RandomList<T> : IEnumerable<T>
  {
    private readonly List<T> _items = new List<T>();
    private readonly List<float> _weights = new List<float>();
    private readonly IRandom _random;

    public RandomList(IRandom random)
    {
      _random = random;
    }

    public int Count { get { return _items.Count; } }

    public void Add(T item, float weight)
    {
      _items.Add(item);
      _weights.Add(weight);
    }

    /// <summary>
    /// Removes the first equal item with its weight.
    /// </summary>
    public void Remove(T item)
    {
      var index = _items.IndexOf(item);
      if (index >= 0)
      {
        _items.RemoveAt(index);
        _weights.RemoveAt(index);
      }
    }

    /// <summary>
    /// Rolls one number in 0..total weight and walks the items in insertion order, e.g. weights 1
    /// and 3 give the second item three times in four. A roll that rounding leaves past the total
    /// picks the last item.
    /// </summary>
    public T GetRandom()
    {
      if (_items.Count == 0)
      {
        throw new InvalidOperationException("List is empty");
      }

      var total = 0f;
      for (var i = 0; i < _weights.Count; i++)
      {
        total += _weights[i];
      }

      var roll = _random.Range(0f, total);
      for (var i = 0; i < _items.Count; i++)
      {
        if (roll < _weights[i])
        {
          return _items[i];
        }
        roll -= _weights[i];
      }
      return _items[_items.Count - 1];
    }

    public IEnumerator<T> GetEnumerator()
    {
      return _items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }
  }
}
