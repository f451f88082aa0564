using System.IO;

/// <summary>
/// Packs a recorded clip into bytes and reads it back field by field, in the order written.
/// A null string is written as empty.
/// </summary>
public class BitSerializer
{
	private MemoryStream stream;

	private BinaryWriter writer;

	private BinaryReader reader;

	public BitSerializer()
	{
		stream = new MemoryStream();
		writer = new BinaryWriter(stream);
	}

	public BitSerializer(byte[] bytes)
	{
		stream = new MemoryStream(bytes);
		reader = new BinaryReader(stream);
	}

	public void Write(string s)
	{
		writer.Write(s ?? string.Empty);
	}

	public void Write(int i)
	{
		writer.Write(i);
	}

	public void Write(byte b)
	{
		writer.Write(b);
	}

	public void Write(float f)
	{
		writer.Write(f);
	}

	public byte[] ToBytes()
	{
		writer.Flush();
		return stream.ToArray();
	}

	public string ReadString()
	{
		return reader.ReadString();
	}

	public int ReadInt()
	{
		return reader.ReadInt32();
	}

	public byte ReadByte()
	{
		return reader.ReadByte();
	}

	public float ReadFloat()
	{
		return reader.ReadSingle();
	}
}
