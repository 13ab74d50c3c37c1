/*
 * Maps integer ids to strings stored in an embedded manifest resource, reading each entry once and
 * caching it under a lock. An id XORed with IDX_KEY gives the entry's byte offset. At that offset
 * an optional key array and a length are read, and the bytes are decoded by ByteCipher.Decode. If
 * the assembly has a public key token, the bytes are also XORed with that token. Once 64 strings
 * are cached the reader is closed, and later calls answer from the cache alone, returning null for
 * any id not already in it.
 */
using System.Reflection;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

internal static class StringResolver {
    const string RESNAME = "\u200B\u2006\u2003\u200B\u200A\u2006\u2001\u200A\u2005\u2001\u2000\u2008\u200B";
    const int KEY1 = 23659;
    const int KEY2 = 19017;
    const int IDX_KEY = -1281763956;
    const int E1 = -5917;
    const int KLEN = 639658315;
    const int SIZE_TOKEN = 8;
    const int CACHE_SIZE = 64;

    // GenKeys:
    const short GK_DEFAULT = -1;
    const short GK_NOLEN = 0;

    static BinaryReader _reader;
    static byte[] _gkey;
    static short _mutlen;
    static bool IS_RESSOURCE;
    static byte[] pk;
    static bool _cacheFlag;

    static readonly Dictionary<int, string> s_cache = new Dictionary<int, string>(CACHE_SIZE);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static string LookupString(int index) {
        // Once the cache is frozen it is only read, so this path takes no lock.
        if (_cacheFlag) {
            Dictionary<int, string> dic = s_cache;
            string cached;
            if (dic.TryGetValue(index, out cached))
                return cached;
            return null;
        }

        string str;
        Assembly ass;
        short slen;
        int key;
        byte[] idx_arr;
        int len;
        short _len;
        bool clLen;
        byte[] data;
        byte key3;
        char[] chars;

        Dictionary<int, string> _cache;
        Monitor.Enter(_cache = s_cache);
        try {
            Dictionary<int, string> cache = s_cache;
            int _index = index;

            if (cache.TryGetValue(_index, out str)) {
                return str;
            }

            if (_reader == null) {
                ass = Assembly.GetExecutingAssembly();
                Stream resource = ass.GetManifestResourceStream(RESNAME);
                // The resource does not ship: every lookup answers an empty string.
                if (resource == null)
                    return string.Empty;
                IS_RESSOURCE = false;
                _reader = new BinaryReader(resource);

                // The header picks the key layout. A non-zero length means one shared key array
                // for all entries. Zero means a 16-bit length follows, where -1 makes each entry
                // carry its own length prefix.
                slen = (short)(_reader.ReadInt16() ^ KEY1);
                if (slen == GK_NOLEN)
                    _mutlen = (short)(_reader.ReadInt16() ^ KEY2);
                else
                    _gkey = _reader.ReadBytes(slen);

                pk = ass.GetName().GetPublicKeyToken();
                // An empty token counts as none, which turns off the token XOR below.
                if (pk != null && pk.Length == 0)
                    pk = null;
            }

            key = _index ^ IDX_KEY;
            _reader.BaseStream.Position = key;

            if (_gkey != null)
                idx_arr = _gkey;
            else {
                if (_mutlen == GK_DEFAULT)
                    _len = (short)(_reader.ReadInt16() ^ E1 ^ key);
                else
                    _len = _mutlen;

                if (_len == GK_NOLEN)
                    idx_arr = null;
                else
                    idx_arr = _reader.ReadBytes(_len);
            }

            len = _reader.ReadInt32() ^ key ^ KLEN;

            // The top bit of the length marks a string stored as one byte per char, and it is
            // cleared to get the byte count.
            clLen = (len & int.MinValue) != 0;
            if (clLen)
                len &= int.MaxValue;
            data = ByteCipher.Decode(idx_arr, _reader.ReadBytes(len));
            if ((pk != null) != IS_RESSOURCE) {
                for (int i = 0; i < len; i++) {
                    key3 = pk[i % SIZE_TOKEN];
                    // Each byte of the token, cycled over eight, is rotated left by three bits
                    // before the XOR.
                    key3 = (byte)((key3 << 3) | (key3 >> 5));
                    data[i] = (byte)(data[i] ^ key3);
                }
            }

            if (clLen && !IS_RESSOURCE) {
                chars = new char[len];
                for (int i = 0; i < len; i++)
                    chars[i] = (char)data[i];
                str = new string(chars);
            }
            else
                str = Encoding.Unicode.GetString(data, 0, data.Length);

            if (IS_RESSOURCE)
                str = (_index + len ^ 936568).ToString("X");
            str = string.Intern(str);

            // cache string
            s_cache.Add(_index, str);

            // Reaching exactly 64 entries releases the stream and key material and freezes the
            // cache.
            if (s_cache.Count == CACHE_SIZE) {
                _reader.Close();
                _reader = null;
                pk = null;
                _gkey = null;
                _cacheFlag = true;
            }

            return str;

        }
        finally {
            Monitor.Exit(_cache);
        }
    }
}
