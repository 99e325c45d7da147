/*
 * A Sit and Go table confirmation popup. ShowTableConfirm stores the table data and an enter
 * callback, then fills in the zone name, reward rows, small blind, registration fee and the
 * player's current chip amounts before showing the overlay and panel. Enter runs the callback.
 * Close hides the overlay and panel together.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

/// <summary>
/// One reward row. It is serializable so lists of these can be set up in the Inspector.
/// </summary>
[Serializable]
public class SitAndGoRewardUI
{
    public Image imgChip;
    public Image imgRank;
    public Image imgFrameReward;
    public Text txtReward;
}

/// <summary>
/// One row showing the player's balance in a currency, set up in the Inspector like the reward
/// rows.
/// </summary>
[Serializable]
public class SitAndGoCurrentChipUI
{
    public Image imgBackground;
    public Image imgChip;
    public Text txtChip;
}

public class SitAndGoTableSelectionPopup : MonoBehaviour 
{
    [Header("General")]
    public GameObject confirm;
    public Button btnOverlay;

    [Header("Table Confirmation")]
    public Image imgConfirmBackground;
    public Text txtConfirmTitle;
    public List<SitAndGoRewardUI> listConfirmReward = new List<SitAndGoRewardUI>();
    public Text txtConfirmTitleSmallBlind;
    public Text txtConfirmTitleRegistrationFee;
    public Text txtConfirmTitleServiceFee;
    public Text txtConfirmSmallBlind;
    public Text txtConfirmRegistrationFee;
    public Text txtConfirmServiceFee;
    public Text txtConfirmTitleCurrentChip;
    public List<SitAndGoCurrentChipUI> listConfirmCurrentChip = new List<SitAndGoCurrentChipUI>();
    public Text txtConfirmNotice;
    public Button btnConfirmClose;
    public Button btnConfirmEnter;

    private GameTableData sagData;
    private Action callback;

    public void SetOverlay(bool value)
    {
        btnOverlay.gameObject.SetActive(value);
    }

    #region Show Table Confirm

    public void ShowTableConfirm(GameTableData data, Action act)
    {
        sagData = data;
        callback = act;

        string value = string.Empty;

        txtConfirmTitle.text = sagData.zoneName;

        int rewardCount = listConfirmReward.Count;
        // Each UI row reads listRewards at the same index, so the data needs at least as many
        // rewards as there are rows. The stack id counts down from 3: row 0 gets stack 3, row 1
        // gets stack 2 and row 2 gets stack 1.
        for (int i = 0; i < rewardCount; i++)
        {
            GlobalSystem.instance.SpriteStackChipFormatter(listConfirmReward[i].imgChip, 3 - i, sagData.rewardCurrencyId);
            value = sagData.listRewards[i];
            listConfirmReward[i].txtReward.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, value);
        }

        value = GlobalUtility.CurrencyFormater(sagData.blind_Small);
        txtConfirmSmallBlind.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, value);

        value = GlobalUtility.CurrencyFormater(sagData.fee_join);
        txtConfirmRegistrationFee.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, value);

        int chipCount = listConfirmCurrentChip.Count;
        // The rows line up with StaticData.listStaticCurrency by position, and only the text is
        // updated; the row images stay as assigned.
        for (int i = 0; i < chipCount; i++)
        {
            value = "" + GlobalUtility.CurrencyFormater(StaticData.listStaticCurrency[i].value);
            listConfirmCurrentChip[i].txtChip.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, value);
        }

        SetOverlay(true);
        confirm.SetActive(true);
    }

    public void HideTableConfirm()
    {
        SetOverlay(false);
        confirm.SetActive(false);
    }

    public void BtnOverlay()
    {
    }

    public void BtnTableConfirmClose()
    {
        HideTableConfirm();
    }

    /// <summary>
    /// Enter does not hide the panel itself. Whatever happens next is left to the callback, and
    /// with no callback nothing happens.
    /// </summary>
    public void BtnTableConfirmEnter()
    {
        if(callback != null)
        {
            callback();
        }
    }

    #endregion

}
