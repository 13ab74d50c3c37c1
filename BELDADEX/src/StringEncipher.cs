/*
 * Returns the text stored under an index in an embedded resource, reading and decoding each entry
 * the first time it is asked for and caching it afterwards. The first call opens the resource and
 * reads its header. Each entry is then found by position and its key bytes and length are read.
 * Its bytes are decoded by KeyWrap.Unwrap and, when the assembly has a public key token, mixed
 * with that token. After the 367th distinct entry the reader is closed and later lookups only read
 * the cache.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

internal static class StringEncipher
{
    private static readonly Dictionary<int, string> cache = new Dictionary<int, string>(367);
	private static BinaryReader reader;
	private static byte[] sharedKey;
	private static short fixedKeyLength;
	private static bool hexMode;
	private static byte[] publicKeyToken;
	private static bool complete;
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static string Get(int idx)
    {
        string value;
        // Once complete is set the cache no longer changes, so it is read here without the lock.
        if (complete)
        {
            cache.TryGetValue(idx, out value);
            return value;
        }
	    lock (cache)
        {
			if (cache.TryGetValue(idx, out value))
				return value;
			if (reader == null)
			{
				Assembly assembly = Assembly.GetExecutingAssembly();
			    hexMode = false;
				reader = new BinaryReader(assembly.GetManifestResourceStream("\u200B\u200B\u2001\u2008\u2007\u2001\u2006\u2007\u200A\u2005\u2006\u2006"));
				short headerLength;
	    		headerLength = (short)(reader.ReadInt16() ^ -4227);
		        if (headerLength == 0)
		            fixedKeyLength = (short)(reader.ReadInt16() ^ -21835);
		        else
		            sharedKey = reader.ReadBytes(headerLength);
				AssemblyName an = assembly.GetName();
				publicKeyToken = an.GetPublicKeyToken();
				if (publicKeyToken != null && publicKeyToken.Length == 0)
					publicKeyToken = null;
			}

			int position;
	    	position = idx ^ 1250656893;
	    	reader.BaseStream.Position = position;
			byte[] encodedBytes;
        	if (sharedKey != null)
	            encodedBytes = sharedKey;
	        else
	        {
		        short charLen;
		        if (fixedKeyLength == -1)
		            charLen = (short)((reader.ReadInt16() ^ 0x2FDE ^ position) & 0xFFFF);
		        else
		        	charLen = fixedKeyLength;
            
		        if (charLen == 0)
		            encodedBytes = null;
		        else
		            encodedBytes = reader.ReadBytes(charLen);
			}
			int length;
	        length = reader.ReadInt32() ^ position ^ -2126679794;
	        // The top bit of the length marks an entry stored as one byte per character; otherwise
	        // the bytes are read as UTF-16.
	        bool singleByteChars = (length & int.MinValue) != 0;
	        if (singleByteChars)
	            length &= int.MaxValue;
	        byte[] uniqueKey;
	        uniqueKey = KeyWrap.Unwrap(encodedBytes, reader.ReadBytes(length));
	        
	        if (publicKeyToken != null != hexMode)
	        {
				for (int i = 0; i < length; i++)
	       		{
		            byte inSeed = publicKeyToken[i & 7];
		            // Rotates the token byte left by three bits: 0x81 becomes 0x0C.
		            inSeed = (byte)((inSeed << 3) | (inSeed >> 5));
		            uniqueKey[i] ^= inSeed;
		        }
	        }
	        if (singleByteChars && !hexMode)
	        {
		        char[] chars = new char[length];
		        for (int i = 0; i < length; i++)
		        {
			        chars[i] = (char)uniqueKey[i];
		        }
		        value = new string(chars);
	        }
	        else
				value = Encoding.Unicode.GetString(uniqueKey, 0, uniqueKey.Length);

			if (hexMode)
	            value = ((idx + length) ^ 936568).ToString("X");

	        value = String.Intern(value);
	   		cache.Add(idx, value);
	        // When the count reaches 367, which is also the cache's initial capacity, the shared
	        // state is dropped and complete tells later calls to skip the lock.
	        if (cache.Count == 367)
	        {
		        reader.Close();
		        reader = null;
		        publicKeyToken = null;
		        sharedKey = null;
		        complete = true;
	        }	
        }

        return value;
    }
}
