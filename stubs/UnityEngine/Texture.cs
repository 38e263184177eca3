// Stand-in for the Unity engine's textures and sprites: sizes and PNG bytes, nothing drawn.
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		byte[] png;

		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		/// <summary>Takes PNG bytes; the size is read from the PNG header.</summary>
		public bool LoadImage(byte[] data)
		{
			// Only PNG is accepted, so JPG bytes give false, unlike Unity, whose LoadImage also
			// reads JPG.
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
				return false;
			png = data;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}

		/// <summary>The bytes loaded, or a blank white PNG of this size.</summary>
		public byte[] EncodeToPNG()
		{
			if (png != null)
				return png;
			int w = width < 1 ? 1 : width, h = height < 1 ? 1 : height;
			MemoryStream file = new MemoryStream();
			file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(file, "IHDR", Concat(BigEndian((uint)w), BigEndian((uint)h), new byte[] { 8, 2, 0, 0, 0 }));
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal)) {
				byte[] row = new byte[1 + 3 * w];
				for (int i = 1; i < row.Length; i++)
					row[i] = 255;
				for (int y = 0; y < h; y++)
					zs.Write(row);
			}
			Chunk(file, "IDAT", z.ToArray());
			Chunk(file, "IEND", new byte[0]);
			return file.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] td = Concat(Encoding.ASCII.GetBytes(type), data);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in td) {
				crc ^= b;
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			s.Write(BigEndian((uint)data.Length));
			s.Write(td);
			s.Write(BigEndian(crc ^ 0xFFFFFFFF));
		}

		static byte[] Concat(params byte[][] parts)
		{
			MemoryStream m = new MemoryStream();
			foreach (byte[] p in parts)
				m.Write(p);
			return m.ToArray();
		}

		static byte[] BigEndian(uint v) { return new byte[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		/// <summary>
		/// The rect and pivot are ignored here, while in Unity they choose the sprite's area and
		/// origin.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture }; }
	}
}
