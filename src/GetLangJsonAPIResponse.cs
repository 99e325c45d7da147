/*
 * Response type for the language JSON request: a version number plus a string-keyed map of
 * LanguageDictionaryData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using Object = System.Object;

internal class GetLangJsonAPIResponse : APIResponse
{
    public int languageVersion;
    public Dictionary<string, LanguageDictionaryData> languageData = new Dictionary<string, LanguageDictionaryData>();
}
