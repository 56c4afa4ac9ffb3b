/*
 * A serializable string id paired with two sprites, editable in the inspector.
 */
using System;
using UnityEngine;

namespace Apocalypse.View.UI
{
    [Serializable]
    public class UITwoSpriteBinding
    {
        public string Id;
        public Sprite Sprite1;
        public Sprite Sprite2;
    }
}
