using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Encrypts the values that are posted to the backend.
/// </summary>
public class SecurityEncryptionUtility
{
    // AES-256 key shared with the backend (32 bytes).
    private const string encryptionKey = "YOUR_32_BYTE_AES_KEY_PLACEHOLDER";

    /// <summary>
    /// Encrypts the text with AES (CBC, PKCS7) and a fresh IV; both are returned in base64.
    /// </summary>
    public static SecurityEncryptionData Encrypt(string text)
    {
        SecurityEncryptionData data = new SecurityEncryptionData();

        using (Aes aes = Aes.Create())
        {
            aes.Key = Encoding.UTF8.GetBytes(encryptionKey);
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.GenerateIV();

            byte[] plainBytes = Encoding.UTF8.GetBytes(text);
            byte[] cipherBytes;
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                cipherBytes = encryptor.TransformFinalBlock(plainBytes, 0, plainBytes.Length);
            }

            data.encrypted = Convert.ToBase64String(cipherBytes);
            data.iv = Convert.ToBase64String(aes.IV);
        }

        return data;
    }

    /// <summary>
    /// Base64 of the UTF-8 text.
    /// </summary>
    public static string Base64Encode(string plainText)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(plainText));
    }
}
