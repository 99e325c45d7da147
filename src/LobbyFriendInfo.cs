/*
 * Fills a friend's profile panel from the PlayerData passed to Init. Init starts an asynchronous
 * picture download, shows or hides the statistics block, writes the name, the ID and three
 * currency amounts, then applies the translated header and hidden-status text. SetBadge separately
 * looks up an achievement id in StaticData.badgeList to choose a badge sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class LobbyFriendInfo : MonoBehaviour
{
    public Text nickname;
    public Text playerID;
    public Text silverValue;
    public Text goldValue;
    public Text diamondValue;

    public Image badge;
    public Image profilePictures;
    private LeaderboardData data;

    public GameObject Statistic;
    public Text TextHideStatus;

    [Header("Multi Langugage")]
    public Text titleHeader;

    [Header("Header")]
    public Image header;
    public Sprite[] headerSprite;

    public void Init(PlayerData data)
    {
        // A null or empty URL skips the download, so profilePictures keeps whatever image it
        // already shows.
        if (!string.IsNullOrEmpty(data.playerURLProfilePicture))
        {
            StartCoroutine(CoreAPI.instance.LoadImage(data.playerURLProfilePicture, null, profilePictures));
        }

        // Only an isHide value of exactly 1 hides the statistics; any other value, such as 0 or 2,
        // shows them, and the statistics block and hidden-status label are always toggled opposite
        // to each other.
        if (data.isHide == 1)
        {
            Statistic.SetActive(false);
            TextHideStatus.gameObject.SetActive(true);
        }
        else
        {
            Statistic.SetActive(true);
            TextHideStatus.gameObject.SetActive(false);
        }
        nickname.text = data.playerName;
        playerID.text = data.playerId.ToString();
        // Currency slots are read by position: index 0 is silver, 1 is gold and 2 is diamond, so
        // playerCurrency must hold at least three entries or this indexing throws.
        silverValue.text = data.playerCurrency[0].value.ToString();
        goldValue.text = data.playerCurrency[1].value.ToString();
        diamondValue.text = data.playerCurrency[2].value.ToString();
        TranslateText();
    }

    private void SetBadge(int achievementId)
    {
        Debug.Log("data.achievement id : " + achievementId);
        // An id of zero or below hides the badge; a positive id with no matching entry enables the
        // image but leaves its current sprite in place.
        if (achievementId > 0)
        {
            if (!badge.isActiveAndEnabled)
                badge.enabled = true;

            int j = StaticData.badgeList.Count;
            for (int i = 0; i < j; i++)
            {
                if (StaticData.badgeList[i].id == achievementId)
                {
                    Debug.Log("Found achievement data");
                    // A keyword of "0" leaves the sprite unchanged, and the loop still stops at
                    // the first entry whose id matches.
                    if (StaticData.badgeList[i].keyword != "0")
                    {
                        Debug.Log("get badge keyword");
                        badge.sprite = BadgeManager.instance.LoadSprite(StaticData.badgeList[i].keyword);
                    }
                    break;
                }
            }
        }
        else
        {
            badge.enabled = false;
        }
    }

    void TranslateText()
    {
        LanguageManager.instance.AssetMultilanguageChanger(header, headerSprite, false);
        LanguageManager.instance.SafeTranslateText(TextHideStatus, "popup_hide_player_detail"); 
    }
}
