// Stand-in for Unity's UnityEngine.TextAsset: the contents of a file under Resources (the engine can't be had here).
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		private byte[] data = new byte[0];

		public TextAsset()
		{
		}

		public TextAsset(string text)
		{
			data = Encoding.UTF8.GetBytes(text ?? "");
		}

		internal TextAsset(byte[] bytes)
		{
			data = bytes ?? new byte[0];
		}

		public byte[] bytes { get { return data; } }

		public string text
		{
			get
			{
				// Without a byte-order mark, as Unity gives it.
				int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, skip, data.Length - skip);
			}
		}

		public override string ToString()
		{
			return text;
		}
	}
}
