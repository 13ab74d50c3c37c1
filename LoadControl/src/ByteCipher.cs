/// <summary>
/// Decodes keyB in place and returns that same array: each byte is XORed with keyA[1], with a
/// chained value plus 3 (first a seed built from keyB's length, then the previous undecoded byte),
/// and with the next byte of a linear congruential stream.
/// </summary>
internal static class ByteCipher {

    public static byte[] Decode(byte[] keyA, byte[] keyB) {
        int keyLenBits = keyB.Length;
        byte kp = keyA[1];
        byte key2 = (byte)(keyB.Length + 11 ^ kp + 7);
        uint prgState = (uint)((keyA[0] + (keyA[2] << 8)) + (key2 << 3));

        ushort rnd = 0;
        for (int i = 0; i < keyLenBits; i++) {
            if ((i & 1) == 0) {
                unchecked
                {
                    prgState = prgState * 214013u + 2531011u;
                }
                rnd = (ushort)(prgState >> 16);
            }
            byte rb = (byte)rnd;
            rnd >>= 8;
            byte keyByte = keyB[i];
            keyB[i] = (byte)(keyByte ^ kp ^ (key2 + 3) ^ rb);
            key2 = keyByte;
        }
        return keyB;
    }
}
