/*
 * Fills one leaderboard row from a UserInfo: the name, the value with "pt", and a one-based
 * position, where stored position 0 shows as "1º". The current player's row gets the highlight
 * sprite.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class RankItemUI : MonoBehaviour
{

    [SerializeField]
    private TextMeshProUGUI rankName;
    [SerializeField]
    private TextMeshProUGUI value;
    [SerializeField]
    private TextMeshProUGUI position;
    [SerializeField]
    private Sprite userSprite;
    [SerializeField]
    private Image background;
    public void SetRank(LeaderboardManager.UserInfo user)
    {
        rankName.text = user.name;
        value.text = user.value + "pt";
        position.text = (user.position + 1) + "º";

        if (user.isCurrentUser)
            background.sprite = userSprite;
    }
}
