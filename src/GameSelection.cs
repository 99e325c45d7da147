/*
 * Keeps the game passed to Init and, on selection, records it as the shared choice before loading
 * the poker scene.
 */
using UnityEngine;

public class GameSelection : MonoBehaviour {

    private GameAvailableData data;

    public void Init(GameAvailableData newData)
    {
        data = newData;
    }

    public void SelectGame()
    {
        // Init must run first, or data stays null and reading gameID on the next line throws.
        StaticData.gameSelectedSummary.selectedGame = data;
        Debug.Log(StaticData.gameSelectedSummary.selectedGame.gameID);
        Application.LoadLevel("Poker 7 Seat");
    }
}
