/*
 * Builds a scrollable set of emoticon buttons for a given player, one per entry in
 * StaticData.listEmotItem, and forwards a tapped emoticon together with that player to the action
 * passed to Init.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PokerIngameEmotRectangular : MonoBehaviour
{

    public ArrowRectScroll arrowScrollScript;
    public GameObject prefabEmot;
    public Transform parentEmot;

    public List<ListEmot> listEmot = new List<ListEmot>();

    private Action<EmoticonData, PokerPlayerData> emot;

    private PokerPlayerData player;

    public void Init(PokerPlayerData data, Action<EmoticonData, PokerPlayerData> actEmot)
    {
        player = data;
        emot = actEmot;

        CreateEmot();
    }

    void CreateEmot()
    {
        GameObject newEmot = null;

        int listEmotCount = listEmot.Count;

        for (int i = 0; i < listEmotCount; i ++)
        {
            // Old entries are destroyed and the list is cleared before rebuilding, so repeated
            // Init calls do not pile up buttons.
            Destroy(listEmot[i].gameObject);
        }

        listEmot.Clear();

        listEmotCount = StaticData.listEmotItem.Count;

        Debug.Log("Emot Item count " + listEmotCount);

        for (int i = 0; i < listEmotCount; i++)
        {
            newEmot = Instantiate(prefabEmot);
            newEmot.transform.SetParent(parentEmot);
            // SetParent keeps the world transform, so the local position, rotation and scale are
            // reset to place the new button at the parent's origin at normal size.
            newEmot.transform.localPosition = Vector3.zero;
            newEmot.transform.localEulerAngles = Vector3.zero;
            newEmot.transform.localScale = Vector3.one;
            newEmot.GetComponent<ListEmot>().Init(StaticData.listEmotItem[i], BtnEmot);
            listEmot.Add(newEmot.GetComponent<ListEmot>());
        }

        arrowScrollScript.InitDirArrow();
    }

    public void BtnEmot(EmoticonData eData)
    {
        GlobalSystem.instance.playSoundTap();

        if (emot != null)
        {
            emot(eData, player);
        }
    }
}
