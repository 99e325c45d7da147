using System.Security.Cryptography;
using System.Text;

public class NetworkUtility
{
    /// <summary>
    /// Builds the URL of a backend API from the selected environment.
    /// </summary>
    /// <param name="apiName">API file name, e.g. telvifenInitial.php</param>
    public static string ConstructBackendURL(string apiName)
    {
        return NetworkConfig.backendScheme + "://" + NetworkConfig.backendIPAddress + NetworkConfig.backendRoot + apiName;
    }

    /// <summary>
    /// Platform id sent with every request (EnumData.PlatformType).
    /// </summary>
    public static int GetPlatformId()
    {
#if UNITY_IOS
        return (int)EnumData.PlatformType.ios;
#else
        return (int)EnumData.PlatformType.android;
#endif
    }

    /// <summary>
    /// Lowercase hex MD5 digest of the UTF-8 text.
    /// </summary>
    public static string Md5Sum(string strToEncrypt)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(strToEncrypt);
        byte[] hashBytes = MD5.HashData(bytes);

        StringBuilder hashString = new StringBuilder();
        for (int i = 0; i < hashBytes.Length; i++)
        {
            hashString.Append(hashBytes[i].ToString("x2"));
        }
        return hashString.ToString();
    }
}
