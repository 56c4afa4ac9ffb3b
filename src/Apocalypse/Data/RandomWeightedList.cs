/*
 * Items carry weights kept normalised to sum 1 and sorted ascending, and are drawn by roulette
 * selection. GetRandom draws a number in 0..1 and subtracts weights in order until one covers it.
 * If the decrease factor is not 1, the chosen weight is multiplied by it and all weights are
 * renormalised, which shifts later draws toward other items. EnumerateRandom picks a start the
 * same way, then yields every item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Apocalypse.Services.Common;

namespace Apocalypse.Data
{
  public class RandomWeightedList<T> : IEnumerable<T>
  {
    public class WeightedItem
    {
      public T Item;
      public float Weight;
    }

    private readonly List<WeightedItem> _items;
    private readonly IRandom _random;
    private readonly float _weightDecreaseFactor;

    public RandomWeightedList(IRandom random, float weightDecreaseFactor) : this(weightDecreaseFactor)
    {
      _random = random;
    }

    public RandomWeightedList(float weightDecreaseFactor)
    {
      _items = new List<WeightedItem>();
      _weightDecreaseFactor = weightDecreaseFactor;
    }

    public int Count { get { return _items.Count; } }

    public bool Exists(Predicate<T> match)
    {
      return _items.Exists(item => match(item.Item));
    }

    public IEnumerator<T> GetEnumerator()
    {
      return _items.ConvertAll(weightedItem => weightedItem.Item).GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    /// <summary>
    /// Pass normalize false to add several items, then call NormalizeWeights once.
    /// </summary>
    public void Add(T entry, float weight, bool normalize = true)
    {
      var weightedItem = new WeightedItem {Item = entry, Weight = weight};
      _items.Add(weightedItem);
      if (normalize)
      {
        NormalizeWeights();
      }
    }

    /// <summary>
    /// Weights 1, 1 and 2 become 0.25, 0.25 and 0.5, then are sorted ascending.
    /// </summary>
    public void NormalizeWeights()
    {
      var sum = 0.0f;
      for (var i = 0; i < _items.Count; i++)
      {
        sum += _items[i].Weight;
      }

      for (var i = 0; i < _items.Count; i++)
      {
        _items[i].Weight = _items[i].Weight / sum;
      }

      _items.Sort((item1, item2) => item1.Weight.CompareTo(item2.Weight));
    }

    /// <summary>
    /// Removes only the first match and does not renormalise, so remaining weights may sum below 1
    /// until NormalizeWeights runs.
    /// </summary>
    public void Remove(T entry)
    {
      for (var i = 0; i < _items.Count; i++)
      {
        if (_items[i].Item.Equals(entry))
        {
          _items.RemoveAt(i);
          return;
        }
      }
    }

    public void Clear()
    {
      _items.Clear();
    }

    public T GetRandom(System.Random random = null)
    {
      if (Count == 0)
      {
        throw new InvalidOperationException("List is empty");
      }

      // Without a random, the constructor's IRandom draws. Weights 0.2, 0.3, 0.5 and draw 0.45:
      // 0.45 exceeds 0.2, leaving 0.25, within 0.3, so the second item wins; the last item is the
      // fallback.
      var randomWeight = random != null ? random.NextDouble() : _random.Range(0f, 1f);
      var candiateItem = _items[_items.Count - 1];
      for (var i = 0; i < _items.Count; i++)
      {
        var weightedItem = _items[i];
        if (randomWeight <= weightedItem.Weight)
        {
          candiateItem = weightedItem;
          break;
        }
        randomWeight -= weightedItem.Weight;
      }

      if (_weightDecreaseFactor != 1)
      {
        candiateItem.Weight *= _weightDecreaseFactor;
        NormalizeWeights();
      }

      return candiateItem.Item;
    }

    public IEnumerable<T> EnumerateRandom(System.Random random)
    {
      if (_items.Count == 0)
      {
        yield  break;
      }

      var randomWeight = random != null ? random.NextDouble() : _random.Range(0f, 1f);
      var idxOffset = 0;
      for (var i = 0; i < _items.Count + idxOffset; i++)
      {
        var weightedItem = _items[i];
        if (randomWeight <= weightedItem.Weight)
        {
          idxOffset = i;
          break;
        }
        randomWeight -= weightedItem.Weight;
      }

      // Each item once, wrapping from the chosen index: with three items and start 1, order is 1,
      // 2, 0.
      for (var i = 0; i < _items.Count; i++)
      {
        var item = _items[(i + idxOffset) % (_items.Count)];
        yield return item.Item;
      }
    }
  }
}
