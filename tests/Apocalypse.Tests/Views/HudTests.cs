/*
 * Builds a UIProgressBar the way its factory binding does, from a prefab that carries a Slider. It
 * then checks that tracking a value above the maximum leaves the bar full.
 */
using Apocalypse.View.UI;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zenject;

namespace Apocalypse.Tests.Views
{
    /// <summary>
    /// The battle HUD's progress bar, made by its factory as UiPrefabs binds it.
    /// </summary>
    public class HudTests
    {
        private static UIProgressBar CreateBar()
        {
            var container = new DiContainer();
            container.Bind<Canvas>().FromInstance(new GameObject("Canvas").AddComponent<Canvas>());
            container.Bind<Camera>().FromInstance(new GameObject("Camera").AddComponent<Camera>());
            var prefab = new GameObject("UiProgressBar");
            prefab.AddComponent<Slider>();
            prefab.AddComponent<UIProgressBar>();
            // FromPrefab creates a new instance of the prefab, with both its Slider and its
            // UIProgressBar, on each Create.
            container.BindFactory<UIProgressBar, UIProgressBar.Factory>().FromPrefab(prefab);
            return container.Resolve<UIProgressBar.Factory>().Create();
        }

        [Fact]
        public void HitPointsAboveTheMaximumFillTheBarNoFurther()
        {
            var bar = CreateBar();

            // 150 against a maximum of 120 would be a ratio of 1.25, but the bar stops at 1.
            bar.TrackProperty(new ReactiveProperty<float>(150f), 120f);

            // The fill is read from the Slider on the same object and compared to three decimal
            // places.
            Assert.Equal(1f, bar.GetComponent<Slider>().value, 3);
        }
    }
}
