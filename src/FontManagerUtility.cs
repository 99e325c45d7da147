/*
 * A MonoBehaviour that holds Font references set on the component and swaps the font of a UI Text
 * according to an EnumData.FontTextType value. The static instance is set only in Start, so code
 * using it before that Start runs gets no instance from this component. Each enum case copies the
 * Font field with the same name.
 */
using UnityEngine;
using UnityEngine.UI;

public class FontManagerUtility : MonoBehaviour
{
    /// <summary>
    /// These public fields are serialized by Unity and filled on the component; a field left unset
    /// is copied as null when its case is chosen.
    /// </summary>
    public Font cambria;
    public Font cambriab;
    public Font cambriai;
    public Font cambriaz;

    public Font ebrima;
    public Font ebrimabd;

    public Font fradm;
    public Font georgia;
    public Font georgiab;

    public Font myriadProRegular;
    public Font myriadProSemiBold;
    public Font myriadProBold;
    public Font myriadProBoldItalic;

    public Font robotoMedium;
    public Font robotoBlack;

    /// <summary>
    /// The last component whose Start ran sets this, so with several components in a scene only one
    /// is reachable.
    /// </summary>
    public static FontManagerUtility instance;

    public void Start()
    {
        instance = this;
    }

    /// <summary>
    /// Changes uiText Font depending on the enum Value
    /// </summary>
    /// <param name="sampleText">
    /// Text
    /// </param>
    /// <param name="fontType">
    /// Font Type
    /// </param>
    /// 
    public void ChangeTextFont(Text sampleText, EnumData.FontTextType fontType = EnumData.FontTextType.myriadProRegular)
    {
        // When the caller omits the argument, the default myriadProRegular is used; for example,
        // passing FontTextType.georgiab assigns the georgiab field to sampleText.font.
        switch (fontType)
        {
            case EnumData.FontTextType.cambria:
                {
                    sampleText.font = cambria;
                }
                break;

            case EnumData.FontTextType.cambriab:
                {
                    sampleText.font = cambriab;
                }
                break;

            case EnumData.FontTextType.cambriai:
                {
                    sampleText.font = cambriai;
                }
                break;

            case EnumData.FontTextType.cambriaz:
                {
                    sampleText.font = cambriaz;
                }
                break;

            case EnumData.FontTextType.ebrima:
                {
                    sampleText.font = ebrima;
                }
                break;

            case EnumData.FontTextType.ebrimabd:
                {
                    sampleText.font = ebrimabd;
                }
                break;

            case EnumData.FontTextType.fradm:
                {
                    sampleText.font = fradm;
                }
                break;

            case EnumData.FontTextType.georgia:
                {
                    sampleText.font = georgia;
                }
                break;

            case EnumData.FontTextType.georgiab:
                {
                    sampleText.font = georgiab;
                }
                break;

            case EnumData.FontTextType.myriadProRegular:
                {
                    sampleText.font = myriadProRegular;
                }
                break;

            case EnumData.FontTextType.myriadProSemiBold:
                {
                    sampleText.font = myriadProSemiBold;
                }
                break;

            case EnumData.FontTextType.myriadProBold:
                {
                    sampleText.font = myriadProBold;
                }
                break;

            case EnumData.FontTextType.myriadProBoldItalic:
                {
                    sampleText.font = myriadProBoldItalic;
                }
                break;

            case EnumData.FontTextType.robotoMedium:
                {
                    sampleText.font = robotoMedium;
                }
                break;

            case EnumData.FontTextType.robotoBlack:
                {
                    sampleText.font = robotoBlack;
                }
                break;

            // Any enum value without a case leaves the text's current font unchanged.
            default:
                break;

        }


    }
}
