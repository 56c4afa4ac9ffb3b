/*
 * Fills a quest panel with fixed sample values as soon as injection runs. It sets the quest name
 * with a colored count, shows the timer group with a fixed time, and resets the progress slider
 * with constant arguments.
 */
using Apocalypse.View.Profiler;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace GameMenu.UI {
	
	public class UIQuestPanel : ProfiledMonoBehaviour
	{
		[SerializeField]
		protected Text QuestNameLabel;
		[SerializeField]
		protected Text TimerLabel;
		[SerializeField]
		protected Transform TimerGroup;
		[SerializeField]
		protected Image RewardIconImage;
		[SerializeField]
		protected UIImageSlider ProgressSlider;

		[Inject]
		public void Construct()
		{
            QuestNameLabel.text = "Player <color=#ff00ff>7</color> COOP battles";
            TimerGroup.gameObject.SetActive(true);
            TimerLabel.text = "left: 9d";
            RewardIconImage.sprite = RewardIconImage.sprite;
			ProgressSlider.Reset (3, 7);
		}
	}
}
