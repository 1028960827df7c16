using System.Security.Cryptography;

internal class RSA
{
    /// <summary>
    /// Results come back through ref, so the caller's array variables may be replaced.
    /// </summary>
    public static void SimpleParseASN1(string publicKey, ref byte[] modulus, ref byte[] exponent)
    {
    }
}
