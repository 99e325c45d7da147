// Stand-in for the Facebook SDK's hidden game object that hands the SDK's answers to the game on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	internal class FacebookCallbacks : MonoBehaviour
	{
		private static FacebookCallbacks instance;

		private readonly Queue<Action> pending = new Queue<Action>();

		// Runs the answer on the next frame, as the SDK answers after its dialog or request.
		internal static void Later(Action answer)
		{
			if (instance == null)
			{
				GameObject go = new GameObject("UnityFacebookSDKPlugin");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<FacebookCallbacks>();
			}
			instance.pending.Enqueue(answer);
		}

		void Update()
		{
			int count = pending.Count;
			for (int i = 0; i < count; i++)
			{
				Action answer = pending.Dequeue();
				try
				{
					answer();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}
	}
}
