/*
 * A frame option inside the parent's ToggleGroup. It stores its frame data and hides the price and
 * chip icon for frames that need no purchase. When switched on, it writes its frame id into
 * StaticData.frameData.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileCustomizeFrameList : MonoBehaviour {
    public Toggle toggleThis;
    public Image frameImage;
    public Image chipImage;
    public Text framePrice;

    private PokerProfileCustomizeFrameData currentFrameData;

	public void Init (PokerProfileCustomizeFrameData frameData,GameObject parentGameObj) {
        toggleThis.group = parentGameObj.GetComponent<ToggleGroup>();
        currentFrameData = frameData;

        // The price and chip icon are only ever turned off here, never back on.
        if (!currentFrameData.isNeedToBuy)
        {
            chipImage.enabled = false;
            framePrice.enabled = false;
        }

    }

    public void ToggleSelected()
    {
        // Only switching on updates the stored frame id. Switching off leaves the previous choice
        // in place.
        if (toggleThis.isOn)
        {
            StaticData.frameData.frameID = currentFrameData.frameID;
            Debug.Log("id : " + StaticData.frameData.frameID);
        }

    }
}
