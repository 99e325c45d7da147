/*
 * Loads badge entries from the JSON list at Resources path Data/badge_list and resolves a badge
 * keyword to a sprite. It follows the asset manager's pattern: construct the manager to set the
 * static instance, call Init, then look up sprites. Unlike asset entries, badge paths are used
 * exactly as stored, with no bundle folder prefix.
 */
using System.Collections.Generic;
using CasinoMiniJSON;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BadgeManager
{
    public static BadgeManager instance;
    List<BadgeData> listBadge;

    public BadgeManager()
    {
        listBadge = new List<BadgeData>();
        instance = this;
    }

    /// <summary>
    /// Initialize the badge data
    /// </summary>
    public void Init()
    {
        TextAsset txtAsset = Resources.Load<TextAsset>("Data/badge_list");
        List<object> listBadgeJson = Json.Deserialize(txtAsset.text) as List<object>;
        // Clearing lets a second Init replace the list instead of appending to it.
        listBadge.Clear();

        int badgeJsonCount = listBadgeJson.Count;
        for (int i = 0; i < badgeJsonCount; i++)
        {
            Dictionary<string, object> dictBadge = listBadgeJson[i] as Dictionary<string, object>;
            BadgeData badgeData = new BadgeData(dictBadge);
            listBadge.Add(badgeData);
        }
    }

    /// <summary>
    /// Load a sprite based on keyword
    /// </summary>
    /// <param name="keyword">Keyword to search</param>
    /// <returns>Loaded sprite</returns>
    public Sprite LoadSprite(string keyword)
    {
        Sprite loadedSprite = null;
        // The first exact, case-sensitive keyword match wins; null means no badge has that
        // keyword.
        BadgeData data = listBadge.Find(x => x.keyword.Equals(keyword));
        if (data != null)
        {
            if (string.IsNullOrEmpty(data.spriteSheet))
            {
                // The name alone is the Resources path, so it must include any folder.
                string fileLocation = data.name;
                loadedSprite = Resources.Load<Sprite>(fileLocation);
            }
            else
            {
                // The sheet path is used as stored, with no bundle prefix.
                string spriteSheetLocation = data.spriteSheet;
                Object[] texturePack = ImageUtility.LoadTexturePack(spriteSheetLocation);
                loadedSprite = ImageUtility.LoadSpriteFromTexturePack(texturePack, data.name);
            }
        }
        else
        {
            Debug.Log("Keyword " + keyword + " not found");
        }

        return loadedSprite;
    }
}
