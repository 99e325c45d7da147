/*
 * Drives the regular-table lobby. It fetches the table list and shows rows whose blind currency
 * matches the selected toggle. Picking a row fetches that table's channels, and picking a channel
 * stores the choice in StaticData, switches the socket port and waits for a connection before
 * loading Poker. Rows are rebuilt from scratch each time, with created instances tracked so they
 * can be destroyed. A row reporting too few chips opens a confirm offering the shop or spectating.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using EnumData;

public class RegularTableSelectionSystem : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start and cleared in OnDestroy, so it is null before this object starts and
	/// after it is destroyed.
	/// </summary>
	public static RegularTableSelectionSystem instance;

	//components
	public PokerIngameConfirm confirm;

	public GameObject popUp;
	public GameObject popConfirm;

	//Regular
	public ScrollRect scrollRectTable;
	public Transform parentList;
	public GameObject prefabListRegular;

	public GameObject panelChannel;

	public Transform listChannelPrefabParent;
	public GameObject listChannelPrefab;

	public Toggle togSilver;
	public Toggle togGold;
	public Toggle togDiamond;

	private CurrencyType blindType;

	/// <summary>
	/// Holds the table whose row failed the chip check, so choosing to spectate can open its
	/// channels after the confirm closes.
	/// </summary>
	private GameTableData tableDataTmp;

	public List<GameTableData> listTableShow = new List<GameTableData>();
	public List<GameChannelData> listChannelShow = new List<GameChannelData>();
	private List<ListRegular> listCreatedTable = new List<ListRegular>();
	private List<ListChannelRegular> listCreatedChannel = new List<ListChannelRegular>();

	void Start()
	{
		instance = this;

        popUp.SetActive(false);

		//init

		GetGameTableList();
		// Builds rows now from whatever listTableShow already holds; ListTableCallback rebuilds
		// them once table data arrives.
		InitToogleTableRegular();
	}

	void Update()						
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
            // Escape is ignored while the global loading indicator is showing.
            if (GlobalSystem.instance.isLoading)
                return;
            
			if (StaticData.popupState == PopupState.on)
			{
				BtnClosePop();
                GlobalSystem.instance.CloseAllPopup();
			}
			else
			{
				SceneUtility.BackToPreviousScene();
			}
		}
	}
	void OnDestroy()
	{
		instance = null;
	}

	#region callback
	//get list
	public void GetGameTableList()
	{
        ListGameAPI.Instance.SendRequest(ListTableCallback);
	}

	#endregion callback

	//Regular Functions
	public void InitToogleTableRegular()
	{
		panelChannel.SetActive(false);

		// The first toggle that is on wins, in silver, gold, diamond order; if none is on,
		// blindType keeps its previous value.
		if (togSilver.isOn)
		{
			blindType = CurrencyType.silver;
		}
		else if (togGold.isOn)
		{
			blindType = CurrencyType.gold;
		}
		else if (togDiamond.isOn)
		{
			blindType = CurrencyType.diamond;
		}
		StaticData.clickedCurrency = blindType;
		CreateListTable();
	}

	void ClearList()
	{
		int listCount = listCreatedTable.Count;
		for (int i = 0; i < listCount; i++)
		{
			Destroy(listCreatedTable[i].gameObject);
		}
		listCreatedTable.Clear();
	}

	public void CreateListTable()
	{
		ClearList();

		int tableCount = listTableShow.Count;
		for (int i = 0; i < tableCount; i++)
		{
			// Only tables whose blind currency equals the selected one get a row; with gold
			// selected, silver and diamond tables are skipped.
			if (listTableShow[i].blindCurrencyId == blindType)
			{
				GameObject itemCreated = Instantiate(prefabListRegular);
				itemCreated.transform.SetParent(parentList);

				// Resets the local transform after parenting so each row sits at the parent's
				// origin, unrotated and at unit scale.
				itemCreated.transform.localPosition = Vector3.zero;
				itemCreated.transform.localEulerAngles = Vector3.zero;
				itemCreated.transform.localScale = Vector3.one;

                itemCreated.GetComponent<ListRegular>().Init(listTableShow[i], ExecuteTable);
				listCreatedTable.Add(itemCreated.GetComponent<ListRegular>());
			}
		}
		scrollRectTable.horizontalNormalizedPosition = 0;
	}

	public void ExecuteTable(GameTableData data, bool isSuccess)
	{
		// isSuccess comes from the row's Init callback; false leads to the not-enough-chip confirm
		// instead of the channel panel.
		if (isSuccess)
		{
			OpenChannelPanel(data);
		}
		else
		{
			tableDataTmp = data;
			SetConfirmNotEnoughChip();
		}
	}

    /// <summary>
    /// Polls the socket once a second by starting a fresh copy of itself with waited raised by one;
    /// waited runs from 0 to 10, so up to 11 checks over about 11 seconds. A connected check hides
    /// the spinner and loads Poker; the last failed check shows the weak-connection popup.
    /// </summary>
    IEnumerator ExecuteTableDelay(int waited = 0)
    {
        GlobalSystem.instance.ShowLoadingRotation(true);
        yield return new WaitForSeconds(1f);
        if (SocketManager.instance.IsConnected)
        {
            GlobalSystem.instance.ShowLoadingRotation(false);
            SceneUtility.ChangeScene("Poker");
        }
        else if (waited < 10)
        {
            StartCoroutine(ExecuteTableDelay(waited + 1));
        }
        else
        {
            GlobalSystem.instance.ShowLoadingRotation(false);
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "global_weak_connect", string.Empty, GlobalSystem.instance.backToLobby);
        }
    }

	void SetConfirmNotEnoughChip()
	{
		// Marks the popup as open so Escape in Update closes it instead of leaving the scene.
		StaticData.popupState = PopupState.on;
		popUp.SetActive(true);

		confirm.InitMultiLanguage(
			string.Empty, 
			"tableselect_ask_not_enough_chip",
			string.Empty,
			string.Empty,
			ConfirmtoBuy,
			ConfirmToBeSpectator
		);
	}

	void ConfirmtoBuy()
	{
		popUp.SetActive(false);
		SceneUtility.ChangeScene("Shop Big");
	}

	void ConfirmToBeSpectator()
	{
		popUp.SetActive(false);

		OpenChannelPanel(tableDataTmp);
	}

	public void BtnClosePop()
	{
		popUp.SetActive(false);
		popConfirm.SetActive(false);
		StaticData.popupState = PopupState.off;
	}

	public void ListTableCallback(RegularTableSelectionAPIResponse listData)
	{
		if (listData == null)
		{
			Debug.Log("Error getting data");
		}
		else
		{
			// Replaces the whole table list, then rebuilds rows for the current currency; a null
			// reply leaves the old list in place.
			listTableShow = listData.listTable;
			CreateListTable();
		}
	}
	#region panel channel 

	public void OpenChannelPanel(GameTableData data)
	{
		panelChannel.SetActive(true);

		GetChannelList(data);
	}

	public void BtnCloseChannelPanel()
	{
		panelChannel.SetActive(false);
	}

	public void GetChannelList(GameTableData data)
	{
        ListChannelAPI.Instance.SendRequest(data, ListChannelCallback);
	}

	public void ListChannelCallback(List<GameChannelData> channelListData)
	{
		if (channelListData == null)
		{
			Debug.Log("Error getting Channel data");
		}
		else
		{
			listChannelShow = channelListData;
			CreateListChannel();
		}
	}

	public void CreateListChannel()
	{
		ClearChannelList();
		
		int ChannelCount = listChannelShow.Count;
		for (int i = 0; i < ChannelCount; i++)
		{
			GameObject itemCreated = Instantiate(listChannelPrefab);
			itemCreated.transform.SetParent(listChannelPrefabParent);

			itemCreated.transform.localPosition = Vector3.zero;
			itemCreated.transform.localEulerAngles = Vector3.zero;
			itemCreated.transform.localScale = Vector3.one;

            itemCreated.GetComponent<ListChannelRegular>().Init(listChannelShow[i], ExecuteChannel);
			listCreatedChannel.Add(itemCreated.GetComponent<ListChannelRegular>());
		}

		scrollRectTable.verticalNormalizedPosition = 0;
	}

	void ClearChannelList()
	{
		int listCount = listCreatedChannel.Count;
		for (int i = 0; i < listCount; i++)
		{
			Destroy(listCreatedChannel[i].gameObject);
		}
		listCreatedChannel.Clear();
	}

    public void ExecuteChannel(GameChannelData data)
    {
        // The channel's table becomes the selected table with this channel's id written onto it,
        // and its socket url is kept for reconnecting.
        StaticData.selectedTableData = data.gameTableData;
        StaticData.selectedTableData.channelID = data.channelID;
        StaticData.gameType = PokerType.regular;
        StaticData.reconnectGameUrl = data.socketUrl;

        // Outside Staging the socket is pointed at the channel's url before the connection wait
        // starts.
        if (NetworkConfig.runEnvironment != NetworkConfig.EnvironmentType.Staging)
        {
            Debug.Log("Going to Change Port to " + data.socketUrl);
            GlobalSystem.instance.ChangePort(data.socketUrl);
        }

        StartCoroutine(ExecuteTableDelay());
    }

	#endregion
}
