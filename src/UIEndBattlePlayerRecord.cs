/*
 * Holds the views for one player row of the end-of-battle screen; UIEndBattleSession clones and
 * fills it.
 */
using Apocalypse.View.Profiler;
using Apocalypse.View.UI;
using UnityEngine;
using UnityEngine.UI;

public class UIEndBattlePlayerRecord : ProfiledMonoBehaviour
{
    public Text PlayerText;
    public Transform IconPanel;
    public Image Icon;
    public UITwoSpriteBinding[] Sprites;
}
