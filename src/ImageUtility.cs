using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using Object = UnityEngine.Object;

/// <summary>
/// Contains methods that can be used throughout the game to load and transform images.
/// </summary>
public class ImageUtility
{
    private const string localImageDirectoryName = "save_image";
    private const string localProfileDirectoryName = "save_profile";
    private const string localEventDirectoryName = "save_event";

    /// <summary>
    /// Converts a Sprite to a Texture2D.
    /// </summary>
    /// <param name="sprite">The original sprite</param>
    /// <returns>The converted Texture2D from the sprite</returns>
    public static Texture2D GetTextureFromSprite(Sprite sprite)
    {
        // A width that differs from the texture's means the sprite covers only part of a shared
        // texture, so its region is copied into a new texture. Only the width is compared.
        if (sprite.rect.width != sprite.texture.width)
        {
            Texture2D newTexture = new Texture2D((int)sprite.rect.width, (int)sprite.rect.height);
            Color[] newColors = sprite.texture.GetPixels((int)sprite.textureRect.x,
                                                         (int)sprite.textureRect.y,
                                                         (int)sprite.textureRect.width,
                                                         (int)sprite.textureRect.height);
            newTexture.SetPixels(newColors);
            newTexture.Apply();
            return newTexture;
        }
        else
        {
            // This returns the sprite's own texture, not a copy, so changes made to it also show
            // in the sprite.
            return sprite.texture;
        }
    }

    /// <summary>
    /// Loads images with texture pack.
    /// </summary>
    /// <param name="path">The texture pack file path.</param>
    /// <returns>The texture (or sprite) pack</returns>
    public static UnityEngine.Object[] LoadTexturePack(string path)
    {
        UnityEngine.Object[] theObjects = null;
        // A null or empty path returns null instead of loading anything.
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
                if (texturePack[i].name.Equals(spriteName))
                {
                    // The first object with this exact, case-sensitive name must be a Sprite, or
                    // the cast throws.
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
        // The array from GetPixels(0) on the new texture only supplies a buffer of targetWidth ×
        // targetHeight.
        Color[] rpixels = result.GetPixels(0);
        // This cancels to 1 / targetWidth (and 1 / targetHeight below), the normalized step per
        // output pixel.
        float incX = (1.0f / source.width) * ((float)source.width / targetWidth);
        float incY = (1.0f / source.height) * ((float)source.height / targetHeight);
        for (int px = 0; px < rpixels.Length; px++)
        {
            // Pixels are laid out row by row: with targetWidth 4, px 6 is column 2 of row 1,
            // sampled at u = 0.5. The source texture must be readable.
            rpixels[px] = source.GetPixelBilinear(incX * ((float)px % targetWidth), incY * Mathf.Floor(px / targetWidth));
        }
        result.SetPixels(rpixels, 0);
        result.Apply();
        return result;
    }

    public static Texture2D ChangeTextureFormat(Texture2D source, TextureFormat format)
    {
        Texture2D result = new Texture2D(source.width, source.height, format, true);
        // The source must be readable. The pixels are re-encoded in the new format, and Apply
        // rebuilds the mipmaps.
        result.SetPixels(source.GetPixels());
        result.Apply();
        return result;
    }

    /// <summary>
    /// Create the local image directory if it does not exist
    /// </summary>
    public static void CreateLocalImageDirectory()
    {
        string directoryFilePath = Path.Combine(Application.persistentDataPath, localImageDirectoryName);

        if (!Directory.Exists(directoryFilePath))
        {
            Directory.CreateDirectory(directoryFilePath);
        }
    }

    /// <summary>
    /// Checks if there is a stored image
    /// </summary>
    /// <param name="imageName">Image file name</param>
    /// <returns>Returns the path of the stored image if found, return empty string otherwise</returns>
    public static string GetStoredImagePath(string imageName)
    {
        string directoryFilePath = Path.Combine(Application.persistentDataPath, localImageDirectoryName);
        string imagePath = Path.Combine(directoryFilePath, imageName);

        // An empty string means not stored, so callers must test for empty rather than null.
        if (!File.Exists(imagePath))
        {
            imagePath = string.Empty;
        }

        return imagePath;
    }

    /// <summary>
    /// Saves an image to the local image path
    /// </summary>
    /// <param name="imageName">Image file name</param>
    /// <param name="imageData">Image data from web request in byte[] format</param>
    public static void SaveImageToLocal(string imageName, byte[] imageData)
    {
        string directoryFilePath = Path.Combine(Application.persistentDataPath, localImageDirectoryName);
        string imagePath = Path.Combine(directoryFilePath, imageName);
        // An existing file is never overwritten. The directory must already exist, because
        // WriteAllBytes does not create it, so call CreateLocalImageDirectory first.
        if (!File.Exists(imagePath))
        {
            File.WriteAllBytes(imagePath, imageData);
        }
    }
}
