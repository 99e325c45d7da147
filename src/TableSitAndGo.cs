/*
 * Fills a table listing entry from GameTableData as white text: name, player count, reward and fee
 * chip icons, per-rank rewards, join fee and service fee. Init keeps the data and callback so that
 * BtnSelect can play the tap sound and pass the same data back to the caller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TableSitAndGo : MonoBehaviour
	{
	public Image iconBackground;
	public Image iconChipReward;
	public Image iconChipFee;

	public Text txtTableName;
	public Text txtMaxPlayer;
	public Text txtTitleReward;
	public Text txtTitleFee;
	public Text txtRegistration;
	public Text txtService;

	public List<Text> listRankReward = new List<Text>();

	GameTableData sagData;
	Action<GameTableData> callback;

	public void Init(GameTableData data, Action<GameTableData> act)
		{
		sagData = data;
		callback = act;

		string tempValue = string.Empty;
		tempValue = sagData.zoneName;
		txtTableName.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, tempValue);
		// The player count gets the suffix " Person", so 6 becomes "6 Person".
		tempValue = sagData.max_Player.ToString() + " Person";
		txtMaxPlayer.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, tempValue);

		GlobalSystem.instance.SpriteChipFormatter(iconChipReward, (int)sagData.rewardCurrencyId);
		GlobalSystem.instance.SpriteChipFormatter(iconChipFee, (int)sagData.feeCurrencyId);

		//Rankings
		int tempCount = sagData.listRewards.Count;
		// Ranks are numbered from 1, so listRewards[0] shows as "Rank 1 " followed by that reward.
		// listRankReward needs at least as many Text entries as there are rewards, or the index
		// goes out of range.
		for(int i = 0; i < tempCount; i++)
			{
			tempValue = "Rank " + (i + 1) + " " + sagData.listRewards[i];
			listRankReward[i].text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, tempValue);
			}

		tempValue = GlobalUtility.CurrencyFormater(sagData.fee_join);
		txtRegistration.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, tempValue);
		tempValue = "Service " + GlobalUtility.CurrencyFormater(sagData.fee_service);
		txtService.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, tempValue);
		}

	public void BtnSelect()
		{
		GlobalSystem.instance.playSoundTap();
		if(callback != null)
			callback(sagData);
		}
	}
