/*
 * Reads the JSON list at Resources path Data/asset_list into AssetData entries, then turns
 * keywords into sprites or prefabs loaded from Resources. The constructor stores the new object in
 * the static instance field. Init must run before any lookup, because both lookups search the list
 * that Init fills. A sprite is loaded either as a single asset at bundleName/name or, when the
 * entry names a sprite sheet, by loading the whole sheet and picking the sprite named by the
 * entry's name.
 */
using System.Collections.Generic;
using CasinoMiniJSON;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AssetManager
{
    /// <summary>
    /// Each constructor call overwrites this, so it points at the most recently created manager.
    /// </summary>
    public static AssetManager instance;
    List<AssetData> listAsset;

    public AssetManager()
    {
        listAsset = new List<AssetData>();
        instance = this;
    }

    /// <summary>
    /// Initialize the asset data
    /// </summary>
    public void Init()
    {
        TextAsset txtAsset = Resources.Load<TextAsset>("Data/asset_list");
        List<object> listAssetDataJson = Json.Deserialize(txtAsset.text) as List<object>;
        // Clearing first lets Init run again to reload the list without adding duplicate entries.
        listAsset.Clear();

        for (int i = 0; i < listAssetDataJson.Count; i++)
        {
            Dictionary<string, object> dictAsset = listAssetDataJson[i] as Dictionary<string, object>;
            AssetData assetData = new AssetData(dictAsset);
            listAsset.Add(assetData);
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
        // Find returns the first entry whose keyword matches exactly and is case-sensitive, so
        // with duplicate keywords the earlier JSON entry wins; no match gives null.
        AssetData data = listAsset.Find(x => x.keyword.Equals(keyword));
        if (data != null)
        {
            if (string.IsNullOrEmpty(data.spriteSheet))
            {
                // For example, bundleName "ui" and name "coin" give the Resources path "ui/coin".
                string fileLocation = data.bundleName + "/" + data.name;
                loadedSprite = Resources.Load<Sprite>(fileLocation);
            }
            else
            {
                string spriteSheetLocation = data.bundleName + "/" + data.spriteSheet;
                Object[] texturePack = ImageUtility.LoadTexturePack(spriteSheetLocation);
                // The entry's name selects one sprite inside the loaded sheet rather than a file
                // path.
                loadedSprite = ImageUtility.LoadSpriteFromTexturePack(texturePack, data.name);
            }
            
        }
        else
        {
            Debug.Log("Keyword " + keyword + " not found");
        }

        // Stays null when the keyword is unknown or when the load finds nothing.
        return loadedSprite;
    }

    /// <summary>
    /// Load a prefab based on keyword
    /// </summary>
    /// <param name="keyword">Keyword to search</param>
    /// <returns>Loaded prefab</returns>
    public GameObject LoadPrefab(string keyword)
    {
        GameObject loadedPrefab = null;
        AssetData data = listAsset.Find(x => x.keyword.Equals(keyword));
        if (data != null)
        {
            // Prefabs use the same bundleName/name path as single sprites; sprite sheet data is
            // ignored here.
            string fileLocation = data.bundleName + "/" + data.name;
            loadedPrefab = Resources.Load<GameObject>(fileLocation);
        }
        else
        {
            Debug.Log("Keyword " + keyword + " not found");
        }

        return loadedPrefab;
    }
}
