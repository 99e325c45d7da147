/*
 * Shows the reward for one achievement: Init fills the chip icon and amount, an optional title
 * with a badge sprite looked up by achievement id, and one of three claim states, then claimReward
 * hands the achievement id to the callback given to Init. Selection is tracked in the static
 * StaticData.overlaySelected, which is shared by every PanelReward, so each Init hides the overlay
 * passed by the previous call and shows its own. LoadImage is a separate coroutine that loads a
 * sprite from a locally stored copy when one exists, otherwise from the URL, and stores fresh
 * downloads for later calls.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class PanelReward : MonoBehaviour {

    public GameObject panelRewardItem;
    public Image coinImage;
    public Text coinText;

    public GameObject panelRewardTitle;
    public Image titleImage;
    public Text titleText;

    public GameObject overlayClear;
    public GameObject btnClaimInactive;
    public GameObject btnClaimActive;

    AchievementData data;
    System.Action<int> claim;

    /// <summary>
    /// Runs as a coroutine and does nothing for a null or empty URL. The cache key is the last '/'
    /// segment, so ".../icons/a.png" looks up "a.png".
    /// </summary>
    public IEnumerator LoadImage(string url, System.Action<Sprite> act = null, Image targetImage = null) {
        if (!string.IsNullOrEmpty (url)) {
            string[] urlPart = url.Split ('/');
            string imageName = urlPart[urlPart.Length-1];
            string localFilePath = ImageUtility.GetStoredImagePath (imageName);
            Debug.Log ("local file path: " + localFilePath);
            
            bool isLocalized = false;
            if (!string.IsNullOrEmpty (localFilePath)) {
                isLocalized = true;
                url = "file:///" + localFilePath;
            }
            WWW www = new WWW (url);
            yield return www;
            // Keeps the image's current sprite so a failed load can put it back.
            Sprite defaultSprite = new Sprite ();
            if (targetImage != null) {
                defaultSprite = targetImage.sprite;
            }
            try {
                Sprite sp = null;
                if (string.IsNullOrEmpty (www.error)) {
                    sp = Sprite.Create (www.texture, new Rect (0, 0, www.texture.width, www.texture.height), new Vector2 (0.5f, 0.5f));
                }
                // The callback gets null when the request reported an error.
                if (act != null) {
                    act (sp);
                }
                if (targetImage != null) {
                    targetImage.sprite = sp != null ? sp : defaultSprite;
                    Debug.Log("Image loaded");
                    GlobalSystem.instance.ShowLoadingRotation (false);
                }
                // Only network downloads are saved, so a file read from the local store is not
                // written again.
                if (!isLocalized && string.IsNullOrEmpty (www.error)) {
                    ImageUtility.SaveImageToLocal (imageName, www.bytes);
                }
            } catch (System.Exception e) {
                GlobalUtility.DebugLog ("Fail, cannot load image. ~ " + url + " ~ " + e.Message);
                if (targetImage != null) {
                    targetImage.sprite = defaultSprite;
                }
            }
        }
    }

    public void Init(AchievementData dataAchievement, System.Action<int> claimAction, GameObject overlaySelected) {
        data = dataAchievement;
        claim = claimAction;



        Debug.Log ("SET All Text in panel reward WITH UTILITY");

        /*Overlay to shown SELECTED REWARD*/
        if (StaticData.overlaySelected == null){
            StaticData.overlaySelected = overlaySelected;
        } else {
            // Hides the overlay shown by the previous Init call so only the newest one stays
            // visible.
            StaticData.overlaySelected.SetActive(false);
            StaticData.overlaySelected = overlaySelected;
        }
        overlaySelected.SetActive(true);

        //item reward
        GlobalSystem.instance.SpriteChipFormatter(coinImage,(int)data.chipType);
        coinText.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white,data.chipReward.ToString());

        //title reward
        if (data.hasTitle){
            panelRewardTitle.SetActive(true);
            titleText.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold,data.achievementTitle);


            // Takes the first badge whose id matches the achievement; a keyword of "0", or no
            // match, leaves titleImage with whatever sprite it already had.
            List<BadgeAchievementData> badgeList = StaticData.badgeList;
            int badgeListCount = badgeList.Count;

            for (int b = 0; b < badgeListCount; b++) {

                if (badgeList[b].id == data.achievementID) {
                    Debug.Log("Found achievement data");

                    if (badgeList[b].keyword != "0") {
                        Debug.Log("get badge keyword");
                        data.badgeKeyword = badgeList[b].keyword;
                        titleImage.sprite = BadgeManager.instance.LoadSprite(data.badgeKeyword);
                        Debug.Log("keyword : " + data.badgeKeyword);
                    }
                    break;
                }
            }

        }else{
            panelRewardTitle.SetActive(false);
        }

        // Each handled state first hides all three objects and then shows one; any other state
        // leaves the overlay and both buttons as they were.
        switch (data.achievementStatusState){
            case EnumData.AchievementStatusState.unclear : 
                hideOverlayAndButton();
                btnClaimInactive.SetActive(true);
                break;
            case EnumData.AchievementStatusState.cleared : 
                hideOverlayAndButton();
                btnClaimActive.SetActive(true);
                break;
            case EnumData.AchievementStatusState.clearedandclaimed : 
                hideOverlayAndButton();
                overlayClear.SetActive(true);
                break;
        }

    }

    void hideOverlayAndButton(){
        overlayClear.SetActive(false);
        btnClaimActive.SetActive(false);
        btnClaimInactive.SetActive(false);
    }

    /// <summary>
    /// Uses the data and callback stored by Init, so Init must have been called first.
    /// </summary>
    public void claimReward(){
        Debug.Log("Claim reward for Achievement Name : " + data.achievementDescription);
        claim(data.achievementID);

    }






}
