/*
 * Draws a red line from each unit to its target, driven by AttackingTargetUpdatedSignal events.
 * Each actor gets one lazily created LineRenderer, reused for all its later targets. On every
 * event the renderer's old subscriptions are cleared, and for a non-null target new ones on both
 * units' alive state and position redraw the line and decide whether it shows. Dispose only
 * detaches from the signal.
 */
using System;
using System.Collections.Generic;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Services;
using Apocalypse.Signals;
using UniRx;
using UnityEngine;
using Color = UnityEngine.Color;
using Unit = Apocalypse.Model.Entity.Unit;

namespace Apocalypse.Commands.UnitAction
{
    public class PrototypeAutoAttackVisualizer : IDisposable
    {
        private readonly AttackingTargetUpdatedSignal _targetUpdatedSignal;
        private readonly PlayerUnitManager            _playerUnitManager;

        private readonly Dictionary<Unit, RendererData> _tempRenderers
            = new Dictionary<Unit, RendererData>();

        public PrototypeAutoAttackVisualizer(AttackingTargetUpdatedSignal targetUpdatedSignal, PlayerUnitManager playerUnitManager)
        {
            _targetUpdatedSignal = targetUpdatedSignal;
            _playerUnitManager = playerUnitManager;
            _targetUpdatedSignal.Event += OnTargetUpdatedSignal;
        }

        public void Dispose()
        {
            _targetUpdatedSignal.Event -= OnTargetUpdatedSignal;
        }

        /// <summary>
        /// A null target hides the line and leaves it with no subscriptions. A non-null target
        /// enables it, and the subscription callbacks then apply the full visibility rules.
        /// </summary>
        private void OnTargetUpdatedSignal(AttackingTargetUpdatedSignal.Data data)
        {
            var renderer = GetRenderer(data.Actor);
            var rendererObj = renderer.Renderer; 
            rendererObj.enabled = data.Target != null;
            UnsubscribeRenderer(renderer);
            if (rendererObj.enabled)
            {
                SubscribeRenderer(renderer, data);
            }
        }

        private void UnsubscribeRenderer(RendererData renderer)
        {
            // CompositeDisposable.Clear disposes the held subscriptions, so the previous target's
            // callbacks stop before new ones are added.
            renderer.Subscriptions.Clear();
        }

        private void SubscribeRenderer(RendererData renderer, AttackingTargetUpdatedSignal.Data data)
        {
            
            // Any change in either unit's alive state or position reruns UpdateRenderer with this
            // event's data, so the line follows both units.
            data.Actor.IsFunctional.Subscribe(x => { UpdateRenderer(renderer.Renderer, data); })
                .AddTo(renderer.Subscriptions);
            data.Target.IsFunctional.Subscribe(x => { UpdateRenderer(renderer.Renderer, data); })
                .AddTo(renderer.Subscriptions);
            
            data.Actor.Position.Subscribe(x => { UpdateRenderer(renderer.Renderer, data); })
                .AddTo(renderer.Subscriptions);
            data.Target.Position.Subscribe(x => { UpdateRenderer(renderer.Renderer, data); })
                .AddTo(renderer.Subscriptions);
        }

        /// <summary>
        /// Positions are set even when the line is hidden. The endpoints sit 0.5 units above the
        /// actor and 0.7 above the target along the up axis.
        /// </summary>
        private void UpdateRenderer(LineRenderer renderer, AttackingTargetUpdatedSignal.Data data)
        {
            bool show = data.Actor.IsFunctional.Value // is key entity alive?
                        && data.Target.IsFunctional.Value // is target alive?
                        && data.Target.IsVisibleForLocalPlayer.Value // Is target visible for local player?
                        && _playerUnitManager.IsPlayerEntity(data.Actor); // is actor entity one od my entities?
            renderer.enabled = show;
            renderer.SetPositions(new [] {
                data.Actor.Position.Value.ToVector3() + Vector3.up * 0.5f,
                data.Target.Position.Value.ToVector3() + Vector3.up * 0.7f,
            });
        }

        private RendererData GetRenderer(Unit actor)
        {
            if (!_tempRenderers.ContainsKey(actor))
            {
                var rendererObj = new GameObject("TempRenderer");
                var renderer    = rendererObj.AddComponent<LineRenderer>();

                renderer.sharedMaterial = Resources.Load<Material>("TempMaterial");
                // Local space is used here; the new GameObject sits at the origin with no parent,
                // so local positions coincide with world ones.
                renderer.useWorldSpace = false;
                renderer.widthMultiplier = 0.2f; 
                renderer.startWidth = 0.022f;
                renderer.endWidth = 0.0099f;

                // The line is opaque red at the actor end and fades to about a quarter alpha at
                // the target end.
                renderer.colorGradient = new Gradient
                {
                    alphaKeys = new[]
                    {
                        new GradientAlphaKey(1, 0.0f),
                        new GradientAlphaKey(0.302f, 0.5f),
                        new GradientAlphaKey(0.235f, 1.0f)
                    },
                    colorKeys = new[]
                    {
                        new GradientColorKey(Color.red, 0.0f),
                        new GradientColorKey(Color.red, 1.0f),
                    }
                };
                

                _tempRenderers[actor] = new RendererData
                {
                    Renderer      = renderer,
                    Subscriptions = new CompositeDisposable()
                };
            }
            
            return _tempRenderers[actor];
        }

        internal class RendererData
        {
            public LineRenderer         Renderer;
            public CompositeDisposable Subscriptions;
        }
    }
}
