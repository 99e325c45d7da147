/*
 * Localizes the lobby's game-switch panel. On Start it asks the shared LanguageManager instance to
 * set the header and coming-soon images from their sprite arrays for the current language.
 * CreateGameSelection fills parentList with one GameSelection entry for each game in
 * StaticData.listGameAvailableData whose isAvailable flag is set.
 */
using UnityEngine;
using UnityEngine.UI;


public class LobbySwitchGame : MonoBehaviour
{
    public Transform parentList;

    public GameObject prefabGameSelection;

    [Header("Multi Langugage")]
    public Text titleHeader;

    public Text textComingSoon;

    [Header("Header")]
    public Image header;

    public Sprite[] headerSprite;

    [Header("Coming Soon")]
    public Image comingSoon;
    public Sprite[] comingSoonSprite;

    void Start()
    {
        TranslateText();
    }

    void CreateGameSelection()
    {
        int countList = StaticData.listGameAvailableData.Count;

        for (int i = 0; i < countList; i++)
        {
            if(StaticData.listGameAvailableData[i].isAvailable)
            {
                GameObject gameSelect = Instantiate(prefabGameSelection);

                // SetParent keeps the world transform by default, so the local position, rotation
                // and scale are reset afterwards to keep the entry from being offset or scaled
                // inside the list.
                gameSelect.transform.SetParent(parentList);
                gameSelect.transform.localPosition = Vector3.zero;
                gameSelect.transform.localEulerAngles = Vector3.zero;
                gameSelect.transform.localScale = Vector3.one;

                gameSelect.GetComponent<GameSelection>().Init(StaticData.listGameAvailableData[i]);
            }            
        }
    }

    void TranslateText()
    {
        LanguageManager.instance.AssetMultilanguageChanger(header, headerSprite);

        LanguageManager.instance.AssetMultilanguageChanger(comingSoon, comingSoonSprite);
    }

    
}
