// Stand-in for UnityEngine textures (Texture, Texture2D, RenderTexture, Sprite): size and settings only, pixels are blank.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>
		/// Unlike Unity, where textureFormat and mipChain set the pixel format and whether mipmaps
		/// are made, this stub ignores both.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

		// Pixels are not kept: reading the screen and applying do nothing
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

		// Takes the size from a PNG header; other data is refused, as Unity does
		public bool LoadImage(byte[] data)
		{
			// A JPEG, which Unity would decode, gives false here; for a PNG only the size is read,
			// from the IHDR width and height fields.
			if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P')
				return false;
			width = ReadInt(data, 16);
			height = ReadInt(data, 20);
			return true;
		}

		// A valid PNG of the texture's size, all black
		public byte[] EncodeToPNG() => Png.Blank(Math.Max(1, width), Math.Max(1, height));

		static int ReadInt(byte[] b, int i) => (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3];
	}

	public class RenderTexture : Texture
	{
		/// <summary>
		/// Unlike Unity, where depth sets the depth buffer's bits, this stub ignores it.
		/// </summary>
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }

		public static RenderTexture active { get; set; }
	}

	public class Sprite : Object
	{
	}

	// Minimal PNG writer for blank images
	internal static class Png
	{
		static readonly uint[] _crcTable = MakeCrcTable();

		internal static byte[] Blank(int width, int height)
		{
			var raw = new byte[(width * 3 + 1) * height];
			byte[] idat;
			using (var ms = new MemoryStream())
			{
				using (var z = new ZLibStream(ms, CompressionLevel.Optimal, true))
					z.Write(raw, 0, raw.Length);
				idat = ms.ToArray();
			}
			var ihdr = new byte[13];
			WriteInt(ihdr, 0, width);
			WriteInt(ihdr, 4, height);
			ihdr[8] = 8;   // bit depth
			ihdr[9] = 2;   // RGB
			using (var png = new MemoryStream())
			{
				png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
				WriteChunk(png, "IHDR", ihdr);
				WriteChunk(png, "IDAT", idat);
				WriteChunk(png, "IEND", new byte[0]);
				return png.ToArray();
			}
		}

		static void WriteChunk(Stream s, string type, byte[] data)
		{
			var buf = new byte[data.Length + 12];
			WriteInt(buf, 0, data.Length);
			for (int i = 0; i < 4; i++)
				buf[4 + i] = (byte)type[i];
			Array.Copy(data, 0, buf, 8, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
				crc = _crcTable[(crc ^ buf[i]) & 0xFF] ^ (crc >> 8);
			WriteInt(buf, 8 + data.Length, (int)(crc ^ 0xFFFFFFFF));
			s.Write(buf, 0, buf.Length);
		}

		static void WriteInt(byte[] b, int i, int v)
		{
			b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v;
		}

		static uint[] MakeCrcTable()
		{
			var t = new uint[256];
			for (uint n = 0; n < 256; n++)
			{
				uint c = n;
				for (int k = 0; k < 8; k++)
					c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
				t[n] = c;
			}
			return t;
		}
	}
}
