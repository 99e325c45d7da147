/*
 * A confirmation popup for a profile frame. Init hides the frame list, shows the prompt in gold
 * and stores the frame data. BtnNo brings the frame list back and hides this popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileCustomizeFrameConfirm : MonoBehaviour {
    public GameObject popFrame;
    public Text txtConfirm;
    public Image model;

    private PokerProfileCustomizeFrameData currentFrameData;

    public void Init(string confirm, PokerProfileCustomizeFrameData dataFrame)
    {
        gameObject.SetActive(true);
        popFrame.SetActive(false);

        txtConfirm.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, "" + confirm);
        currentFrameData = dataFrame;
        // The model image is optional. When it is not assigned, the random model change is
        // skipped.
        if (model != null)
        {
            GlobalSystem.instance.ModelPopRandomChanger(model);
        }
    }

    public void BtnYes()
    {
        Debug.Log("CONFIRM YES - SEND API. IF SUCCESS CHANGE STATIC, UPDATE THE FRAME & UPDATE LIST");
    }
    
    public void BtnNo()
    {
        popFrame.SetActive(true);
        gameObject.SetActive(false);
    }
}
