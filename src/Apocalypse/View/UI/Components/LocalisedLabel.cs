using Apocalypse.View.Profiler;
using Assets.Scripts.Services.LevelInit;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Apocalypse.View.UI.Components
{
    /// <summary>
    /// Shows the localised text of its id on its Text, filled with the values last given.
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class LocalisedLabel : ProfiledMonoBehaviour
    {
        [SerializeField] protected string TextId;

        private LocalisationService _localisation;
        private object[] _args = new object[0];

        [Inject]
        public void Construct(LocalisationService localisation)
        {
            _localisation = localisation;
            Refresh();
        }

        public void SetText(string textId)
        {
            TextId = textId;
            Refresh();
        }

        /// <summary>
        /// The text is a format string: "Level {0}" with 3 shows "Level 3".
        /// </summary>
        public void UpdateText(params object[] args)
        {
            _args = args;
            Refresh();
        }

        private void Refresh()
        {
            if (string.IsNullOrEmpty(TextId))
            {
                return;
            }

            var text = _localisation != null ? _localisation.GetTextById(TextId) : TextId;
            GetComponent<Text>().text = _args.Length > 0 ? string.Format(text, _args) : text;
        }
    }
}
