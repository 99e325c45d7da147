using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using Object = System.Object;

/// <summary>
/// Contains methods that can be used throughout the game.
/// </summary>
public class GlobalUtility
{
    /// <summary>
    /// Stores player_data to persistent data.
    /// </summary>
    public static void SaveData()
    {
        string filePath = Path.Combine(Application.persistentDataPath, StaticData.dataPath);
        PlayerData playerData = new PlayerData();

        playerData.sessionID = StaticData.apiSession;
        playerData.playerId = StaticData.playerId;
        playerData.playerEmail = StaticData.userMail;
        playerData.playerName = StaticData.userName;
        // These fields must stay in step with the ones restored in LoadData. The whole file is
        // overwritten on each save.
        playerData.playerCurrency = StaticData.listStaticCurrency;

        string json = JsonUtility.ToJson(playerData);
        File.WriteAllText(filePath, json);
    }

    /// <summary>
    /// Loads player_data from a path.
    /// </summary>
    public static void LoadData()
    {
        string filePath = Path.Combine(Application.persistentDataPath, StaticData.dataPath);
        PlayerData playerData = new PlayerData();

        // With no save file, every StaticData field keeps its current value.
        if (File.Exists(filePath))
        {
            string json = File.ReadAllText(filePath);
            // JsonUtility throws ArgumentException on malformed JSON. The catch turns that into
            // null, so a corrupt file leaves StaticData unchanged instead of crashing.
            try
            {
                playerData = JsonUtility.FromJson<PlayerData>(json);
            }
            catch (ArgumentException)
            {
                playerData = null;
            }

            if (playerData != null)
            {
                StaticData.apiSession = playerData.sessionID;
                StaticData.playerId = playerData.playerId;
                StaticData.userMail = playerData.playerEmail;
                StaticData.userName = playerData.playerName;
                StaticData.listStaticCurrency = playerData.playerCurrency;
            }
        }
    }

    /// <summary>
    /// Rounds the value to the nearest multiple of the fraction
    /// </summary>
    /// <param name="value">The original value.</param>
    /// <param name="fraction">The fraction.</param>
    public static long RoundToNearestFraction(float value, long fraction)
    {
        // The division runs in float, then rounds to the nearest multiple. For example, 1234 with
        // fraction 100 gives 12.34, which rounds to 12 and returns 1200. Mathf.RoundToInt sends an
        // exact half to the even integer, so 1250 also gives 1200.
        return Mathf.RoundToInt(value / fraction) * fraction;
    }

    public static List<CurrencyData> ParseCurrencyData(List<Object> currencies)
    {
        List<CurrencyData> parsedCurrencies = new List<CurrencyData>();

        for (int i = 0; i < currencies.Count; i++)
        {
            // Each element is expected to be a dictionary holding "currencyId" and "chip". Output
            // order follows input order.
            Dictionary<string, Object> data = currencies[i] as Dictionary<string, Object>;

            CurrencyData currency = new CurrencyData();

            currency.id = APIUtility.GetInt(data, "currencyId");
            currency.value = APIUtility.GetLong(data, "chip");

            parsedCurrencies.Add(currency);
        }

        return parsedCurrencies;
    }

    public static UnityEngine.Object[] LoadTexturePack(string path)
    {
        UnityEngine.Object[] theObjects = null;
        // A null or empty path returns null without calling Resources.LoadAll, so callers must
        // handle a null pack.
        if (!string.IsNullOrEmpty(path))
        {
            theObjects = Resources.LoadAll(path);
        }

        return theObjects;
    }

    /// <summary>
    /// Load a sprite from texture pack using sprite name.
    /// </summary>
    /// <param name="texturePack">The loaded texture pack.</param>
    /// <param name="spriteName">The name of the sprite.</param>
    /// <returns>The loaded sprite</returns>
    public static Sprite LoadSpriteFromTexturePack(UnityEngine.Object[] texturePack, string spriteName)
    {
        Sprite theSprite = null;
        if (texturePack != null)
        {
            for (int i = 0; i < texturePack.Length; i++)
            {
                // The match is the first object whose name is exactly equal, case-sensitive. That
                // object must be a Sprite, or the cast throws. Returns null when the pack is null
                // or nothing matches.
                if (texturePack[i].name.Equals(spriteName))
                {
                    theSprite = (Sprite)texturePack[i];
                    break;
                }
            }
        }
        return theSprite;
    }

    /// <summary>
    /// Scales the original texture to a target size.
    /// </summary>
    /// <param name="source">The original texture.</param>
    /// <param name="targetWidth">The target width.</param>
    /// <param name="targetHeight">The target height.</param>
    /// <returns>The scaled texture from the original texture</returns>
    public static Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
    {
        Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, true);
        Color[] rpixels = result.GetPixels(0);
        // Both factors cancel, so incX is always 1 / targetWidth and incY is 1 / targetHeight, the
        // normalized step per target pixel.
        float incX = (1.0f / source.width) * ((float)source.width / targetWidth);
        float incY = (1.0f / source.height) * ((float)source.height / targetHeight);
        for (int px = 0; px < rpixels.Length; px++)
        {
            // The flat index is row-major: with targetWidth 4, px 6 gives column 2 and row 1, so
            // it samples u = 0.5, v = 0.25 of targetHeight 4. Samples fall on pixel edges, not
            // centres, and the source must be readable.
            rpixels[px] = source.GetPixelBilinear(incX * ((float)px % targetWidth), incY * Mathf.Floor(px / targetWidth));
        }
        result.SetPixels(rpixels, 0);
        // Apply uploads the pixels and, since the texture was created with mipmaps, rebuilds them.
        result.Apply();
        return result;
    }

    /// <summary>
    /// Changes the format of the texture
    /// </summary>
    /// <param name="source">The original texture</param>
    /// <param name="format">The new texture format</param>
    /// <returns>The texture with its format changed</returns>
    public static Texture2D ChangeTextureFormat(Texture2D source, TextureFormat format)
    {
        Texture2D result = new Texture2D(source.width, source.height, format, true);
        result.SetPixels(source.GetPixels());
        result.Apply();
        return result;
    }

    /// <summary>
    /// Converts a string with its text color set to a different color.
    /// </summary>
    /// <param name="color">Color type.</param>
    /// <param name="text">String text to be modified.</param>
    /// <returns>The modified string with given text color</returns>
    public static string ColorTextConverter(EnumData.ColorTextType color, string text)
    {
        string convertedText = string.Empty;

        switch (color)
        {
            case EnumData.ColorTextType.white:
                {
                    convertedText = "<color=#FFFFFF>" + text + "</color>";
                }
                break;

            case EnumData.ColorTextType.gold:
                {
                    convertedText = "<color=#FFCA43>" + text + "</color>";
                }
                break;

            case EnumData.ColorTextType.lightGold:
                {
                    convertedText = "<color=#FFE399>" + text + "</color>";
                }
                break;

            case EnumData.ColorTextType.green:
                {
                    convertedText = "<color=#00FF43>" + text + "</color>";
                }
                break;
            case EnumData.ColorTextType.blue:
                {
                    convertedText = "<color=#00B1FF>" + text + "</color>";
                }
                break;

            case EnumData.ColorTextType.red:
                {
                    convertedText = "<color=#FF1E00>" + text + "</color>";
                }
                break;

            case EnumData.ColorTextType.orange:
                {
                    // This case uses an eight-digit tag that includes alpha. The other cases use
                    // six digits.
                    convertedText = "<color=#FF9800FF>" + text + "</color>";
                }
                break;

            case EnumData.ColorTextType.darkGreen:
                {
                    convertedText = "<color=#2B516D>" + text + "</color>";
                }
                break;

            case EnumData.ColorTextType.gray:
                {
                    convertedText = "<color=#414042>" + text + "</color>";
                }
                break;

            case EnumData.ColorTextType.darkblue:
                {
                    convertedText = "<color=#0E1121>" + text + "</color>";
                }
                break;
        }

        // An enum value with no case returns an empty string, not the original text.
        return convertedText;
    }

    /// <summary>
    /// Converts the rank number to its correct format.
    /// </summary>
    /// <param name="rank">Player's rank.</param>
    /// <returns>The converted string format of the rank number</returns>
    /// <example>
    /// (Input) 1 -> (Output) 1st
    /// (Input) 2 -> (Output) 2nd
    /// (Input) 3 -> (Output) 3rd
    /// (Input) 4 -> (Output) 4th
    /// </example>
    public static string RankConverter(int rank)
    {
        string convertedRank = string.Empty;

        // The % 100 checks send 11, 12 and 13 (and 111, 212, and so on) to "th", while 21 gives
        // "21st". A negative rank has a negative remainder, so it always gets "th".
        if (rank % 10 == 1 && rank % 100 != 11)
        {
            convertedRank = string.Empty + rank + "st";
        }
        else if (rank % 10 == 2 && rank % 100 != 12)
        {
            convertedRank = string.Empty + rank + "nd";
        }
        else if (rank % 10 == 3 && rank % 100 != 13)
        {
            convertedRank = string.Empty + rank + "rd";
        }
        else
        {
            convertedRank = string.Empty + rank + "th";
        }

        return convertedRank;
    }

    /// <summary>
    /// Converts the play time in seconds to the (0H 0M 0S) format
    /// </summary>
    /// <param name="playtime">The play time in seconds.</param>
    /// <returns>The converted string format of the play time</returns>
    public static string TimeConverter(long playtime)
    {
        string convertedSeconds;
        long hours = playtime / 3600;
        // Hours are not capped at 24. For example, 3725 seconds gives "1H 2M 5S" and 90000 gives
        // "25H 0M 0S".
        long minutes = (playtime % 3600) / 60;
        long seconds = playtime % 60;

        convertedSeconds = hours + "H" + " " + minutes + "M" + " " + seconds + "S";

        return convertedSeconds;
    }

    /// <summary>
    /// Converts the chips in numbers to its Q,T,B,M or K letter format from BIG to SMALL number.
    /// </summary>
    /// <param name="chips">The chip value.</param>
    /// <returns>The converted string format of chips</returns>
    public static string CurrencyFormater(long chips)
    {
        string convertedChips = string.Empty;

        // The thresholds are tested from largest to smallest, so each value takes the biggest
        // suffix it reaches. "0.##" keeps at most two decimals and drops trailing zeros: 1,234,567
        // gives "1.23M" and 2,000,000 gives "2M". Negative values match no threshold and fall to
        // the plain format.
        double input = chips;

        if (input >= 1000000000000000)
        {
            convertedChips = (input / 1000000000000000).ToString("0.##") + "Q";
        }
        else if (input >= 1000000000000)
        {
            convertedChips = (input / 1000000000000).ToString("0.##") + "T";
        }
        else if (input >= 1000000000)
        {
            convertedChips = (input / 1000000000).ToString("0.##") + "B";
        }
        else if (input >= 1000000)
        {
            convertedChips = (input / 1000000).ToString("0.##") + "M";
        }
        else if (input >= 1000)
        {
            convertedChips = (input / 1000).ToString("0.##") + "K";
        }
        else
        {
            // Values below 1000 show as whole numbers. The group separator comes from the current
            // culture.
            convertedChips = input.ToString("#,0");
        }

        return convertedChips;
    }

    public static string CurrencyDetailedFormater(long chips)
    {
        string convertedChips = string.Empty;

        // Shows every digit, grouped by the current culture, for example "1,234,567".
        convertedChips = chips.ToString("#,0");

        return convertedChips;
    }

    /// <summary>
    /// Gets the conversion ratio from one currency to another.
    /// </summary>
    /// <param name="fromCurrencyId">The id of the original currency.</param>
    /// <param name="toCurrencyId">The id of the currency to be converted to.</param>
    /// <returns>The ratio between the two currencies</returns>
    public static float CurrencyConverter(int fromCurrencyId, int toCurrencyId)
    {
        // Only the entry for this exact direction is used. A from→to ratio does not stand in for
        // to→from.
        RatioData ratioData = StaticData.initialData.listRatio.Find(x => x.fromCurrencyId == fromCurrencyId && x.toCurrencyId == toCurrencyId);
        return ratioData.ratio;
    }

    public static void ListCurrencyLoopConverter()
    {

    }

    /// <summary>
    /// Save User Setting BGM to PlayerPrefs
    /// </summary>
    /// <param name="settingBGM">settingBGM value</param>
    public static void SaveSettingBGM(bool settingBGM)
    {
        PlayerPrefs.SetInt("isOnBGM", settingBGM ? 1 : 0);
    }

    /// <summary>
    /// Save User Setting SFX to PlayerPrefs
    /// </summary>
    /// <param name="settingSFX">settingSFX value</param>
    public static void SaveSettingSFX(bool settingSFX)
    {
        PlayerPrefs.SetInt("isOnSFX", settingSFX ? 1 : 0);
    }

    /// <summary>
    /// Save User Setting Vibration to PlayerPrefs
    /// </summary>
    /// <param name="settingVibration">settingVibration value</param>
    public static void SaveSettingVibration(bool settingVibration)
    {
        PlayerPrefs.SetInt("isOnVibration", settingVibration ? 1 : 0);
    }

    /// <summary>
    /// Save User Setting Effect to PlayerPrefs
    /// </summary>
    /// <param name="settingEffect">settingEffect value</param>
    public static void SaveSettingEffect(bool settingEffect)
    {
        PlayerPrefs.SetInt("isOnEffect", settingEffect ? 1 : 0);
    }

    /// <summary>
    /// Save User Setting Notification to PlayerPrefs
    /// </summary>
    /// <param name="settingNotif">settingNotification value</param>
    public static void SaveSettingNotification(bool settingNotif)
    {
        PlayerPrefs.SetInt("isOnNotif", settingNotif ? 1 : 0);
    }

    /// <summary>
    /// Load User Setting BGM value from PlayerPrefs
    /// </summary>
    public static bool LoadSettingBGM()
    {
        // GetInt returns 0 for a key that was never saved, so every setting reads as off until
        // first saved. Any nonzero value reads as on. The keys must match the ones in the Save
        // methods.
        return PlayerPrefs.GetInt("isOnBGM") == 0 ? false : true;
    }

    /// <summary>
    /// Load User Setting SFX value from PlayerPrefs
    /// </summary>
    public static bool LoadSettingSFX()
    {
        return PlayerPrefs.GetInt("isOnSFX") == 0 ? false : true;
    }

    /// <summary>
    /// Load User Setting Vibration value from PlayerPrefs
    /// </summary>
    public static bool LoadSettingVibration()
    {
        return PlayerPrefs.GetInt("isOnVibration") == 0 ? false : true;
    }

    /// <summary>
    /// Load User Setting Effect value from PlayerPrefs (ON/OFF)
    /// </summary>
    public static bool LoadSettingEffect()
    {
        return PlayerPrefs.GetInt("isOnEffect") == 0 ? false : true;
    }

    /// <summary>
    /// Load User Setting Notification value from PlayerPrefs
    /// </summary>
    public static bool LoadSettingNotification()
    {
        return PlayerPrefs.GetInt("isOnNotif") == 0 ? false : true;
    }

    /// <summary>
    /// Log debug if the build is allowed for debugging
    /// </summary>
    /// <param name="text">
    /// Text to be logged
    /// </param>
    public static void DebugLog(string text)
    {
        // Logging needs both a debug build and StaticData.allowDebugging. A release build never
        // logs.
        if (Debug.isDebugBuild)
        {
            if (StaticData.allowDebugging)
            {
                Debug.Log(text);
            }
        }
    }

    /// <summary>
    /// Truncates the given string to max character
    /// </summary>
    /// <param name="text">Given String</param>
    public static string TruncateString(string text, int maxCharacter)
    {
        // Text longer than maxCharacter becomes maxCharacter characters plus "...", so "abcdefgh"
        // with 5 gives "abcde...". Text of exactly maxCharacter is returned unchanged.
        string truncatedText = text.Length > maxCharacter ? string.Format("{0}...", text.Substring(0, maxCharacter)) : text;
        return truncatedText;
    }
}
