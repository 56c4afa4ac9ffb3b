/*
 * Declares an editor asset of per-language text tables, each tagged with a Unity SystemLanguage
 * and a locale string and made of key and text pairs. The registry adds nothing to its
 * SharedRegistry base beyond the asset menu entry.
 */
using System.Collections.Generic;
using Apocalypse.Setup.Shared;
using UnityEngine;
using System;

namespace Apocalypse.Setup.Registry
{
    [Serializable]
    [CreateAssetMenu(menuName = "Registry/LanguageDataRegistry", fileName = "LanguageDataRegistry")]
    public class LanguageDataRegistry : SharedRegistry<LanguageData>
    {
    }
    
    [Serializable]
    public class LanguageData
    {
        public SystemLanguage Language;
        public string Locale;

        public List<Entry> Entries;
        
        [Serializable]
        public class Entry
        {
            public string Key;
            public string Data;
        }
    }
}
