/*
 * Lets the player pick a UI language. On Start it swaps the header sprite and fills the four
 * button labels from translation keys, and ChangeLanguage forwards the chosen index to
 * LanguageManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class LobbyLanguageSelection : MonoBehaviour {

    [Header("Multi Langugage")]
    public Text titleHeader;
    public Text btnEng;
    public Text btnInd;
    public Text btnChnSmp;
    public Text btnChnTrad;

    [Header("Header")]
    public Image header;
    public Sprite[] headerSprite;

    // Use this for initialization
    void Start () {
        TranslateText();
    }
    
    /// <summary>
    /// The int is passed through unchanged; LanguageManager decides which language it stands for.
    /// </summary>
    public void ChangeLanguage(int language)
	{
        Debug.Log("Change Language to : " + language);
		LanguageManager.instance.ChangeLanguage (language);
	}

    #region Translate Text

    void TranslateText()
    {

        LanguageManager.instance.AssetMultilanguageChanger(header, headerSprite, false);

        LanguageManager.instance.SafeTranslateText (btnEng, "lang_btn_eng");
        LanguageManager.instance.SafeTranslateText (btnInd, "lang_btn_ind");
        LanguageManager.instance.SafeTranslateText (btnChnSmp, "lang_chn_simp");
        LanguageManager.instance.SafeTranslateText (btnChnTrad, "lang_chn_trad");

    }

    #endregion

}
