/*
 * Debug tool that shows or hides groups of Unity layers on the main camera by toggling bits in the
 * camera's culling mask. Each of seven boolean reactive properties is bound to one layer index,
 * and a change in its value sets or clears that layer's bit. RenderingToggles exposes the same
 * properties under display labels so a debug UI can flip them. Turning effects off also forces
 * heavy effects off. Dispose ends all subscriptions and drops the camera reference, and
 * ShowUIButton draws an IMGUI button that brings back the UI layer while it is hidden.
 */
using System;
using System.Collections.Generic;
using Apocalypse.Utils;
using UniRx;
using UnityEngine;

namespace View.Debug
{
    public class RenderingLayersProcessor : IDisposable
    {
        /// <summary>
        /// Set to null by Dispose; the subscriptions are disposed at the same moment, so no toggle
        /// reaches the camera afterwards.
        /// </summary>
        private Camera _mainCamera;

        /// <summary>
        /// All toggles default to on except heavy effects; each starting value reaches the camera
        /// as soon as its subscription is made.
        /// </summary>
        private readonly ReactiveProperty<bool> _effects = new BoolReactiveProperty(true);
        private readonly ReactiveProperty<bool> _effectsHeavy = new BoolReactiveProperty(false);
        private readonly ReactiveProperty<bool> _decals = new BoolReactiveProperty(true);
        private readonly ReactiveProperty<bool> _transparentGeometry = new BoolReactiveProperty(true);
        private readonly ReactiveProperty<bool> _solidGeometry = new BoolReactiveProperty(true);
        private readonly ReactiveProperty<bool> _entities = new BoolReactiveProperty(true);
        private readonly ReactiveProperty<bool> _ui = new BoolReactiveProperty(true);

        /// <summary>
        /// Owns every subscription created in the constructor.
        /// </summary>
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        
        /// <summary>
        /// Maps a label to a toggle. The values are the same property instances that are bound to
        /// the layers, so setting one through this map updates the camera.
        /// </summary>
        public readonly Dictionary<string, IReactiveProperty<bool>> RenderingToggles;
        
        /// <summary>
        /// Unity layer indices; each one is a bit position in Camera.cullingMask.
        /// </summary>
        private const int EffectLayer = 12;
        private const int DecalLayer = 13;
        private const int TransparentLayer = 1;
        private const int SolidLayer = 11;
        private const int EntityLayer = 14;
        private const int UILayer = 5;
        private const int EffectHeavyLayer = 16;

        public RenderingLayersProcessor(Camera mainCamera)
        {
            _mainCamera = mainCamera;
            RenderingToggles = new Dictionary<string, IReactiveProperty<bool>>
            {
                { "Effects", _effects },
                { "FX Heavy", _effectsHeavy },
                { "Decals", _decals },
                { "Transp", _transparentGeometry },
                { "Solid", _solidGeometry },
                { "Entities", _entities },
                { "UI ALL!", _ui },
            };
            
            // A UniRx ReactiveProperty pushes its current value when subscribed, so after
            // construction the mask shows layers 12, 13, 1, 11, 14 and 5 and hides layer 16.
            SubscribeLayerToProperty(EffectLayer, _effects);
            SubscribeLayerToProperty(DecalLayer, _decals);
            SubscribeLayerToProperty(TransparentLayer, _transparentGeometry);
            SubscribeLayerToProperty(SolidLayer, _solidGeometry);
            SubscribeLayerToProperty(EntityLayer, _entities);
            SubscribeLayerToProperty(UILayer, _ui);
            SubscribeLayerToProperty(EffectHeavyLayer, _effectsHeavy);
            // The Where filter passes only false values, so the initial true is ignored; turning
            // effects off sets heavy effects to false, which clears layer 16 through its own
            // subscription, but turning effects back on does not restore heavy effects.
            _effects.Where(v => !v).ProfiledSubscribe(v=>_effectsHeavy.Value = false, "RenderingLayersProcessor.ToggleLayer").AddTo(_disposables);
        }

        private void SubscribeLayerToProperty(int layerIdx, IReactiveProperty<bool> property)
        {
            // layerIdx is captured by the closure, so every property always drives the same layer.
            property.ProfiledSubscribe(v => SetRenderingLayer(layerIdx, v), "RenderingLayersProcessor.ToggleLayer").AddTo(_disposables);
        }

        private void SetRenderingLayer(int layerIdx, bool render)
        {
            // Starts from the current mask so the bits of all other layers are kept.
            var cameraRedenderingMask = _mainCamera.cullingMask;
            // Example for layer 12: the bit is 1 << 12 = 4096; showing ORs it in and hiding ANDs
            // the mask with its complement. In C#, shift binds tighter than | and &, so 1 <<
            // layerIdx needs no parentheses.
            cameraRedenderingMask = render ? 
                cameraRedenderingMask | 1 << layerIdx: 
                cameraRedenderingMask & ~(1 << layerIdx);
            _mainCamera.cullingMask = cameraRedenderingMask;
        }

        public void Dispose()
        {
            _mainCamera = null;
            // Clear disposes every subscription, so later value changes no longer touch the
            // camera.
            _disposables.Clear();
        }
        
        /// <summary>
        /// GUI.Button is an IMGUI call and works only while OnGUI is running.
        /// </summary>
        public void ShowUIButton()
        {
            // Draws nothing while the UI layer is visible.
            if (_ui.Value)
            {
                return;
            }

            
            // GUI.Button returns true on the frame it is clicked; setting _ui to true then turns
            // layer 5 back on through its subscription.
            if (GUI.Button( new Rect(20, 20, 150, 70), "Show UI"))
            {
                _ui.Value = true;
            }
        }
    }
}
