/*
 * Drives the lobby game-type menu. On enable, each of the three mode buttons is shown or hidden by
 * its availability flag, and only shown buttons start their sprite animation. Picking a mode
 * stores it as the global poker type and opens the table-selection panel, which is closed again
 * whenever this menu is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class LobbyGameTypeSelection : MonoBehaviour
{
    public GameObject RegularBtn;
    public GameObject SitnGoBtn;
    public GameObject TournamentBtn;

    public GameObject selectTablePanel;

    public MultipleSpritesheetAnimation btnRegular;
    public MultipleSpritesheetAnimation btnSitNGo;
    public MultipleSpritesheetAnimation btnTournament;

    [Header("Multi Language")]
    public Text titleHeader;
    public Text buttonRegular;
    public Text buttonSitnGo;
    public Text buttonTournament;

    [Header("Header")]
    public Image header;
    public Sprite[] headerSprite;

    /// <summary>
    /// These flags are read only in OnEnable, so changing them takes effect the next time the menu
    /// is enabled.
    /// </summary>
    public bool isAvaiableReg = true;
    public bool isAvaiableSitnGo = true;
    public bool isAvaiableTourn = true;

    private void OnEnable()
    {
        if (isAvaiableReg)
        {
            RegularBtn.SetActive(true);
            btnRegular.Init();
        }
        else
            RegularBtn.SetActive(false);
        if (isAvaiableSitnGo)
        {
            SitnGoBtn.SetActive(true);
            btnSitNGo.Init();
        }
        else
            SitnGoBtn.SetActive(false);
        if (isAvaiableTourn)
        {
            TournamentBtn.SetActive(true);
            btnTournament.Init();
        }
        else
            TournamentBtn.SetActive(false);
        TranslateText();
    }

    private void OnDisable()
    {
        // Closing the table panel here means the menu always reopens showing just the mode
        // buttons.
        CloseTable();
    }

    public void SetGameType(int gameType)
    {
        // The int is cast to EnumData.PokerType without a range check, so for example 1 stores
        // whichever member has the value 1.
        StaticData.gameType = (EnumData.PokerType)gameType;
        OpenTable();
    }

    private void OpenTable()
    {
        selectTablePanel.SetActive(true);
    }

    public void CloseTable()
    {
        selectTablePanel.SetActive(false);
    }

    void TranslateText()
    {
        LanguageManager.instance.AssetMultilanguageChanger(header, headerSprite, false);
    }
}
