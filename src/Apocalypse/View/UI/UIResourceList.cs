/*
 * Shows four resource amounts of an entity in four Text labels and keeps them current. Setup
 * subscribes to each of the entity's reactive resource properties, and any change re-reads all
 * current values and rewrites every label. Subscriptions are dropped before any resubscription, on
 * disable and on destroy.
 */
using System;
using System.Linq;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Utils;
using Apocalypse.View.Profiler;
using UniRx;
using UnityEngine.UI;

namespace Apocalypse.View.UI
{
    public class UIResourceList : ProfiledMonoBehaviour
    {
        public Text Drugs;
        public Text Food;
        public Text Materials;
        public Text Water;

        private readonly UniRx.CompositeDisposable _disposables = new UniRx.CompositeDisposable();

        public void Setup(IHaveResources entity)
        {
            SubsribeTo(entity.Resources);
        }

        private void SubsribeTo(System.Collections.Generic.ICollection<UniRx.ReactiveProperty<ResourceAmount>> resources)
        {
            // Clear disposes the previous subscriptions but keeps the container usable, so a
            // second Setup stops the old entity from writing to these labels.
            Unsubscribe();
            foreach (var x in resources)
            {
                // Each handler snapshots every property, so a change to one resource refreshes all
                // four labels; UniRx ReactiveProperty also emits its current value on subscribe,
                // which fills the labels right away.
                x.ProfiledSubscribe(_ => UpdateResourceList(resources.Select(y => y.Value).ToArray()),
                        "UIResourceList.UpdateResourceList")
                    .AddTo(_disposables);
            }
        }

        public void UpdateResourceList(ResourceAmount[] resources)
        {
            Food.text = GetResourceAmount(resources, ResourceType.Food).ToString();
            Water.text = GetResourceAmount(resources, ResourceType.Water).ToString();
            Materials.text = GetResourceAmount(resources, ResourceType.BuildingMaterials).ToString();
            Drugs.text = GetResourceAmount(resources, ResourceType.Drugs).ToString();
        }

        private static int GetResourceAmount(System.Collections.Generic.IEnumerable<ResourceAmount> resources,
            ResourceType resourceType)
        {
            // Single throws when the type is missing or appears twice, so the array must hold each
            // of the four types exactly once.
            return resources.Single(x => x.Resource == resourceType).Amount;
        }

        private void Unsubscribe()
        {
            _disposables.Clear();
        }

        protected override void OnDestroy()
        {
            Unsubscribe();
            base.OnDestroy();
        }

        public void OnDisable()
        {
            Unsubscribe();
        }
    }
}
