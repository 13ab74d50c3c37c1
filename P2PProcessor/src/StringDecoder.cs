/*
 * Fetches strings by integer id from an embedded resource, passes them through StringCipher and
 * caches each result. Get opens the resource on first use and reads a header that sets either one
 * shared key or per-entry keys. It then seeks to an offset derived from the id. Once 72 entries
 * are cached, the reader is closed and later calls answer only from the cache.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

static class StringDecoder
{
	static BinaryReader reader;
	static byte[] text;
	static short build;
	static bool asm64;
	static byte[] pktk;
	static bool fastMode;

	static readonly Dictionary<int, string> cache = new Dictionary<int, string>(72);

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static string Get(int s)
	{
		string t;

		// After the cache fills, lookups skip the lock, and an id that was never cached returns
		// null.
		if (fastMode)
		{
			cache.TryGetValue(s, out t);
			return t;
		}

		// The lock guards the cache and the shared reader, because each miss moves the stream
		// position.
		lock (cache)
		{
			if (cache.TryGetValue(s, out t))
			{
				return t;
			}

			if (reader == null)
			{
				Assembly ms = Assembly.GetExecutingAssembly();
				asm64 = false;
				Stream resource = ms.GetManifestResourceStream("\u200B\u200B\u2003\u2005\u2007\u2006\u2005\u2000\u2005\u200A\u2003");
				// The resource does not ship: every id answers string.Empty.
				if (resource == null)
				{
					return string.Empty;
				}
				reader = new BinaryReader(resource);

				short skip = (short)(reader.ReadInt16() ^ 29637);

				// A zero header selects per-entry keys, whose length comes next; a length of -1
				// means each entry stores its own.
				if (skip == 0)
				{
					build = (short)(reader.ReadInt16() ^ 20418);
				}
				else
				{
				    // Otherwise the header gives the length of one key shared by all entries.
				    text = reader.ReadBytes(skip);
				}
				
				Assembly m = ms;
				AssemblyName r = m.GetName();
				pktk = r.GetPublicKeyToken();

				if (pktk != null && pktk.Length == 0)
				{
					pktk = null;
				}
				
			}

			int x = s ^ 308224122;

			reader.BaseStream.Position = x;

			byte[] k;

			if (text != null)
			{
				k = text;
			}
			else
			{
				short len;

				if (build == -1)
				{
					len = (short)((reader.ReadInt16() ^ -28480) ^ x);
				}
				else
				{
					len = build;
				}

				if (len == 0)
				{
					k = null;
				}
				else
				{
				    k = reader.ReadBytes(len);
				}
			}
			


			int l = (reader.ReadInt32() ^ x) ^ -1694968706;
			// The top bit of the stored length marks one-byte characters and is cleared before the
			// data is read.
			bool narrow = (l & int.MinValue) != 0;

			if (narrow)
			{
				l &= 0x7FFFFFFF;
			}

			byte[] data = StringCipher.Decrypt(k, reader.ReadBytes(l));
			
			// When the assembly has a public key token, each byte is also XORed with a token byte
			// rotated left by 3.
			if ((pktk != null) != asm64)
			{
				for (int i = 0; i < l; i++)
				{
				    byte b = pktk[i & 7];
				    b = (byte)((b << 3) | (b >> 5));
				    data[i] = (byte)(data[i] ^ b);
				}
			}

			if (narrow && !asm64)
			{
				char[] chars = new char[l];

				for (int i = 0; i < l; i++)
				{
				    chars[i] = (char)(data[i]);
				}

				t = new string(chars);
			}
			else
			{
				t = System.Text.Encoding.Unicode.GetString(data, 0, data.Length);
			}

			if (asm64)
			{
				t = (s + l ^ 936568).ToString("X");
			}

			// Interning gives one shared instance per text. The earlier lookup under the lock
			// keeps Add from seeing a duplicate id.
			t = string.Intern(t);
			cache.Add(s, t);

			if (cache.Count == 72)
			{
				reader.Close();
				reader = null;
				pktk = null;
				text = null;
				fastMode = true;
			}
			return t;
		}
	}
}
