/*
 * Keeps a fixed-size grid that is addressed by logical coordinates, which wrap onto storage, so
 * the window can move with Shift without copying any cells. The indexer maps each logical (x, y)
 * through the current offset to a storage cell. A write first clears the old occupant, reporting
 * it on ItemRemoved and disposing it if it is disposable, and then reports the new value on
 * ItemAdded.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System;
using UniRx;

namespace Apocalypse.Data {
[SuppressMessage ("ReSharper", "UnusedMember.Global")]
[Serializable]
public  class CircularArray2D<T>: IEnumerable<T> {
    public CircularArray2D (IntVector2 size): this (size.X, size.Y) {
    }

    private readonly T [,] _data;
    /// <summary>
    /// The logical coordinate that maps to storage index 0 on each axis; only Shift changes it.
    /// </summary>
    private IntVector2 _offset;
    public CircularArray2D (int x, int y) {
        _data = new T[x, y];
        _offset = IntVector2.Zero;
    }
    public int SizeX {
        get { return _data.GetLength (0); }
    }
    public int SizeY {
        get { return _data.GetLength (1); }
    }

    /// <summary>
    /// With offset 3 and SizeX 4, this gives IntRange(3, 7).
    /// </summary>
    public IntRange RangeX {
        get { return new IntRange (_offset.X, _offset.X + SizeX); }
    }

    public IntRange RangeY {
        get { return new IntRange (_offset.Y, _offset.Y + SizeY); }
    }

    public T this [int x, int y] {
        get {
            IntVector2 actualPos = GetStoragePosition (x, y);
            return _data [actualPos.X, actualPos.Y];
        }
        set {
            IntVector2 actualPos = GetStoragePosition (x, y);
            RemoveItem (actualPos.X, actualPos.Y);
            _data [actualPos.X, actualPos.Y] = value;
            // Fires for every assignment, including null or default values, after the old cell has
            // been cleared.
            ItemAdded.OnNext (value);
        }
    }
    /// <summary>
    /// Yields cells in raw storage order, not in logical order from the offset, so after a Shift
    /// the sequence starts mid-window.
    /// </summary>
    public IEnumerator<T> GetEnumerator () {
        T [,] array = _data;
        int length0 = array.GetLength (0);
        int length1 = array.GetLength (1);
        for (int i = 0; i < length0; i++) {
            for (int j = 0; j < length1; j++) {
                T el = array [i, j];
                yield return el;
            }
        }
    }
    IEnumerator IEnumerable.GetEnumerator () {
        return GetEnumerator ();
    }
    /// <summary>
    /// Only IDisposable occupants are announced, and they are announced before Dispose. The cell is
    /// reset to default in either case.
    /// </summary>
    private void RemoveItem (int x, int y) {
        T current = _data [x, y];
        if (current != null) {
            IDisposable disposable = current as IDisposable;
            if (disposable != null) {
                ItemRemoved.OnNext (current);
                disposable.Dispose ();
            }
        }
        _data [x, y] = default (T);
    }
    public Subject<T> ItemAdded = new Subject<T> ();
    public Subject<T> ItemRemoved = new Subject<T> ();

    /// <summary>
    /// Only the offset changes; cells that wrap to the new edge keep their old contents until they
    /// are overwritten.
    /// </summary>
    public void Shift (IntVector2 vector) {
        _offset += vector;
    }

    private IntVector2 GetStoragePosition (int x, int y) {
        IntVector2 actual = new IntVector2(x, y) - _offset;
        return new IntVector2(
            TranslateAxisPosition(actual.X, SizeX),
            TranslateAxisPosition(actual.Y, SizeY)
        );
    }

    private static int TranslateAxisPosition (int actual, int size) {
        // In C#, % keeps the sign of the dividend, so negatives are folded back. With size 4,
        // offset 1 and logical x 0, actual is -1; -1 % 4 is -1, and adding 4 gives storage index
        // 3.
        int translated = actual % size;
        return translated < 0 ? translated + size : translated;
    }
}
}
