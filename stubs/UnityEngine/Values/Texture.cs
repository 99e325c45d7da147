// Stand-in for Unity's UnityEngine.Texture: a size, nothing is drawn (the engine can't be had here).
namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}
}
