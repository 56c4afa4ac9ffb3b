/*
 * Fills the profile panel when the view is injected. The name comes from the player identifier,
 * the clan text and level are fixed values, and the rank, clan rank and win and loss counts are
 * drawn at random. The leaderboard button opens the leaderboard for as long as the view lives.
 */
using UnityEngine;
using UnityEngine.UI;
using Apocalypse.Services;
using Zenject;
using Apocalypse.Utils;
using Apocalypse.View.Profiler;
using UniRx;

namespace Apocalypse.GameMenu.UI
{
    public class UIPlayerProfile : ProfiledMonoBehaviour
    {
        [SerializeField] protected Image PlayerAvatarImage;

        [SerializeField] protected Text PlayerClanLabel;
        [SerializeField] protected Text PlayerNameLabel;
        [SerializeField] protected Text PlayerRankLabel;
        [SerializeField] protected Text PlayerLevelLabel;
        [SerializeField] protected Text ClanRankLabel;
        [SerializeField] protected Text WinAmountLabel;
        [SerializeField] protected Text LoseAmountLabel;
        [SerializeField] protected Text RatioLabel;

        [SerializeField] protected Button LeaderboardButton;

        [Inject]
        public void Construct(
            IPlayerIdentifier playerIdentifier,
            LeaderboardController leaderboardController)
        {
            PlayerNameLabel.text = playerIdentifier.Profile.Name;

            PlayerClanLabel.text = "No clan";
            PlayerAvatarImage.sprite = PlayerAvatarImage.sprite;

            PlayerLevelLabel.text = "1";
            // Unity's int Random.Range excludes the upper bound, so rank falls in 1000–9998 and
            // clan rank in 100–998.
            PlayerRankLabel.text = Random.Range(1000, 9999).ToString();
            ClanRankLabel.text = Random.Range(100, 999).ToString();
            
            // Wins and losses each fall in 0–98.
            SetupStatGadget(Random.Range(0, 99), Random.Range(0, 99));
            
            LeaderboardButton.OnClickAsObservable().ProfiledSubscribe(_ =>
            {
                leaderboardController.ShowLeaderboard();
            }, "UIPlayerProfile.LeaderboardButton.OnClick").AddTo(this);
        }

        private void SetupStatGadget(int win, int lose)
        {
            WinAmountLabel.text = win.ToString();
            LoseAmountLabel.text = lose.ToString();
            // The float cast avoids integer division: win 30 and lose 10 give 0.75, which the P0
            // format shows as a whole percentage, about 75%.
            RatioLabel.text = string.Format("{0:P0}", win / (float)(win + lose));
        }

        
    }
}
