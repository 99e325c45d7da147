/*
 * Returns a sprite from a serialized array, chosen by a one-based stack level.
 */
using UnityEngine;

[System.Serializable]
public class IconCurrency {
    public Sprite[] levelSprite = new Sprite[10];

    public Sprite GetSprite(int stackID)
    {
        Sprite retSprite = null;
        // The level is one-based: stackID 1 reads element 0 and 10 reads element 9.
        retSprite = levelSprite[stackID - 1];

        return retSprite;
    }
}
