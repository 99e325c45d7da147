using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// One lobby event tile. Thumbnails are cached on the shared StaticData.listEventData entry, so
/// each event downloads its image at most once while the cache holds.
/// </summary>
public class ButtonLobbyEvent : MonoBehaviour {
	///<summary>
	///Holder komponen button pada unity
	///</summary>
	Button btn;

	///<summary>
	///Index dari suatu data 
	///</summary>
	int index;

	///<summary>
	///Data class <see cref="EventData"/> yang akan dituju
	///</summary>
	EventData data;

	///<summary>
	///Delegate untuk action button
	///</summary>
	Action<int> action;
	
	///<summary>
	///Image thumbail event
	///</summary>
	public Image thumbnail;

	///<summary>
	///Loading screen dihalaman event
	///</summary>
	public GameObject loading;


	/// <summary>
	/// Initiate data Event, check the sprite first, load thumbnail if no has not load from internet.
	/// </summary>
	/// <param name="indexData">Index data.</param>
	/// <param name="dataEvent">Data event.</param>
	/// <param name="act">Act.</param>
	public void Init(int indexData, EventData dataEvent, Action<int> act){
		index = indexData;
		data = dataEvent;
		action = act;

		// The cache is looked up by index in StaticData.listEventData, not through dataEvent, so
		// index must be valid for that list.
		if (StaticData.listEventData[index].spriteThumbnail != null) {
			thumbnail.sprite = StaticData.listEventData[index].spriteThumbnail;
		} else {
			StartCoroutine(LoadThumbnailEvent(index));			
		}
	}

	/// <summary>
	/// Makro Button event di <see cref="UnityEngine.UI.Button"/> pada Unity
	/// </summary>
	public void ExecuteClick(){
		Debug.Log("Open detail : " + index);
		action(index);
	}

	/// <summary>
	/// On a failed request the cached sprite stays null, so an empty thumbnail is shown and the
	/// next Init tries again.
	/// </summary>
	IEnumerator LoadThumbnailEvent(int index){
		thumbnail.gameObject.SetActive(false);

		if(!loading.activeInHierarchy){
			loading.SetActive(true);
		}
		string urlThumbnail = string.Format("http://{0}/casino/image/event/{1}", NetworkConfig.backendIPAddress, StaticData.listEventData[index].urlThumbnail);
		WWW www = new WWW(urlThumbnail);
		yield return www;
		if (string.IsNullOrEmpty(www.error)) {
			Texture2D texture = www.texture;
			// Pivot (0.5, 0.5) centres the sprite and uses the whole texture.
			Sprite sp = Sprite.Create(texture, new Rect(0,0,texture.width,texture.height), new Vector2(0.5f, 0.5f));
			StaticData.listEventData[index].spriteThumbnail = sp;
		}
		// Disposed only after the texture has been read from the request.
		www.Dispose();

		thumbnail.gameObject.SetActive(true);
		loading.SetActive(false);
		thumbnail.sprite = StaticData.listEventData[index].spriteThumbnail;
	}
}
