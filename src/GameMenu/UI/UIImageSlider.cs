/*
 * Row of dot images showing an integer out of a maximum, where the first Value dots use FillSprite
 * and the rest use EmptySprite. Start hides the dot prefab, creates the image list and calls
 * Reset. Reset grows or shrinks the list by cloning or destroying dots under SliderContainer, then
 * repaints them. SetValue only repaints, so it depends on Reset having already built MaxValue
 * images.
 */
using Apocalypse.View.Profiler;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace GameMenu.UI
{
    public class UIImageSlider : ProfiledMonoBehaviour
    {
        [SerializeField] protected RectTransform SliderContainer;
        [SerializeField] protected GameObject DotPrefab;

        [SerializeField] protected Sprite EmptySprite;
        [SerializeField] protected Sprite FillSprite;

        [SerializeField] protected int MaxValue;
        [SerializeField] protected int Value;

        private List<Image> _images;
        protected override void Start()
        {
            base.Start();
            _images = new List<Image>();
            DotPrefab.SetActive(false);
            Reset(Value, MaxValue);
        }

        private void UpdateValue()
        {
            // Clamping keeps Value in 0..MaxValue; with MaxValue 5, a value of 7 fills all five
            // dots and -1 fills none.
            Value = Mathf.Clamp(Value, 0, MaxValue);
            for (var i = 0; i < MaxValue; i++)
            {
                var image = _images[i];
                image.sprite = i < Value ? FillSprite : EmptySprite;
            }
        }
    
        public void SetValue(int value)
        {
            Value = value;
            UpdateValue();
        }

        public void Reset(int value, int maxValue)
        {
            MaxValue = maxValue;
            Value = value;

            // Before Start the list is null, so Reset only stores the numbers, and Start later
            // builds the dots from them.
            if (_images == null) return;
            if (_images.Count >= maxValue)
            {
                while (_images.Count > maxValue)
                {
                    // Each pass removes the item at index maxValue, trimming extras from the end;
                    // 7 dots with maxValue 4 lose three.
                    var img = _images[maxValue];
                    _images.RemoveAt(maxValue);
                    Destroy(img.gameObject);
                }
            }
            else
            {
                for (var i = _images.Count; i < maxValue; i++)
                {
                    var img = CreateImage();
                    _images.Add(img);
                }
            }
            UpdateValue();
        }

        private Image CreateImage()
        {
            var img = Instantiate(DotPrefab);
            // The prefab was deactivated in Start, so each clone has to be switched on.
            img.SetActive(true);
            img.transform.SetParent(SliderContainer, false);
            return img.GetComponent<Image>();
        }
    }
}
