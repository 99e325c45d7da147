/*
 * Each time this object is enabled, OnEnable swaps the header image through
 * AssetMultilanguageChanger and translates the instruction Text, so both are reapplied on every
 * enable.
 */
using UnityEngine;
using UnityEngine.UI;
 
public class QRMultiLanguage : MonoBehaviour
{
    public Text qrsceneTitle;
    public Text qrsceneInstruct;

    [Header("Header")]
    public Image header;
    public Sprite[] headerSprite;

    private void OnEnable()
    {
        LanguageManager.instance.AssetMultilanguageChanger(header, headerSprite, false);
        LanguageManager.instance.SafeTranslateText(qrsceneInstruct, "qrscene_instruct");
		
    }
}
