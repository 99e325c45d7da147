/*
 * Translates three button labels once in Start by passing each Inspector-assigned Text, with its
 * key, to LanguageManager.instance.SafeTranslateText.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameTypeMultiLanguage : MonoBehaviour {
    public Text gametypeBtnReg;
    public Text gametypeBtnSitngo;
    public Text gametypeBtnTourn;

    // Use this for initialization
    void Start () {
        LanguageManager.instance.SafeTranslateText(gametypeBtnReg, "gametype_btn_reg");
        LanguageManager.instance.SafeTranslateText(gametypeBtnSitngo, "gametype_btn_sitngo");
        LanguageManager.instance.SafeTranslateText(gametypeBtnTourn, "gametype_btn_tourn");
    }
}
