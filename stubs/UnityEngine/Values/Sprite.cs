// Stand-in for Unity's UnityEngine.Sprite: a named part of a texture, nothing is drawn (the engine can't be had here).
namespace UnityEngine
{
	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Rect textureRect { get { return rect; } }

		// A blank placeholder on a blank texture.
		public Sprite()
		{
			texture = new Texture2D();
			rect = new Rect(0f, 0f, texture.width, texture.height);
		}

		// Named after its texture.
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			// The pivot is ignored here, unlike Unity.
			Sprite sprite = new Sprite();
			sprite.texture = texture;
			sprite.rect = rect;
			sprite.name = texture == null ? "" : texture.name;
			return sprite;
		}
	}
}
