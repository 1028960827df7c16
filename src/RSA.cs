using System.Security.Cryptography;

internal class RSA
{
    /// <summary>
    /// Results come back through ref, so the caller's array variables may be replaced.
    /// </summary>
    public static void SimpleParseASN1(string publicKey, ref byte[] modulus, ref byte[] exponent)
    {
        // The key is a SubjectPublicKeyInfo; the framework's RSA import does the ASN.1 parsing.
        using (var rsa = System.Security.Cryptography.RSA.Create())
        {
            rsa.ImportSubjectPublicKeyInfo(System.Convert.FromBase64String(publicKey), out _);
            RSAParameters parameters = rsa.ExportParameters(false);
            modulus = parameters.Modulus;
            exponent = parameters.Exponent;
        }
    }
}
