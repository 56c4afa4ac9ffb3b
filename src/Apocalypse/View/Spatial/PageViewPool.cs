/*
 * Pools PageView instances built by the injected factory; InitSize keeps its default of 0, and
 * MaxSize is 54.
 */
using Apocalypse.Data;
using Apocalypse.Model.Spatial;
using Apocalypse.Services;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Spatial
{
    public class PageViewPool : ObjectPool<Page, PageView, Factory<PageView>>
    {
        public static readonly int InitSize;
        public static readonly int MaxSize = 48 + 6;

        [Inject]
        public PageViewPool(Factory<PageView> factory) : base(InitSize, MaxSize, factory)
        {
        }
    }
}
