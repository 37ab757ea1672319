/*
 * Reads values and an assembly that are packed into the executing assembly's manifest resources.
 * Each resource is Deflate-compressed, and ResourceStreamWrapper.Unwrap expands it into a
 * MemoryStream rewound to the start. ResourceReader's typed getters index into tables that
 * ResourceData fills once, from a resource whose name BuildString produces, while LoadArray
 * decodes a caller-supplied blob into a typed array. AssemblyResolver hooks the domain's
 * ResourceResolve event once. On the first request it loads a resource holding a name list and an
 * assembly image, then answers every matching name with that assembly.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Threading;

internal class ResourceReader
{
	public static int GetInt(int index)
	{
		// If the stored count was zero or less, the table is null and every call throws
		// NullReferenceException, not IndexOutOfRangeException.
		return ResourceData.Instance.IntValues[index];
	}

	public static long GetLong(int index)
	{
		return ResourceData.Instance.LongValues[index];
	}

	public static float GetFloat(int index)
	{
		return ResourceData.Instance.FloatValues[index];
	}

	public static double GetDouble(int index)
	{
		return ResourceData.Instance.DoubleValues[index];
	}

	/// <summary>
	/// The blob must be Deflate-compressed; the expanded stream is disposed whether reading
	/// succeeds or throws.
	/// </summary>
	public static Array LoadArray(byte[] data)
	{
		MemoryStream stream = ResourceStreamWrapper.Unwrap(new MemoryStream(data));
		try
		{
			return ResourceData.ReadArrayObject(stream);
		}
		finally
		{
			if (stream != null)
			{
				stream.Dispose();
			}
		}
	}

	public static string BuildString()
	{
		char[] chars = "ò÷Õý÷".ToCharArray();
		for (int i = chars.Length - 1; i >= 0; i--)
		{
			chars[i] = (char)(chars[i] ^ 159);
		}
		return new string(chars);
	}

	private sealed class ResourceData
	{
		private static readonly StringProvider ResourceName;

		public static readonly ResourceData Instance;

		internal int[] IntValues;

		internal long[] LongValues;

		internal float[] FloatValues;

		internal double[] DoubleValues;

		static ResourceData()
		{
			// ResourceName must be assigned before Instance, because the instance constructor
			// calls ResourceName() to pick the resource.
			ResourceName = BuildString;
			Instance = new ResourceData();
		}

		private ResourceData()
		{
			MemoryStream stream = ResourceStreamWrapper.Unwrap(Assembly.GetExecutingAssembly().GetManifestResourceStream(ResourceName()));
			ReadValues(stream);
		}

		private void ReadValues(Stream stream)
		{
			BinaryReader reader = new BinaryReader(stream);

			// Each section has a count masked with its own constant. The loop fills from the last
			// index down to zero, so stream order is reverse index order. With a non-positive
			// count, the table stays null and no elements are read, so the next header follows
			// directly.
			int count = reader.ReadInt32() ^ 1664693491;
			if (count > 0)
			{
				IntValues = new int[count];
				while (--count >= 0)
				{
					IntValues[count] = reader.ReadInt32() ^ 592456484;
				}
			}

			count = reader.ReadInt32() ^ 948189060;
			if (count > 0)
			{
				LongValues = new long[count];
				while (--count >= 0)
				{
					LongValues[count] = reader.ReadInt64() ^ 1455147181L;
				}
			}

			count = reader.ReadInt32() ^ 1236910766;
			if (count > 0)
			{
				FloatValues = new float[count];
				while (--count >= 0)
				{
					// Unlike counts, ints and longs, floats and doubles are stored unmasked.
					FloatValues[count] = reader.ReadSingle();
				}
			}

			count = reader.ReadInt32() ^ 40846629;
			if (count > 0)
			{
				DoubleValues = new double[count];
				while (--count >= 0)
				{
					DoubleValues[count] = reader.ReadDouble();
				}
			}
		}

		internal static Array ReadArrayObject(MemoryStream stream)
		{
			BinaryReader reader = new BinaryReader(stream);
			// The header is a type name, a masked length and a kind byte. Because GetType is
			// called with throwOnError true, an unknown type name throws even for kinds 1 and 2,
			// which never use it.
			string typeName = reader.ReadString();
			int length = reader.ReadInt32() ^ 815298121;
			byte kind = reader.ReadByte();
			Type elementType = Type.GetType(typeName, true);

			if (kind == 1)
			{
				byte[] bytes = new byte[length];
				reader.Read(bytes, 0, length);
				return bytes;
			}
			if (kind == 2)
			{
				return reader.ReadChars(length);
			}

			Array array = Array.CreateInstance(elementType, length);
			ReadElements(kind, array, length, reader);
			return array;
		}

		/// <summary>
		/// Kinds 3 to 13 each select one BinaryReader method. SetValue throws if the boxed value
		/// does not fit the element type, and any other kind throws InvalidOperationException.
		/// </summary>
		private static void ReadElements(byte kind, Array array, int count, BinaryReader reader)
		{
			for (int i = 0; i < count; i++)
			{
				object value = null;
				switch (kind)
				{
					case 3:
						value = reader.ReadBoolean();
						break;
					case 4:
						value = reader.ReadDouble();
						break;
					case 5:
						value = reader.ReadInt16();
						break;
					case 6:
						value = reader.ReadInt32();
						break;
					case 7:
						value = reader.ReadInt64();
						break;
					case 8:
						value = reader.ReadSByte();
						break;
					case 9:
						value = reader.ReadSingle();
						break;
					case 10:
						value = reader.ReadUInt16();
						break;
					case 11:
						value = reader.ReadUInt32();
						break;
					case 12:
						value = reader.ReadUInt64();
						break;
					case 13:
						value = reader.ReadDecimal();
						break;
					default:
						throw new InvalidOperationException();
				}
				array.SetValue(value, i);
			}
		}
	}

	private delegate string StringProvider();
}

internal class AssemblyResolver
{
	private static Assembly loadedAssembly;

	private static object syncRoot;

	private static int registered;

	private static volatile string[] resourceNames;

	private static StringDecoder decoder;

	static AssemblyResolver()
	{
		syncRoot = new object();
		decoder = DecodeString;
	}

	public static void RegisterResolver()
	{
		// The check outside the lock skips locking after registration, and the check inside the
		// lock keeps concurrent callers from subscribing twice.
		if (registered == 0)
		{
			try
			{
				Monitor.Enter(syncRoot);
				if (registered == 0)
				{
					AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
					registered = 1;
				}
			}
			finally
			{
				Monitor.Exit(syncRoot);
			}
		}
	}

	public static string DecodeString(int key)
	{
		char[] chars = "p\u007FzNd".ToCharArray();
		for (int i = chars.Length - 1; i >= 0; i--)
		{
			// Each char is XORed with 127 and with key, so the result varies with key; Resolve
			// always passes 99.
			chars[i] = (char)(chars[i] ^ 127 ^ key);
		}
		return new string(chars);
	}

	public static Assembly OnResourceResolve(object sender, ResolveEventArgs e)
	{
		return Resolve(e.Name);
	}

	private static Assembly Resolve(string name)
	{
		// If the resource is absent, resourceNames stays null, so every later call takes the lock
		// and tries again. Exceptions inside are swallowed, and the method returns null.
		if (resourceNames == null)
		{
			Monitor.Enter(syncRoot);
			try
			{
				if (resourceNames == null)
				{
					Stream stream = typeof(AssemblyResolver).Assembly.GetManifestResourceStream(decoder(99));
					if (stream != null)
					{
						loadedAssembly = LoadResources(stream);
					}
				}
			}
			catch
			{
			}
			finally
			{
				Monitor.Exit(syncRoot);
			}
		}

		if (resourceNames != null)
		{
			string[] names = resourceNames;
			for (int i = 0; i < names.Length; i++)
			{
				// The match is ordinal and ignores case, and every listed name maps to the same
				// single assembly.
				if (string.Equals(name, names[i], StringComparison.OrdinalIgnoreCase))
				{
					return loadedAssembly;
				}
			}
		}
		return null;
	}

	private static Assembly LoadResources(Stream stream)
	{
		BinaryReader reader = new BinaryReader(ResourceStreamWrapper.Unwrap(stream));

		// The layout is a masked name count, the names with each char XORed, then a masked byte
		// length and the raw assembly image.
		int count = reader.ReadInt32() ^ 368237304;
		string[] names = new string[count];
		for (int i = 0; i < count; i++)
		{
			string encoded = reader.ReadString();
			char[] chars = new char[encoded.Length];
			for (int j = 0; j < chars.Length; j++)
			{
				chars[j] = (char)(encoded[j] ^ 3883);
			}
			names[i] = new string(chars);
		}

		int length = reader.ReadInt32() ^ 1306292401;
		byte[] data = new byte[length];
		reader.Read(data, 0, length);
		try
		{
			return loadedAssembly = Assembly.Load(data);
		}
		finally
		{
			// The names are published last, through a volatile field, so a reader that sees them
			// also sees loadedAssembly. They are published even if Load throws; later matches then
			// return the unset loadedAssembly, and no reload is attempted.
			resourceNames = names;
		}
	}

	private delegate string StringDecoder(int key);
}

internal class ResourceStreamWrapper
{
	public static MemoryStream Unwrap(Stream stream)
	{
		MemoryStream result = new MemoryStream();
		// Disposing the DeflateStream also closes the input stream. Resetting Position lets
		// callers read from the start.
		using (DeflateStream deflate = new DeflateStream(stream, CompressionMode.Decompress))
		{
			deflate.CopyTo(result);
		}
		result.Position = 0;
		return result;
	}
}
