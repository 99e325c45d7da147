// Stand-in for Unity's UnityEngine.AnimatorStateInfo (the engine can't be had here).
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		private readonly string stateName;

		internal AnimatorStateInfo(string stateName)
		{
			this.stateName = stateName;
		}

		public bool IsName(string name)
		{
			return stateName == name;
		}
	}
}
