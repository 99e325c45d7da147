/*
 * Fills the in-game profile popup for one player and builds its row of emoticon buttons. Init
 * opens the popup: it shows the panel, stores the player and the callback, writes the texts,
 * starts the avatar load, resolves the badge the same way the seat frame does, and rebuilds the
 * emoticon list. StaticData.isEmotSelf decides which list is built. A tap on a row comes back
 * through BtnEmot, which passes the chosen emoticon and the stored player to the callback and
 * closes the popup.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PokerIngameProfile : MonoBehaviour
{
    public ArrowRectScroll arrowScrollScript;
	public Transform parentEmot;

    /// <summary>
    /// Rows of the current list; every rebuild destroys and clears them.
    /// </summary>
    public List<ListEmot> listEmot = new List<ListEmot>();

    public GameObject prefabEmot;

    public Image profilePicture;
    public Image iconBadge;
    public Text txtID;
    public Text txtTitle;
    public Text txtName;

    public Text txtHighestWinValue;
    public Text txtTotalGamesValue;
    public Text txtWinRatioValue;
    public Text txtBestCardValue;

    public Text txtSNGGold;
    public Text txtSNGSilver;
    public Text txtSNGBronze;
	
	/// <summary>
	/// Callback passed in by Init. BtnEmot acts only when it is set.
	/// </summary>
	private System.Action<EmoticonData, PokerPlayerData> emot;
	private PokerPlayerData player;

    //set data profile
    public void Init (PokerPlayerData data, System.Action<EmoticonData, PokerPlayerData> actEmot)
    {
        gameObject.SetActive(true);
        player = data;
        emot = actEmot;
		txtID.text = GlobalUtility.ColorTextConverter (EnumData.ColorTextType.white, "ID: " + player.playerID.ToString());
        txtTitle.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, "" + player.titleName);
        txtName.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, "" + player.playerName);

        txtTotalGamesValue.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, "" + player.profileTotalGames.ToString());

        txtSNGGold.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, "" + player.sngFirstWinner);
        txtSNGSilver.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, "" + player.sngSecondWinner);
        txtSNGBronze.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, "" + player.sngThirdWinner);
        
        // An empty title is replaced by the translated no-title text after the white title has
        // been written.
        if(player.titleName == string.Empty)
        {
            LanguageManager.instance.SafeTranslateText(txtTitle, "poker_profile_notitle");
        }

        // For hidden players, highest win, best card and win ratio show the translated hide text.
        // Total games and the SNG counts show either way. The ratio gets "%" appended, so 42
        // becomes "42%".
        if (player.isHideStatus)
        {
            LanguageManager.instance.SafeTranslateText(txtHighestWinValue, "popup_hide_poker_detail");
            LanguageManager.instance.SafeTranslateText(txtBestCardValue, "popup_hide_poker_detail");
            LanguageManager.instance.SafeTranslateText(txtWinRatioValue, "popup_hide_poker_detail");
        }
        else
        {
            txtHighestWinValue.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, "" + player.profileHighestWin.ToString());
            txtBestCardValue.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, "" + player.profileBestCard);
            txtWinRatioValue.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, "" + player.profileWinRatio.ToString() + "%");
        }

        //load image profile
        if (!string.IsNullOrEmpty(player.playerURLProfilePicture))
            StartCoroutine(CoreAPI.instance.LoadImage(player.playerURLProfilePicture, ImageLoader));

        // Badge resolution matches the seat frame: id 0 hides the icon, and an unmatched id or
        // keyword "0" leaves the icon on with its existing sprite.
        if (player.achievementId == 0)
        {
            iconBadge.enabled = false;
        }
        else
        {
            iconBadge.enabled = true;

            List<BadgeAchievementData> badgeList = StaticData.badgeList;
            int count = badgeList.Count;
            for (int a = 0; a < count; a++)
            {
                if (badgeList[a].id == player.achievementId)
                {
                    Debug.Log("Found achievement data");
                    if (badgeList[a].keyword != "0")
                    {
                        Debug.Log("get badge keyword");
                        iconBadge.sprite = BadgeManager.instance.LoadSprite(badgeList[a].keyword);
                        Debug.Log("keyword : " + badgeList[a].keyword);
                    }
                    break;
                }
            }
        }

        SetListEmo();
    }

    //set player image profile
    void ImageLoader(Sprite sp)
    {
        // Unlike the seat frame's loader, this one does not enable the image.
        profilePicture.sprite = sp;
    }

    //Set list emote
	private void SetListEmo()
	{
        // Destroy takes effect at the end of the frame. The Clear below drops the old references
        // at once, so only the new rows are tracked.
        GameObject _emotGameObject = null;
        int count = listEmot.Count;
        for (int a = 0; a < count; a++)
        {
            Destroy(listEmot[a].gameObject);
        }

        listEmot.Clear();

        // True builds from StaticData.listEmotItem and false from StaticData.listTopGift. Each row
        // gets the same setup and BtnEmot as its click handler.
        if (StaticData.isEmotSelf)
        {
            count = StaticData.listEmotItem.Count;
            for (int a = 0; a < count; a++)
            {
                _emotGameObject = Instantiate(prefabEmot);
                // SetParent keeps the world transform by default, so local position, rotation and
                // scale are reset to identity under parentEmot.
                _emotGameObject.transform.SetParent(parentEmot);
                _emotGameObject.transform.localPosition = Vector3.zero;
                _emotGameObject.transform.localEulerAngles = Vector3.zero;
                _emotGameObject.transform.localScale = Vector3.one;
                _emotGameObject.GetComponent<ListEmot>().Init(StaticData.listEmotItem[a], BtnEmot);
                listEmot.Add(_emotGameObject.GetComponent<ListEmot>());
            }
        }
        else
        {
            count = StaticData.listTopGift.Count;
            for (int a = 0; a < count; a++)
            {
                _emotGameObject = Instantiate(prefabEmot);
                _emotGameObject.transform.SetParent(parentEmot);
                _emotGameObject.transform.localPosition = Vector3.zero;
                _emotGameObject.transform.localEulerAngles = Vector3.zero;
                _emotGameObject.transform.localScale = Vector3.one;
                _emotGameObject.GetComponent<ListEmot>().Init(StaticData.listTopGift[a], BtnEmot);
                listEmot.Add(_emotGameObject.GetComponent<ListEmot>());
            }
        }
    }

    //click button emote
	public void BtnEmot(EmoticonData eData)
	{
		// With no callback, a tap does nothing and the popup stays open.
		if (emot != null) 
		{
			emot (eData, player);
			gameObject.SetActive (false);
		}
	}
}
