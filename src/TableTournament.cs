/*
 * Fills one tournament entry from a GameTableData and returns that data when the entry is tapped.
 * Init stores the data and the callback, sets the reward and fee chip icons from their currency
 * ids, and writes name, player count, rewards, times and fee as coloured text. BtnSelect plays the
 * tap sound and passes the stored data to the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TableTournament : MonoBehaviour
	{
	public Image chipRewards;
	public Image chipFees;

	public Text tableName;
	public Text totalPerson;
	public Text registrationTime;
	public Text tournamentTime;
	public Text tournamentFee;
	public Text reward;

	GameTableData tourData;
	Action<GameTableData> callback;

	public void Init(GameTableData data, Action<GameTableData> act)
		{
		tourData = data;
		callback = act;

		string tempValue = string.Empty;

		GlobalSystem.instance.SpriteChipFormatter(chipRewards, (int)tourData.rewardCurrencyId);
		GlobalSystem.instance.SpriteChipFormatter(chipFees, (int)tourData.feeCurrencyId);

		tempValue = string.Empty + tourData.zoneName;
		tableName.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, tempValue);
		tempValue = tourData.max_Player + " Person";
		totalPerson.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, tempValue);

		// Rewards are joined one per line, with a newline before each after the first; an empty
		// list leaves the text blank.
		int tempCount = tourData.listRewards.Count;
		reward.text = string.Empty;
		for(int i = 0; i < tempCount; i++)
			{
			tempValue = string.Empty + tourData.listRewards[i];
			reward.text += (i > 0 ? "\n" : string.Empty) + GlobalUtility.ColorTextConverter(EnumData.ColorTextType.lightGold, tempValue);
			}

		tempValue = string.Empty + tourData.timeRegistration;
		registrationTime.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.lightGold, tempValue);
		tempValue = string.Empty + tourData.timeTournament;
		tournamentTime.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.lightGold, tempValue);
		tempValue = string.Empty + GlobalUtility.CurrencyFormater(tourData.fee_join);
		tournamentFee.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.lightGold, tempValue);
		}

	public void BtnSelect()
		{
		GlobalSystem.instance.playSoundTap();
		// Without a prior Init the callback is null, so the tap only plays the sound.
		if(callback != null)
			callback(tourData);
		}
	}
