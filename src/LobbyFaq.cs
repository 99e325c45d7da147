/*
 * Sets up the FAQ panel's localized content once, in Start: the header image is swapped to the
 * current language's sprite and the FAQ text is filled from the "FAQ" key.
 */
using UnityEngine;
using UnityEngine.UI;

public class LobbyFaq : MonoBehaviour
{
    [Header("Multi Langugage")]
    public Text titleHeader;
    public Text faqText;

    [Header("Header")]
    public Image header;
    public Sprite[] headerSprite;

    // Use this for initialization
    void Start()
    {
        TranslateText();
    }

    void TranslateText()
    {
        LanguageManager.instance.AssetMultilanguageChanger(header, headerSprite, false);
        LanguageManager.instance.SafeTranslateText(faqText, "FAQ");
    }
}
