// Stand-in for Easy Movie Texture's MediaPlayerCtrl (no video can be played here: a loaded video never gets ready nor ends).
using System;
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
	public Action OnEnd;
	public Action OnReady;

	private string fileName;

	public void Load(string strFileName)
	{
		fileName = strFileName;
		Debug.Log("MediaPlayerCtrl load " + fileName + " (no video here)");
	}

	public void Stop()
	{
		fileName = null;
	}
}
