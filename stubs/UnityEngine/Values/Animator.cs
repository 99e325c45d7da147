// Stand-in for Unity's UnityEngine.Animator: the current state is kept, nothing moves (the engine can't be had here).
namespace UnityEngine
{
	public class Animator : Behaviour
	{
		private string currentState = "";

		// The controllers are not here; each trigger stands for the move to the state of the same name.
		public void SetTrigger(string name)
		{
			currentState = name;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(currentState);
		}
	}
}
