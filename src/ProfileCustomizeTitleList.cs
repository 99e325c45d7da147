/*
 * A title option in the profile screen. Init joins the parent's ToggleGroup, shows the title name,
 * sets the toggle from whether the title is in use, and stores the title and achievement ids. It
 * then finds the matching badge in StaticData.badgeList and loads its sprite through BadgeManager.
 * When the toggle is switched on, the stored values are copied into LobbyProfile's chosenTitle.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ProfileCustomizeTitleList : MonoBehaviour {
    public Toggle toggleThis;
    public Text titleText;
    public Image badgeImage;
    public string badgeUrl;

    private int idTitle;
    private int achievementId;


	   
    public void Init (PokerProfileCustomizeTitleData data, GameObject parentGameObj)
    {
        toggleThis.group = parentGameObj.GetComponent<ToggleGroup>();
        titleText.text = data.titleName;
        Debug.Log(titleText.text);
        toggleThis.isOn = data.inUsing;
        idTitle = data.titleID;
        achievementId = data.achievementId;
        Debug.Log("Inited achievement id : " + achievementId);

        List<BadgeAchievementData> badgeList = StaticData.badgeList;
        int badgeCount = badgeList.Count;
        // A linear search in which the first badge with a matching id wins. If nothing matches, or
        // the keyword is "0", badgeImage keeps whatever sprite it already had.
        for (int i = 0; i < badgeCount; i++)
        {
            if(badgeList[i].id == achievementId)
            {
                Debug.Log("Found achievement data");
                if (badgeList[i].keyword != "0")
                {
                    Debug.Log("get badge keyword");
                    badgeImage.sprite = BadgeManager.instance.LoadSprite(badgeList[i].keyword);
                    Debug.Log("keyword : "+ badgeList[i].keyword);
                }
                break;
            }
        }

        badgeUrl = data.titleImageUrl;
        gameObject.SetActive(true);
        Debug.Log("init Title -> ID : " + idTitle + " Name :" + data.titleName);
    }

    public void ToggleSelected()
    {

        PokerProfileCustomizeTitleData temp = new PokerProfileCustomizeTitleData();

        // Only switching on writes to chosenTitle, and all five fields are copied together so the
        // chosen title stays consistent.
        if (toggleThis.isOn)
        {
            temp.inUsing = true;
            if (temp.inUsing) {
                LobbyProfile.instance.chosenTitle.titleName = titleText.text;
                LobbyProfile.instance.chosenTitle.titleID = idTitle;
                LobbyProfile.instance.chosenTitle.titleImageUrl = badgeUrl;
                LobbyProfile.instance.chosenTitle.inUsing = temp.inUsing;
                LobbyProfile.instance.chosenTitle.achievementId = achievementId;
            }
        }
        else
        {
            temp.inUsing = false;
        }
    }
}
