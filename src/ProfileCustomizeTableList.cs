/*
 * A table option inside the parent's ToggleGroup. Init stores its table id, and switching the
 * toggle on writes that id into StaticData.tableData.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileCustomizeTableList : MonoBehaviour {
    public Toggle toggleThis;
    public Image tableImage;

    private int idTable;

    public void Init (PokerProfileCustomizeTableData data, GameObject parentGameObj) {
        toggleThis.group = parentGameObj.GetComponent<ToggleGroup>();
        idTable = data.tableID;
    }

    /// <summary>
    /// Switching off does nothing, so the group's newly selected item sets the id.
    /// </summary>
    public void ToggleSelected()
    {         
        if (toggleThis.isOn)
        {
            StaticData.tableData.tableID = idTable;
            Debug.Log("Table ID : " + idTable + " " +StaticData.tableData.tableID);
        }       
    }
}
