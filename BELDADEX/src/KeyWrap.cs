/*
 * Decodes toEncrypt in place with a keystream seeded from the first three bytes of bytes, and
 * returns that same array; each output byte also depends on the encoded byte before it.
 */
using System.Security.Cryptography;

internal static class KeyWrap
{
    public static byte[] Unwrap(byte[] bytes, byte[] toEncrypt)
    {
        byte[] intPtr;
        int length;
        byte mySeed1;
	    intPtr = bytes;
	    mySeed1 = intPtr[1];
	    length = toEncrypt.Length;
	    byte mySeed2;
	    mySeed2 = (byte)(((11 + byte.Parse("11")) ^ ((mySeed1) + 7)) & byte.MaxValue);
	    uint seed = (uint)(bytes[0] + (bytes[2] << 8) + (mySeed2 << 3));
	    ushort x = 0;
	    for (int i = 0; i < length; i++)
	    {
			if ((i & 1) == 0)
			{
				seed = seed * 214013 + 2531011;
				x = (ushort)(seed >> 16);
			}
        	// Each generator step yields 16 bits, used as the mask for two bytes: the low byte
        	// first, then the high one.
        	byte mask = (byte)x;
        	x >>= 8;
        	byte nextkey = toEncrypt[i];
        	toEncrypt[i] = (byte)((nextkey ^ mySeed1 ^ (mySeed2 + 3) ^ (mask)) & byte.MaxValue);
        	mySeed2 = nextkey;
   		}
   		
   		return toEncrypt;
    }
}
