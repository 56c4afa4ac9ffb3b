/*
 * Shows one entry of attacker and victim text, colors each name by its FragColor, and fades every
 * child Text and Image out over _timeToDisappear seconds before deactivating the object. Output
 * loads a FragTextInfo and takes its stored alpha. GetFragTextInfo writes the current alpha back
 * into that same object, so a later Output with it resumes the fade instead of restarting it.
 */
using System;
using Apocalypse.View.Profiler;
using UnityEngine;
using UnityEngine.UI;

namespace Apocalypse.View.UI
{
    public class UIFragElement : ProfiledMonoBehaviour
    {
        [SerializeField]
        private Text _attackerText;

        [SerializeField]
        private Text _victimText;
        
        [SerializeField]
        private Color _friendColor;
        
        [SerializeField]
        private Color _enemyColor;
        
        [SerializeField]
        private Color _selfColor;
        
        [SerializeField]
        private float _timeToDisappear = 15;
        
        /// <summary>
        /// Held by reference; GetFragTextInfo changes its Alpha in place.
        /// </summary>
        private FragTextInfo _fragTextInfo;

        private Text[] _allText;
        private Image[] _allImages;
        
        private float _currentAlpha;
        
        #region UNITY
        private void Awake()
        {
            // Links the fade step to the inherited Update member.
            Update = OnUpdate;
            
            // Cached only once. GetComponentsInChildren includes this object's own components and
            // skips inactive children, so children added later are never faded.
            _allText = gameObject.GetComponentsInChildren<Text>();
            _allImages = gameObject.GetComponentsInChildren<Image>();
            _currentAlpha = 1;
        }
        #endregion
        
        #region PUBLIC
        public void Show(bool isNew)
        {
            this.gameObject.SetActive(true);
            // Re-showing an existing entry keeps its partial fade; only a new one starts fully
            // opaque.
            if (isNew)
            {
                _currentAlpha = 1;
            }
        }

        public void Hide()
        {
            this.gameObject.SetActive(false);
        }

        public void Output(FragTextInfo info)
        {
            _fragTextInfo = info;
            
            _attackerText.text = info.AttackerText;
            _victimText.text = info.VictimText;

            // SetColor below replaces the whole color, so the text alpha comes from the serialized
            // colors until the next SetAlpha call.
            _currentAlpha = info.Alpha;
            
            SetColor(_attackerText, info.AttackerAliance);
            SetColor(_victimText, info.VictimAliance);
        }
        
        public FragTextInfo GetFragTextInfo()
        {
            if (_fragTextInfo != null)
            {
                // Brings the shared info up to date with the fade so far before handing it out.
                _fragTextInfo.Alpha = _currentAlpha;
            }
            
            return _fragTextInfo;
            
        }
        #endregion
        
        #region PRIVATE
        private void OnUpdate()
        {
            if (_currentAlpha < 0)
            {
                Hide();
                return;
            }
            
            // With the default of 15, each second of deltaTime removes 1/15, so alpha drops from 1
            // below 0 after just over 15 seconds. That negative value is applied once, and the
            // next call hides the element.
            _currentAlpha -= Time.deltaTime * (1f / _timeToDisappear);
            SetAlpha(_currentAlpha);
        }

        private void SetAlpha(float alpha)
        {
            for (int i = 0; i < _allText.Length; i++)
            {
                Text text = _allText[i];
                // Keeps the RGB and replaces only alpha.
                text.color = new Color(text.color.r, text.color.g, text.color.b, alpha);
            }
            
            for (int i = 0; i < _allImages.Length; i++)
            {
                Image image = _allImages[i];
                image.color = new Color(image.color.r, image.color.g, image.color.b, alpha);
            }
        }
        
        private void SetColor(Text text, FragColor color)
        {
            switch (color)
            {
                    case FragColor.Self:
                        text.color = _selfColor;
                        break;
                    
                    case FragColor.Friendly:
                        text.color = _friendColor;
                        break;
                    
                    case FragColor.Enemy:
                        text.color = _enemyColor;
                        break;
                    
                    default:
                        // Any value other than the three handled members throws, leaving Output
                        // stopped after the text and alpha are already set.
                        throw new ArgumentOutOfRangeException("color", color, null);
            }
        }
        #endregion

        public class FragTextInfo
        {
            public string AttackerText;
            public string VictimText;

            public FragColor AttackerAliance;
            public FragColor VictimAliance;
            
            /// <summary>
            /// A new info starts its fade fully opaque.
            /// </summary>
            public float Alpha = 1;
        }
    }
}
