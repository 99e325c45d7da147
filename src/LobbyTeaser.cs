/*
 * Hands the coming-soon image and its sprite set to LanguageManager's multilanguage changer once,
 * on Start.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LobbyTeaser : MonoBehaviour
{
    [Header("Coming Soon")]
    public Image comingSoon;
    public Sprite[] comingSoonSprite;

    void Start () 
    {
        TranslateText();
    }

    void TranslateText()
    {
        LanguageManager.instance.AssetMultilanguageChanger(comingSoon, comingSoonSprite, false);
    }
}
