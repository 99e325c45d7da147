// Stand-in for Unity's UnityEngine.Animator: parameters and the current state are kept, nothing moves (the engine can't be had here).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		private string currentState = "";
		private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		private readonly Dictionary<string, int> integers = new Dictionary<string, int>();

		public float speed = 1f;

		public void Play(string stateName)
		{
			currentState = stateName;
		}

		// The controllers are not here; each trigger stands for the move to the state of the same name.
		public void SetTrigger(string name)
		{
			currentState = name;
		}

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
		}

		public bool GetBool(string name)
		{
			bool value;
			return bools.TryGetValue(name, out value) && value;
		}

		public void SetInteger(string name, int value)
		{
			integers[name] = value;
		}

		public int GetInteger(string name)
		{
			int value;
			return integers.TryGetValue(name, out value) ? value : 0;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(currentState);
		}
	}
}
