using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using CasinoMiniJSON;
using Xunit;

// What the requests rest on: the digest, the encryption of form fields, and the server's numbers as the game's enums.
public class SecurityTests
{
	[Fact]
	public void Md5SumIsTheLowercaseHexDigest()
	{
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", NetworkUtility.Md5Sum("abc"));
		Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", NetworkUtility.Md5Sum(string.Empty));
	}

	[Fact]
	public void EncryptedTextDecryptsBackWithItsOwnIv()
	{
		SecurityEncryptionData first = SecurityEncryptionUtility.Encrypt("session-123");
		SecurityEncryptionData second = SecurityEncryptionUtility.Encrypt("session-123");
		Assert.NotEqual(first.iv, second.iv);
		Assert.NotEqual(first.encrypted, second.encrypted);

		// The key is the project's setting, shared with the backend.
		string key = (string)typeof(SecurityEncryptionUtility).GetField("encryptionKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
		using (Aes aes = Aes.Create())
		{
			aes.Key = Encoding.UTF8.GetBytes(key);
			aes.IV = Convert.FromBase64String(first.iv);
			byte[] cipher = Convert.FromBase64String(first.encrypted);
			byte[] plain = aes.CreateDecryptor().TransformFinalBlock(cipher, 0, cipher.Length);
			Assert.Equal("session-123", Encoding.UTF8.GetString(plain));
		}
		Assert.Equal("c2Vzc2lvbg==", SecurityEncryptionUtility.Base64Encode("session"));
	}

	[Fact]
	public void CurrencyIdsOneTwoThreeAreSilverGoldDiamond()
	{
		List<object> sent = (List<object>)Json.Deserialize("[{\"id\":1,\"price\":5,\"currencyId\":1,\"keywordSprite\":\"a\",\"keywordPrefab\":\"a\"},{\"id\":2,\"price\":5,\"currencyId\":2,\"keywordSprite\":\"b\",\"keywordPrefab\":\"b\"},{\"id\":3,\"price\":5,\"currencyId\":3,\"keywordSprite\":\"c\",\"keywordPrefab\":\"c\"}]");
		List<EmoticonData> parsed = new List<EmoticonData>();
		new UnityEngine.GameObject().AddComponent<EmotGiftAPI>().AppendEmoticonsData(sent, parsed, EnumData.EmotType.Gift);
		Assert.Equal(new[] { EnumData.CurrencyType.silver, EnumData.CurrencyType.gold, EnumData.CurrencyType.diamond },
			parsed.ConvertAll(e => e.chipType));
		Assert.All(parsed, e => Assert.Equal(EnumData.EmotType.Gift, e.emotType));
	}
}
