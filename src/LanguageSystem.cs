/*
 * Handles a language-selection screen: each language button stores its choice in
 * StaticData.language and then sends an API request carrying an email field. When
 * NetworkConfig.IsUsingEncryption is set, the field is sent encrypted along with its IV; otherwise
 * the empty value is sent as is. The parser returns a LanguageAPIResponse without reading the
 * text, and the callback hides the loading indicator and logs any error. Btn_OK only logs the
 * chosen language.
 */
using UnityEngine;
using System.Collections.Generic;

class LanguageAPIResponse : APIResponse {
    /// <summary>
    /// Defaults to -1, and LanguageResponseParser leaves it there.
    /// </summary>
    public int languageIndex = -1;
}

public class LanguageSystem : MonoBehaviour {
    private void ChangeScene() {
        // Loads by scene name, so a scene called "Loading" must be in the build.
        Application.LoadLevel("Loading");
    }
    
    public void Btn_OK() {
        // Each known language logs one line, and any other value logs nothing.
        if(StaticData.language == EnumData.LanguageType.english) {
            Debug.Log("dari System : English");
        } else if(StaticData.language == EnumData.LanguageType.bahasa) {
            Debug.Log("dari System : Bahasa");
        } else if(StaticData.language == EnumData.LanguageType.chinese_trad) {
            Debug.Log("dari System : che_trad");
        } else if(StaticData.language == EnumData.LanguageType.chinese_simple) {
            Debug.Log("dari System : che_simple");
        }
    }



    private void Btn_API() {
        APIRequest data = new APIRequest();
        data.apiName = "MASIH BELUM ADA";

        List<SecurityEncryptionData> encData = new List<SecurityEncryptionData>();
        if(NetworkConfig.IsUsingEncryption)
        {
            encData.Add(SecurityEncryptionUtility.Encrypt(string.Empty));
            data.formData.AddField("email", encData[0].encrypted);
            data.formData.AddField("ivEmail", encData[0].iv);
        }
        else
        {
            data.formData.AddField("email", string.Empty);
        }
        encData.Clear();

        data.callback = LanguageCallback;
        data.parser = LanguageResponseParser;
        StartCoroutine(CoreAPI.instance.SendRequestToServer(data));
    }

    public void Btn_ENG() {
        // The choice is stored before the request, so StaticData reflects it whatever the server
        // answers.
        StaticData.language = EnumData.LanguageType.english;

        APIRequest data = new APIRequest();
        data.apiName = "MASIH BELUM ADA";

        List<SecurityEncryptionData> encData = new List<SecurityEncryptionData>();
        // Encrypt yields a ciphertext and an IV, sent as "email" and "ivEmail". The list is
        // cleared once both have been copied into the form.
        if(NetworkConfig.IsUsingEncryption)
        {
            encData.Add(SecurityEncryptionUtility.Encrypt(string.Empty));
            data.formData.AddField("email", encData[0].encrypted);
            data.formData.AddField("ivEmail", encData[0].iv);
        }
        else
        {
            data.formData.AddField("email", string.Empty);
        }
        encData.Clear();

        data.callback = LanguageCallback;
        data.parser = LanguageResponseParser;
        StartCoroutine(CoreAPI.instance.SendRequestToServer(data));
    }

    public void Btn_IND() {
        // Sends the same request as Btn_ENG and differs only in the language stored.
        StaticData.language = EnumData.LanguageType.bahasa;

        APIRequest data = new APIRequest();
        data.apiName = "MASIH BELUM ADA";

        List<SecurityEncryptionData> encData = new List<SecurityEncryptionData>();
        if(NetworkConfig.IsUsingEncryption)
        {
            encData.Add(SecurityEncryptionUtility.Encrypt(string.Empty));
            data.formData.AddField("email", encData[0].encrypted);
            data.formData.AddField("ivEmail", encData[0].iv);
        }
        else
        {
            data.formData.AddField("email", string.Empty);
        }
        encData.Clear();

        data.callback = LanguageCallback;
        data.parser = LanguageResponseParser;
        StartCoroutine(CoreAPI.instance.SendRequestToServer(data));
    }

    public void Btn_CH_SIMPL() {
        // Sends the same request as Btn_ENG and differs only in the language stored.
        StaticData.language = EnumData.LanguageType.chinese_simple;

        APIRequest data = new APIRequest();
        data.apiName = "MASIH BELUM ADA";

        List<SecurityEncryptionData> encData = new List<SecurityEncryptionData>();
        if(NetworkConfig.IsUsingEncryption)
        {
            encData.Add(SecurityEncryptionUtility.Encrypt(string.Empty));
            data.formData.AddField("email", encData[0].encrypted);
            data.formData.AddField("ivEmail", encData[0].iv);
        }
        else
        {
            data.formData.AddField("email", string.Empty);
        }
        encData.Clear();

        data.callback = LanguageCallback;
        data.parser = LanguageResponseParser;
        StartCoroutine(CoreAPI.instance.SendRequestToServer(data));
    }

    public void Btn_CH_TRAD() {
        // Sends the same request as Btn_ENG and differs only in the language stored.
        StaticData.language = EnumData.LanguageType.chinese_trad;

        APIRequest data = new APIRequest();
        data.apiName = "MASIH BELUM ADA";

        List<SecurityEncryptionData> encData = new List<SecurityEncryptionData>();
        if(NetworkConfig.IsUsingEncryption)
        {
            encData.Add(SecurityEncryptionUtility.Encrypt(string.Empty));
            data.formData.AddField("email", encData[0].encrypted);
            data.formData.AddField("ivEmail", encData[0].iv);
        }
        else
        {
            data.formData.AddField("email", string.Empty);
        }
        encData.Clear();

        data.callback = LanguageCallback;
        data.parser = LanguageResponseParser;
        StartCoroutine(CoreAPI.instance.SendRequestToServer(data));
    }

    public void LanguageCallback(APIResponse response)
    {
        // The loading indicator is hidden before the error check, so it goes away on both success
        // and failure.
        GlobalSystem.instance.ShowLoadingRotation(false);
        if (response.isError)
        {
            Debug.Log(response.errorMessage);
            Debug.Log("Fatal System Error./n Commencing Shutdown...");
            return;
        }
    }

    /// <summary>
    /// Ignores jsonText and always returns a fresh response with its defaults.
    /// </summary>
    public APIResponse LanguageResponseParser(string jsonText)
    {
        LanguageAPIResponse response = new LanguageAPIResponse();
        return response;
    }
}
