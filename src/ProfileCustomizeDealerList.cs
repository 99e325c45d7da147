/*
 * A dealer option that joins the parent's ToggleGroup. When switched on, it writes its dealer id
 * into StaticData.dealerData.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileCustomizeDealerList : MonoBehaviour {
    public Toggle toggleThis;
    public Image dealerImage;
    private int idDealer;

	public void Init (PokerProfileCustomizeDealerData data, GameObject parentGameObj) {        
        toggleThis.group = parentGameObj.GetComponent<ToggleGroup>();
        idDealer = data.dealerID;     
    }

    /// <summary>
    /// Turning the toggle off changes nothing, so the id of the last option switched on is the one
    /// that stays.
    /// </summary>
    public void ToggleSelected()
    {
        if (toggleThis.isOn)
        {
            StaticData.dealerData.dealerID = idDealer;
            Debug.Log("Dealer ID : " + idDealer + " " + StaticData.dealerData.dealerID);
        }
    }
}
