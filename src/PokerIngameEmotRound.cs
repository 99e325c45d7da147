/*
 * Shows a round menu around another player's profile picture, fills its item and gift slots from
 * StaticData.listTopItem, and forwards taps to the actions passed to Init. The slot contents
 * depend on global state: the game type, the clicked currency and the selected table's tip value.
 * Init stores the player and actions, starts loading the profile picture through CoreAPI, and
 * fills the slots. BtnEmot, BtnItem and BtnMore then pass the chosen slot's emoticon data, or the
 * player, to the stored actions.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class EmotRound
{
    public GameObject thisButton;
    public Image iconEmot;
    public Image iconChip;
    public Text txtPrice;
    public EmoticonData emotData;

    /// <summary>
    /// Shows or hides the slot button along with its icon, chip icon and price text.
    /// </summary>
    public void Enable(bool isEnabled)
    {
        thisButton.SetActive(isEnabled);
        iconEmot.gameObject.SetActive(isEnabled);
        iconChip.gameObject.SetActive(isEnabled);
        txtPrice.gameObject.SetActive(isEnabled);
    }
}

public class PokerIngameEmotRound : MonoBehaviour
{
    public Image profilePicture;

    public List<EmotRound> listGift = new List<EmotRound>();

    public List<EmotRound> listItem = new List<EmotRound>();

    private Action<EmoticonData, PokerPlayerData> gift;
    private Action<PokerPlayerData> more;

    private PokerPlayerData player;

    public void Init(PokerPlayerData data, Action<EmoticonData, PokerPlayerData> actGift, Action<PokerPlayerData> actMore)
    {
        player = data;
        gift = actGift;
        more = actMore;

        StartCoroutine(CoreAPI.instance.LoadImage(player.playerURLProfilePicture, null, profilePicture));
        DisplayFavoriteOtherPlayer();
    }

    void DisplayFavoriteOtherPlayer()
    {
        int listItemCount = listItem.Count;
        // One counter runs across both loops, so gifts continue where items stop. With 3 item
        // slots, 4 gift slots and 5 top items, the items take entries 0 to 2, the gifts take
        // entries 3 and 4, and the last two gift slots are hidden.
        int cntItemTop = 0;

        for (int i = 0; i < listItemCount; i++)
        {
            // In sit-and-go and tournament games every slot is hidden, though the counter still
            // advances.
            if (StaticData.gameType == EnumData.PokerType.sit_n_go || StaticData.gameType == EnumData.PokerType.tournament)
            {
                listItem[i].Enable(false);
            }
            else if(cntItemTop < StaticData.listTopItem.Count)
            {
                listItem[i].Enable(true);
                listItem[i].emotData = StaticData.listTopItem[cntItemTop];
                // Every slot shows the selected table's tip value as its price, not a per-item
                // price.
                listItem[i].txtPrice.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, "" + GlobalUtility.CurrencyFormater(StaticData.selectedTableData.tip_Value));

                // Only silver, gold and diamond are copied into chipType; any other clicked
                // currency leaves the chip type from the data unchanged.
                switch (StaticData.clickedCurrency)
                {
                    case EnumData.CurrencyType.silver:
                        listItem[i].emotData.chipType = EnumData.CurrencyType.silver;
                        break;
                    case EnumData.CurrencyType.gold:
                        listItem[i].emotData.chipType = EnumData.CurrencyType.gold;
                        break;
                    case EnumData.CurrencyType.diamond:
                        listItem[i].emotData.chipType = EnumData.CurrencyType.diamond;
                        break;
                }

                GlobalSystem.instance.SpriteChipFormatter(listItem[i].iconChip, (int)listItem[i].emotData.chipType);
                listItem[i].iconEmot.sprite = AssetManager.instance.LoadSprite(listItem[i].emotData.keywordEmoSprite);
                Debug.Log("Load sprite " + listItem[i].emotData.keywordEmoSprite);
            }
            else
            {
                listItem[i].Enable(false);
            }

            cntItemTop++;
        }

        listItemCount = listGift.Count;

        for (int i = 0; i < listItemCount; i++)
        {
            if (StaticData.gameType == EnumData.PokerType.sit_n_go || StaticData.gameType == EnumData.PokerType.tournament)
            {
                listGift[i].Enable(false);
            }
            else if (cntItemTop < StaticData.listTopItem.Count)
            {
                listGift[i].Enable(true);
                listGift[i].emotData = StaticData.listTopItem[cntItemTop];
                listGift[i].txtPrice.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, "" + GlobalUtility.CurrencyFormater(StaticData.selectedTableData.tip_Value));

                switch (StaticData.clickedCurrency)
                {
                    case EnumData.CurrencyType.silver:
                        listGift[i].emotData.chipType = EnumData.CurrencyType.silver;
                        break;
                    case EnumData.CurrencyType.gold:
                        listGift[i].emotData.chipType = EnumData.CurrencyType.gold;
                        break;
                    case EnumData.CurrencyType.diamond:
                        listGift[i].emotData.chipType = EnumData.CurrencyType.diamond;
                        break;
                }

                GlobalSystem.instance.SpriteChipFormatter(listGift[i].iconChip, (int)listGift[i].emotData.chipType);
                listGift[i].iconEmot.sprite = AssetManager.instance.LoadSprite(listGift[i].emotData.keywordEmoSprite);
            }
            else
            {
                listGift[i].Enable(false);
            }

            cntItemTop++;
        }
    }

    public void BtnEmot(int index)
    {
        // Gift taps are ignored entirely in sit-and-go and tournament games, matching the hidden
        // gift slots, and no tap sound plays either.
        if (StaticData.gameType != EnumData.PokerType.sit_n_go && StaticData.gameType != EnumData.PokerType.tournament)
        {
            GlobalSystem.instance.playSoundTap();
            Debug.Log("Index " + index);

            if (gift != null)
            {
                Debug.Log("List gift count " + listGift.Count);
                // index selects a slot of listGift, not an entry of listTopItem.
                gift(listGift[index].emotData, player);
            }
        }
    }

    /// <summary>
    /// Item taps have no game type check and index into listItem.
    /// </summary>
    public void BtnItem(int index)
    {
        GlobalSystem.instance.playSoundTap();
        if (gift != null)
        {
            gift(listItem[index].emotData, player);
        }
    }

    public void BtnMore()
    {
        GlobalSystem.instance.playSoundTap();
        if (more != null)
        {
            // Passes the player stored by Init.
            more(player);
        }
    }
}
