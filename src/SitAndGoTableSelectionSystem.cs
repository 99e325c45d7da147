/*
 * Runs the sit-and-go lobby. On start it clears the shared table list and requests open tables for
 * the current member; the parser stores each table and the three coin balances in StaticData, and
 * the callback builds one row per stored table. Picking a row checks the matching balance against
 * entry plus service fee, then opens the table confirm or offers the shop. Confirming records the
 * zone and game type, switches the socket port and polls the connection before loading Poker.
 */
using UnityEngine;

using CasinoMiniJSON;
using System.Collections;
	using System.Collections.Generic;
using EnumData;

public class SitAndGoTableSelectionSystem : MonoBehaviour {

	public SitAndGoTableSelectionPopup popup;

	public GameObject prefabSitAndGo;
	public Transform parentSitAndGo;

	[HideInInspector]
	public List<TableSitAndGo> listCreatedSitAndGo = new List<TableSitAndGo>();

	/// <summary>
	/// The table last picked from the list; read by the balance check and by ConfirmSelected.
	/// </summary>
	GameTableData sagData;

    /// <summary>
    /// Tracks only this scene's table confirm, so Escape knows whether to close it or load the
    /// lobby.
    /// </summary>
    EnumData.PopupState popupState;

	public class channelSitNGo : APIResponse
    {
		public List<GameTableData> data = new List<GameTableData>();
    }

	void Start () 
	{
        // In Development the backend root is replaced before the request below is built, so that
        // request goes to this root.
        if (NetworkConfig.runEnvironment == NetworkConfig.EnvironmentType.Development)
        {
            NetworkConfig.backendRoot = "/sng/api/";
        }

        Debug.Log("CONNECTED TO: " + NetworkConfig.backendRoot);

		// Emptied first because the parser appends to this list; reconnectIsExist is reset to 0 as
		// well.
		StaticData.listTableSitAndGo.Clear();
		StaticData.reconnectIsExist = 0;

		RetrieveListChannelSitNGo();
	}

	public void RetrieveListChannelSitNGo()
	{
		GlobalSystem.instance.ShowLoadingRotation(true);

		APIRequest req = new APIRequest();
		req.apiName = "telvifenOpenGameSitNGo.php";
		req.formData.AddField("memberId", StaticData.playerId);
		
		// response's callbacks
		req.callback = channelSitNGoCallBack;
		req.parser = channelSitNGoResponseParser;

		StartCoroutine(CoreAPI.instance.SendRequestToServer(req));
	}
		
	public void channelSitNGoCallBack(APIResponse response){
        if (response.isError)
        {
			Debug.Log("ERROR: " + response.errorMessage);

			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(
                string.Empty, 
                "global_weak_connect",
                string.Empty, 
                GlobalSystem.instance.backToLobby
            );
        }
        else
        {
            var result = (((channelSitNGo)response));
            
            // The spinner is hidden only on success; the error path shows the weak-connection
            // popup with backToLobby as its action.
            GlobalSystem.instance.ShowLoadingRotation(false);

			// Rows come from StaticData.listTableSitAndGo, which the parser already filled, not
			// from the response's data list.
			CreateSitAndGo();
        }
    }

    public APIResponse channelSitNGoResponseParser(string jsonText)
    {
		channelSitNGo resp = new channelSitNGo();
		Debug.Log("SIT N GO: " + jsonText);

        var dict = Json.Deserialize(jsonText) as Dictionary<string, object>;

        var currencyType = CurrencyType.silver;

			var arrData = dict["arrData"] as List<object>;
			var counter = arrData.Count;

			//new SNG masterValue
			StaticData.listStaticCurrency[0].value = APIUtility.GetLong(dict, "coin_silver");
			StaticData.listStaticCurrency[1].value = APIUtility.GetLong(dict, "coin_gold");
			StaticData.listStaticCurrency[2].value = APIUtility.GetLong(dict, "coin_diamond");

            for (int i=0; i < counter; i++)
            {
				GameTableData itemData = new GameTableData();
				long valueReward = 0;

                var rows = arrData[i] as Dictionary<string, object>;
                
				itemData.zoneID = APIUtility.GetInt(rows, "zone_id");
                // coin_type_id is cast straight to CurrencyType, so the server's numbers must
                // match the enum's values.
                currencyType = (CurrencyType)APIUtility.GetInt(rows, "coin_type_id");

				itemData.tableSocketUrl = APIUtility.GetString(rows, "socket_url");
                itemData.zoneName = APIUtility.GetString(rows, "zone_name");
				itemData.max_Player = APIUtility.GetInt(rows, "max_player");
				itemData.blind_Big = APIUtility.GetInt(rows, "big_blind");
				itemData.blind_Small = APIUtility.GetInt(rows, "small_blind");
				itemData.fee_join = APIUtility.GetLong(rows, "fees");
                itemData.buy_In = APIUtility.GetLong(rows, "buyin");

				itemData.listRewards.Clear();//re-set

				// Service fee is 10% of the entry fee and the prize strings are 45%, 25% and 15%
				// of seven entry fees, each truncated; fee_join 1000 gives fee_service 100 and
				// prizes 3150, 1750 and 1050.
				itemData.fee_service = (long)(0.1 * itemData.fee_join);
				valueReward = (long)(itemData.fee_join * 7L * 0.45);
				itemData.listRewards.Add("" + GlobalUtility.CurrencyFormater(valueReward));
                valueReward = (long)(itemData.fee_join * 7L * 0.25);
                itemData.listRewards.Add("" + GlobalUtility.CurrencyFormater(valueReward));
                valueReward = (long)(itemData.fee_join * 7L * 0.15);
                itemData.listRewards.Add("" + GlobalUtility.CurrencyFormater(valueReward));

                // One currency drives blind, fee and reward alike.
                itemData.blindCurrencyId = currencyType;
                itemData.feeCurrencyId = currencyType;
                itemData.rewardCurrencyId = currencyType;
                
				StaticData.listTableSitAndGo.Add(itemData);
				resp.data.Add(itemData);
            }

		// Refreshes the HUD after all three balances are overwritten.
		HUDSystem.instance.SetChips();

		return resp;
    }

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if(popupState == PopupState.on)
			{
				HidePopupTableConfirm();
				GlobalSystem.instance.CloseAllPopup();
			}
			else
			{
				Application.LoadLevel("Lobby");
			}
		}
	}

	#region list

	void ClearList()
	{
		int listCount = listCreatedSitAndGo.Count;

		for(int i = 0; i < listCount; i++)
		{
			Destroy(listCreatedSitAndGo[i].gameObject);
		}
		listCreatedSitAndGo.Clear();
	}

	void CreateSitAndGo()
	{
		// Cancels any Invoke pending on this component, such as a goToPoker scheduled by
		// changeTableDelay, before rows are rebuilt.
		CancelInvoke();
		ClearList();

		int listCount = StaticData.listTableSitAndGo.Count;
		GameObject prefabCreated = null;

		for(int i = 0; i < listCount; i++)
		{
			prefabCreated = Instantiate(prefabSitAndGo);

			prefabCreated.transform.SetParent(parentSitAndGo);

			prefabCreated.transform.localPosition = Vector3.zero;
			prefabCreated.transform.localEulerAngles = Vector3.zero;
			prefabCreated.transform.localScale = Vector3.one;
			
			prefabCreated.GetComponent<TableSitAndGo>().Init(StaticData.listTableSitAndGo[i], SelectedSitAndGo);

			listCreatedSitAndGo.Add(prefabCreated.GetComponent<TableSitAndGo>());
		}
	}

	void SelectedSitAndGo(GameTableData data)
	{
		sagData = data;
		ShowPopupTableConfirm();
	}

	#endregion list

	#region popup
	public void ShowPopupTableConfirm()
	{
		long currencyBalance = 0;
        // A currency other than the three leaves the balance at 0, so the check below passes only
        // if the fees sum to 0 or less.
        switch(sagData.blindCurrencyId)
        {
            case CurrencyType.silver: currencyBalance = StaticData.listStaticCurrency[0].value;	break;

            case CurrencyType.gold: currencyBalance = StaticData.listStaticCurrency[1].value;	break;

            case CurrencyType.diamond: currencyBalance = StaticData.listStaticCurrency[2].value;	break;
        }
        Debug.Log("value: " + currencyBalance);
        
		// The balance must cover entry plus service fee; fee_join 1000 with fee_service 100 needs
		// at least 1100.
		if(currencyBalance >= (sagData.fee_join + sagData.fee_service))
		{
            popupState = PopupState.on;
			popup.ShowTableConfirm(sagData, ConfirmSelected);
		}
		else
		{
			GlobalSystem.instance.SetPopupConfirm(
				"Whoops",
				"Insufficient coins. Go to shop?",
				goToShop
			);
		}
	}

	public void HidePopupTableConfirm()
	{
        popupState = PopupState.off;
		popup.HideTableConfirm();
	}
	#endregion popup

	#region confirm
	void ConfirmSelected()
	{
		Debug.Log("ENTER THIS TABLE " + sagData.zoneID);
		//to temporarly store zoneID of Selected SNG table
		StaticData.zoneIdSNG = sagData.zoneID;

		StaticData.gameType = PokerType.sit_n_go;

		// Outside Staging the socket is pointed at the table's url before the connection wait
		// begins.
		if (NetworkConfig.runEnvironment != NetworkConfig.EnvironmentType.Staging)
		{
			Debug.Log("Going to Change Port to " + sagData.tableSocketUrl);
			GlobalSystem.instance.ChangePort("" + sagData.tableSocketUrl);
		}

		StartCoroutine(changeTableDelay());
	}

	public void goToShop()
	{
		SceneUtility.ChangeScene("Shop Big");
	}

	public void goToPoker()
	{
		GlobalSystem.instance.ShowLoadingRotation(false);
		SceneUtility.ChangeScene("Poker");
	}

	/// <summary>
	/// Checks the socket once a second, restarting itself with waited plus one, for up to 11
	/// checks. On success goToPoker runs one second later to hide the spinner and load Poker; after
	/// the last failed check the weak-connection popup appears.
	/// </summary>
	IEnumerator changeTableDelay(int waited = 0)
	{
		GlobalSystem.instance.ShowLoadingRotation(true);
		yield return new WaitForSeconds(1f);
		if(SocketManager.instance.IsConnected)
		{
			Invoke("goToPoker", 1);
		}
		else if (waited < 10)
		{
			StartCoroutine(changeTableDelay(waited + 1));
		}
		else
		{
			GlobalSystem.instance.ShowLoadingRotation(false);
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "global_weak_connect", string.Empty, GlobalSystem.instance.backToLobby);
		}
	}
	#endregion confirm

	public void BtnPrevious()
	{
		Debug.Log("PREVIOUS");
	}

	public void BtnNext()
	{
		Debug.Log("NEXT");
	}
}
