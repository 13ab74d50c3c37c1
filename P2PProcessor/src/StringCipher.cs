/// <summary>
/// XORs each byte of d in place with k[1], the previous input byte plus 3 and a generator stream
/// seeded from k and d's length; k needs at least three bytes.
/// </summary>
static class StringCipher
{
	public static byte[] Decrypt(byte[] k, byte[] d)
	{
		byte n = k[1];
		int e = d.Length;
		byte c = (byte)((e + 11) ^ (n + 7));

		uint s = k[0] | ((uint)k[2] << 8);
		s += (uint)c << 3;
		ushort w = 0;

		for (int i = 0; i < e; i++)
		{
			if ((i & 1) == 0)
			{
			    s = (s * 214013) + 2531011;
			    w = (ushort)(s >> 16);
			}

			byte r = (byte)w;
			w >>= 8;

			byte m = d[i];
			d[i] = (byte)(m ^ n ^ (c + 3) ^ r);
			c = m;
		}

		return d;
	}
}
