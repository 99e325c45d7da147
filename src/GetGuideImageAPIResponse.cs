/*
 * Holds a guide-image API reply: a status, a main image URL, and lists of button and redirect
 * URLs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CasinoMiniJSON;

class GetGuideImageAPIResponse : APIResponse
{
    public int status;
    public string mainImageUrl;
    public List<string> listButtonUrl = new List<string>();
    public List<string> listRedirectUrl = new List<string>();
}
