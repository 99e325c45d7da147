// Stand-in for Unity's UnityEngine.Texture2D: size, format and pixels are kept; images are not decoded, so a loaded image's pixels stay blank (the engine can't be had here).
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	/// <summary>
	/// Keeps the pixels in a plain array that is made blank on first read and whenever width times
	/// height no longer matches its length; unlike Unity, no mip levels exist, so mipChain and
	/// miplevel are ignored and every level gives the full image.
	/// </summary>
	public class Texture2D : Texture
	{
		private Color[] pixels;

		public TextureFormat format { get; private set; }

		// A blank placeholder (what Unity shows for a missing texture is 8x8 too).
		public Texture2D() : this(8, 8)
		{
		}

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			this.height = height;
			format = textureFormat;
		}

		private Color[] Pixels
		{
			get
			{
				if (pixels == null || pixels.Length != width * height)
				{
					pixels = new Color[width * height];
				}
				return pixels;
			}
		}

		public Color[] GetPixels()
		{
			return (Color[])Pixels.Clone();
		}

		public Color[] GetPixels(int miplevel)
		{
			return GetPixels();
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] block = new Color[blockWidth * blockHeight];
			for (int row = 0; row < blockHeight; row++)
			{
				for (int col = 0; col < blockWidth; col++)
				{
					block[row * blockWidth + col] = GetPixel(x + col, y + row);
				}
			}
			return block;
		}

		public void SetPixels(Color[] colors)
		{
			if (colors == null || colors.Length != width * height)
			{
				throw new ArgumentException("Texture2D.SetPixels: array size " + (colors == null ? 0 : colors.Length) + " does not match " + width + "x" + height);
			}
			pixels = (Color[])colors.Clone();
		}

		public void SetPixels(Color[] colors, int miplevel)
		{
			SetPixels(colors);
		}

		// Clamped to the edges, as Unity's default wrap mode does.
		private Color GetPixel(int x, int y)
		{
			if (width == 0 || height == 0)
			{
				return new Color(0f, 0f, 0f, 0f);
			}
			x = Math.Clamp(x, 0, width - 1);
			y = Math.Clamp(y, 0, height - 1);
			return Pixels[y * width + x];
		}

		public Color GetPixelBilinear(float u, float v)
		{
			float fx = u * width - 0.5f;
			float fy = v * height - 0.5f;
			int x0 = (int)Math.Floor(fx);
			int y0 = (int)Math.Floor(fy);
			float tx = fx - x0;
			float ty = fy - y0;
			Color bottom = Mix(GetPixel(x0, y0), GetPixel(x0 + 1, y0), tx);
			Color top = Mix(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), tx);
			return Mix(bottom, top, ty);
		}

		private static Color Mix(Color a, Color b, float t)
		{
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		/// <summary>
		/// Empty here, unlike Unity, where Apply uploads the pixel changes to the GPU; in this stub
		/// the array is all there is, so reads see writes at once.
		/// </summary>
		public void Apply()
		{
		}

		// Takes the size from a PNG or JPEG header; the pixels are not decoded and become blank.
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (!ImageSize(data, out w, out h))
			{
				return false;
			}
			width = w;
			height = h;
			pixels = null;
			return true;
		}

		private static bool ImageSize(byte[] data, out int w, out int h)
		{
			w = h = 0;
			if (data == null)
			{
				return false;
			}
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
				return true;
			}
			if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < data.Length && data[i] == 0xFF)
				{
					byte marker = data[i + 1];
					int length = (data[i + 2] << 8) | data[i + 3];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						h = (data[i + 5] << 8) | data[i + 6];
						w = (data[i + 7] << 8) | data[i + 8];
						return true;
					}
					i += 2 + length;
				}
			}
			return false;
		}

		// No JPEG encoder here: the pixels are written as a PNG, which image readers take as well.
		public byte[] EncodeToJPG()
		{
			byte[] raw = new byte[height * (1 + width * 4)];
			int p = 0;
			for (int y = height - 1; y >= 0; y--)
			{
				raw[p++] = 0;
				for (int x = 0; x < width; x++)
				{
					Color c = GetPixel(x, y);
					raw[p++] = Byte(c.r);
					raw[p++] = Byte(c.g);
					raw[p++] = Byte(c.b);
					raw[p++] = Byte(c.a);
				}
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			BigEndian(header, 0, width);
			BigEndian(header, 4, height);
			header[8] = 8;
			header[9] = 6;
			Chunk(png, "IHDR", header);
			MemoryStream compressed = new MemoryStream();
			using (ZLibStream zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
			{
				zlib.Write(raw, 0, raw.Length);
			}
			Chunk(png, "IDAT", compressed.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static byte Byte(float f)
		{
			return (byte)Math.Clamp((int)Math.Round(f * 255f), 0, 255);
		}

		private static void BigEndian(byte[] buffer, int offset, int value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}

		private static void Chunk(Stream png, string type, byte[] data)
		{
			byte[] length = new byte[4];
			BigEndian(length, 0, data.Length);
			png.Write(length, 0, 4);
			byte[] typeAndData = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++)
			{
				typeAndData[i] = (byte)type[i];
			}
			Array.Copy(data, 0, typeAndData, 4, data.Length);
			png.Write(typeAndData, 0, typeAndData.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in typeAndData)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
				{
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
				}
			}
			byte[] crcBytes = new byte[4];
			BigEndian(crcBytes, 0, (int)~crc);
			png.Write(crcBytes, 0, 4);
		}
	}
}
