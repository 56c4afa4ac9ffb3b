/*
 * Pushes colour, fog-of-view and ambient-occlusion values into global shader properties, so any
 * shader reading these names gets the same values. Changing a public field has no effect until
 * Apply runs again. EnableFov and EnableDebug store their flag and then reapply every value. The
 * two flags are private, so they are not exposed as shared fields and start as true and false.
 */
using System;
using Apocalypse.Setup.Shared;
using UnityEngine;

namespace Apocalypse.Setup.Settings
{
    [Serializable]
    public class ShaderSettings : SharedKeyValueSettings, ISerializationCallbackReceiver
    {
        public enum FovBlendMode { Normal = 0, Overlay = 1, Half = 2, Darken = 3 }
        
        public Color MainColor = Color.white;
        public Color HighlighColor = Color.grey;
        public Color ShadowColor = Color.black;
        public float FovPower = 0.25f;
        public Color FovTint = Color.white;
        /// <summary>
        /// Range only limits the Inspector slider; values assigned from code or synchronized data
        /// are not clamped.
        /// </summary>
        [Range(0f,2f)] public float FovSmoothness = 1f;
        [Range(0f, 1f)] public float AoPower = 1f;
        public FovBlendMode FovBlending;
        public Color[] RoomTints;
        public Color OutsideTint = Color.white;
        private bool _fovEnabled = true;
        private bool _debugMode = false;
        private bool _initialized = false;
        
        public void Apply()
        {
            Shader.SetGlobalColor("_MColor", MainColor);
            Shader.SetGlobalColor("_HColor", HighlighColor);
            Shader.SetGlobalColor("_SColor", ShadowColor);
            Shader.SetGlobalFloat("_FOVPower", FovPower);
            Shader.SetGlobalColor("_FOVTint", FovTint);
            Shader.SetGlobalFloat("_FOVSmooth", FovSmoothness);
            Shader.SetGlobalFloat("_AOPower", AoPower);
            // The shader gets the enum's number, 0 to 3, so renumbering or reordering FovBlendMode
            // changes the value it receives.
            Shader.SetGlobalInt("_FovBlendMode", (int)FovBlending);
            // Bools go to the shader as ints, 1 for on and 0 for off.
            Shader.SetGlobalInt("_FovEnabled", _fovEnabled ? 1 : 0);
            Shader.SetGlobalInt("_Debug", _debugMode ? 1 : 0);
            _initialized = true;
        }

        public void EnableFov(bool isEnabled)
        {
            _fovEnabled = isEnabled;
            
            Apply();
        }

        public void EnableDebug(bool isEnabled)
        {
            _debugMode = isEnabled;
            Apply();
        }
        
        public void OnBeforeSerialize()
        {
            
        }

        

        public void OnAfterDeserialize()
        {
            
        }
    }
}
