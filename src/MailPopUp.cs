/*
 * Drives the read-mail and write-mail panels of a mailbox, their shared overlay, and the server
 * calls that send mail and claim rewards. ShowOpenMail stores the opened mail, and the claim flow
 * later reads its id and marks it claimed. Both requests show a loading spinner, build form fields
 * (encrypted with per-field IVs when NetworkConfig says so), attach a parser and a callback, and
 * run CoreAPI's coroutine. The callback hides the spinner and shows a popup whose button closes
 * the panel. A successful claim also records the new balance in StaticData and then triggers a HUD
 * animation and a sound.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CasinoMiniJSON;
using DG.Tweening;
using System.Text;

public class MailPopUp : MonoBehaviour
{
    public GameObject overlay;
    public GameObject openMail;
    public GameObject writeMail;

    public Text txtMailSender;
    public Text txtMailContent;

    public InputField inputFieldMailTitle;
    public InputField inputFieldMailContent;

    public Button claimButton;

    private MailData mailData;

    private System.Action delegateAct;

    private ClaimRewardAPIResponse claimData;

    /// <summary>
    /// The overlay's Button is disabled unless isButtonON is true; every call in this class omits
    /// that argument, so the overlay shows with its button disabled.
    /// </summary>
    private void UpdateOverlay(bool isActive, bool isButtonON = false)
    {
        overlay.SetActive(isActive);

        Button overlayBtn = overlay.GetComponent<Button>();
        overlayBtn.enabled = isButtonON;
    }

    #region Button on Mail List

    public void ShowOpenMail(MailData data)
    {
        mailData = data;

        // Mail without a sender shows its title in the header slot instead.
        if (String.IsNullOrEmpty(mailData.mailSender))
        {
            txtMailSender.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, string.Empty + mailData.mailTitle);
        }
        else
        {
            txtMailSender.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, string.Empty + mailData.mailSender);
        }

        txtMailContent.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, string.Empty + mailData.mailContent);

        // change mail as read
        mailData.isAlreadyRead = true;

        // Member mail never offers a claim; referral and every other reward type show the claim
        // button only while the mail is unclaimed.
        switch(data.rewardType)
        {
            case EnumData.MailRewardType.memberMail:
                claimButton.gameObject.SetActive(false);
                break;
            case EnumData.MailRewardType.referralReward:

                if (!data.isClaimed)
                {
                    claimButton.gameObject.SetActive(true);
                }
                else
                {
                    claimButton.gameObject.SetActive(false);
                }
                break;
            default:

                if (!data.isClaimed)
                {
                    claimButton.gameObject.SetActive(true);
                }
                else
                {
                    claimButton.gameObject.SetActive(false);
                }
                break;
        }

        openMail.SetActive(true);
        UpdateOverlay(true);
    }

    public void HideOpenMail()
    {
        openMail.SetActive(false);
        UpdateOverlay(false);
    }

    public void ShowWriteMail()
    {
        writeMail.SetActive(true);
        UpdateOverlay(true);
    }

    public void HideWriteMail()
    {
        writeMail.SetActive(false);
        UpdateOverlay(false);

        // delete the input field value itself
        inputFieldMailTitle.text = string.Empty;
        inputFieldMailContent.text = string.Empty;
    }

    public void ShowDeleteAllMail(System.Action act)
    {
        delegateAct = act;
        // Only the yes button gets a callback, which runs the action passed in; the no button gets
        // null, so nothing here runs for it.
        GlobalSystem.instance.SetPopupConfirmMultiLanguage(string.Empty, "mail_delete_all_mail", BtnDeleteAllMailYes, null, "poker_btn_yes", "poker_confirm_btn_no");
    }

    private void BtnDeleteAllMailYes()
    {
        delegateAct();
    }

    // Close for read mail
    public void BtnOpenMailClose()
    {
        HideOpenMail();
    }

    // Delete on read
    public void BtnOpenMailDelete()
    {
        HideOpenMail();
    }

    #endregion

    #region Button ON Mail Write

    // close write new mail
    public void BtnWriteMailClose()
    {
        HideWriteMail();
    }

    public void BtnWriteMailSend()
    {
        // Trim makes whitespace-only fields count as empty, but SendMail sends the untrimmed text.
        if (!String.IsNullOrEmpty(inputFieldMailTitle.text.Trim()) && !String.IsNullOrEmpty(inputFieldMailContent.text.Trim()))
        {
            SendMail();
        }
        else
        {
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "connect_fill_all_fields", "btn_ok");
        }
    }

    #endregion

    #region Button on Mail Reward

    public void BtnClaimReward()
    {
        ClaimReward();
    }

    #endregion

    #region Connect to Send Mail

    private void SendMail()
    {
        GlobalSystem.instance.ShowLoadingRotation(true);

        APIRequest request = new APIRequest();

        request.apiName = "telvifenSendMail.php";

        // Each value is encrypted on its own and sent with its own IV field, so playerId pairs
        // with ivPlayerId; the list only holds the results for indexing and is cleared once the
        // fields are added.
        if (NetworkConfig.IsUsingEncryption)
        {
            List<SecurityEncryptionData> encryptedData = new List<SecurityEncryptionData>();
            encryptedData.Add(SecurityEncryptionUtility.Encrypt(StaticData.playerId.ToString()));
            encryptedData.Add(SecurityEncryptionUtility.Encrypt(inputFieldMailContent.text));
            encryptedData.Add(SecurityEncryptionUtility.Encrypt(inputFieldMailTitle.text));

            request.formData.AddField("playerId", encryptedData[0].encrypted);
            request.formData.AddField("mailBody", encryptedData[1].encrypted);
            // The title input is what fills the recipient field.
            request.formData.AddField("recipient", encryptedData[2].encrypted);
            request.formData.AddField("ivPlayerId", encryptedData[0].iv);
            request.formData.AddField("ivMailBody", encryptedData[1].iv);
            request.formData.AddField("ivRecipient", encryptedData[2].iv);

            encryptedData.Clear();
        }
        else
        {
            request.formData.AddField("playerId", StaticData.playerId);
            request.formData.AddField("mailBody", inputFieldMailContent.text);
            request.formData.AddField("recipient", inputFieldMailTitle.text);
        }

        request.callback = new CoreAPI.APICallback(SendMailCallback);
        request.parser = new CoreAPI.APIResponseParser(SendMailResponseParser);

        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
    }

    public void SendMailCallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        // On a transport or parse error the error message is shown as a popup key, and the write
        // panel stays open.
        if (response.isError)
        {
            Debug.Log(response.errorMessage);

            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, response.errorMessage, "btn_ok");
            return;
        }

        SendMailAPIResponse mailResponse = (SendMailAPIResponse)response;

        // Status 9 ends here with no popup, so the write panel stays open and its inputs keep
        // their text.
        if (mailResponse.status == 9)
        {
            return;
        }

        // The server message is shown with no button key, and dismissing it hides the write panel
        // and clears both inputs.
        GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, mailResponse.message, string.Empty, SendMailSuccessHideAndRefresh);
    }

    public APIResponse SendMailResponseParser(string jsonText)
    {
        SendMailAPIResponse mailResponse = new SendMailAPIResponse();

        // The 'as' cast yields null if the JSON is not an object, and APIUtility then receives
        // that null.
        Dictionary<string, object> parsedData = Json.Deserialize(jsonText) as Dictionary<string, object>;

        mailResponse.status = APIUtility.GetInt(parsedData, "status");
        mailResponse.message = APIUtility.GetString(parsedData, "message");

        return mailResponse;
    }

    private void SendMailSuccessHideAndRefresh()
    {
        HideWriteMail();
    }

    #endregion

    #region Connect to Claim Mail

    private void ClaimReward()
    {
        GlobalSystem.instance.ShowLoadingRotation(true);

        APIRequest request = new APIRequest();

        request.apiName = "telvifenMailClaimed.php";

        if (NetworkConfig.IsUsingEncryption)
        {
            List<SecurityEncryptionData> encryptedData = new List<SecurityEncryptionData>();
            // The claim uses the id of the mail last opened through ShowOpenMail, so it must run
            // after that call.
            encryptedData.Add(SecurityEncryptionUtility.Encrypt(mailData.mailID.ToString()));

            request.formData.AddField("mailId", encryptedData[0].encrypted);
            request.formData.AddField("ivMailId", encryptedData[0].iv);

            encryptedData.Clear();
        }
        else
        {
            request.formData.AddField("mailId", mailData.mailID);
        }

        request.callback = new CoreAPI.APICallback(ClaimRewardCallback);
        request.parser = new CoreAPI.APIResponseParser(ClaimRewardResponseParser);

        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
    }

    public void ClaimRewardCallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        if (response.isError)
        {
            Debug.Log(response.errorMessage);

            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, response.errorMessage, "btn_ok");
            return;
        }

        // The response is kept in claimData because UpdateFinalChip reads it later, from the
        // popup's callback.
        ClaimRewardAPIResponse claimResponse = (ClaimRewardAPIResponse)response;

        claimData = claimResponse;

        // An empty message means success: the mail_claim_succ key gets the reward amount and the
        // coin name as arguments, so rewards 500 with coinTypeId 2 passes '500' and the gold
        // translation.
        if (string.IsNullOrEmpty(claimResponse.message))
        {
            string coinType = string.Empty;

            if (claimResponse.currencyType == 1)
            {
                coinType = LanguageManager.instance.GetTranslationString("pokershop_silver");
            }
            else if (claimResponse.currencyType == 2)
            {
                coinType = LanguageManager.instance.GetTranslationString("pokershop_gold");
            }
            else if (claimResponse.currencyType == 3)
            {
                coinType = LanguageManager.instance.GetTranslationString("pokershop_diamond");
            }

            // A currency type other than 1 to 3 leaves the coin name empty.
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "mail_claim_succ", string.Empty, ClaimRewardSuccessHideAndRefresh, claimResponse.chipRewards.ToString(), coinType);
        }
        else
        {
            // A non-empty message is shown as-is, and dismissing it runs the same handler, so in
            // both branches the mail is marked claimed and the balances are updated.
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, claimResponse.message, string.Empty, ClaimRewardSuccessHideAndRefresh);
        }
    }

    public APIResponse ClaimRewardResponseParser(string jsonText)
    {
        ClaimRewardAPIResponse claimResponse = new ClaimRewardAPIResponse();

        Dictionary<string, object> parsedData = Json.Deserialize(jsonText) as Dictionary<string, object>;

        claimResponse.chipRewards = APIUtility.GetLong(parsedData, "rewards");
        claimResponse.message = APIUtility.GetString(parsedData, "message");
        claimResponse.currencyType = APIUtility.GetInt(parsedData, "coinTypeId");
        claimResponse.coinTotal = APIUtility.GetLong(parsedData, "coinTotal");

        return claimResponse;
    }

    /// <summary>
    /// Marks the cached mail claimed so that reopening it hides the claim button, then updates the
    /// balances before closing the panel.
    /// </summary>
    private void ClaimRewardSuccessHideAndRefresh()
    {
        mailData.isClaimed = true;

        // animate the chip
        UpdateFinalChip();

        HideOpenMail();
    }

    private void UpdateFinalChip()
    {
        // Currency type N maps to listStaticCurrency index N-1, whose value is replaced by the
        // server's coinTotal rather than added to; coinTypeId 3 with coinTotal 1200 sets index 2
        // to 1200. Other types change no balance but still animate.
        if (claimData.currencyType == 3)
        {
            StaticData.listStaticCurrency[2].value = claimData.coinTotal;
        }
        else if (claimData.currencyType == 2)
        {
            StaticData.listStaticCurrency[1].value = claimData.coinTotal;
        }
        else if (claimData.currencyType == 1)
        {
            StaticData.listStaticCurrency[0].value = claimData.coinTotal;
        }

        HUDSystem.instance.SetGlobalChipAnimation();
        UpdateChipSound();
    }

    private void UpdateChipSound()
    {
        AudioSource aSource = gameObject.GetComponent<AudioSource>();

        PlaySoundClipType(EnumData.SfxType.chipsGet);
        // The glow takes the raw currency type, not the list index used in UpdateFinalChip.
        HUDSystem.instance.SetChipGlowAnimation(true, claimData.currencyType);
    }

    private void PlaySoundClipType(EnumData.SfxType type)
    {
        GlobalSystem.instance.soundUtilityScript.PlaySingleType(type);
    }

    #endregion
}
