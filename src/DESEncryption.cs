/*
 * Encrypts strings with DES under a key derived from a fixed passphrase, and decrypts them back.
 * Encrypt draws a fresh random IV, uses it as the PBKDF2 salt for an 8-byte key, and returns
 * Base64 of the IV followed by the ciphertext. TryDecrypt reads the first 8 bytes back as IV and
 * salt, rebuilds the same key and decrypts the rest.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
public class DESEncryption : IEncryption
{
    /// <summary>
    /// PBKDF2 round count; Encrypt and TryDecrypt must use the same value or the derived keys will
    /// not match.
    /// </summary>
    private const Int32 Iterations = 1000;

    private string passphrase = "ENCRYPTION_PASSPHRASE_PLACEHOLDER";

    public string Encrypt(string plainText)
    {
        if (plainText == null)
        {
            throw new ArgumentNullException("plainText");
        }

        var cryptoServiceProvider = new DESCryptoServiceProvider();
        // A new IV on each call means the same plain text encrypts to different output each time.
        cryptoServiceProvider.GenerateIV();

        var rfc2898DeriveBytes = new Rfc2898DeriveBytes(passphrase, cryptoServiceProvider.IV, Iterations);
        byte[] key = rfc2898DeriveBytes.GetBytes(8);

        using (var memoryStream = new MemoryStream())
        {
            using (var cryptoStream = new CryptoStream(memoryStream, cryptoServiceProvider.CreateEncryptor(key, cryptoServiceProvider.IV), CryptoStreamMode.Write))
            {
                // The IV goes straight into the underlying stream before any cipher bytes, so it
                // fills the first 8 bytes, where TryDecrypt expects it.
                memoryStream.Write(cryptoServiceProvider.IV, 0, cryptoServiceProvider.IV.Length);

                byte[] data = Encoding.UTF8.GetBytes(plainText);
                cryptoStream.Write(data, 0, data.Length);
                // Pads and writes the last block; calling ToArray before this would leave that
                // block out.
                cryptoStream.FlushFinalBlock();

                var cipher = Convert.ToBase64String(memoryStream.ToArray());
                return cipher;
            }
        }
    }

    public bool TryDecrypt(string cipherText, out string plainText)
    {
        try
        {
            byte[] cipherData = Convert.FromBase64String(cipherText);

            using (var memoryStream = new MemoryStream(cipherData))
            {
                DESCryptoServiceProvider cryptoServiceProvider = new DESCryptoServiceProvider();
                // DES IVs are 8 bytes, matching the prefix Encrypt wrote.
                byte[] iv = new byte[8];
                memoryStream.Read(iv, 0, iv.Length);

                var rfc2898DeriveBytes = new Rfc2898DeriveBytes(passphrase, iv, Iterations);
                byte[] key = rfc2898DeriveBytes.GetBytes(8);

                using (var cryptoStream = new CryptoStream(memoryStream, cryptoServiceProvider.CreateDecryptor(key, iv), CryptoStreamMode.Read))
                {
                    using (var streamReader = new StreamReader(cryptoStream))
                    {
                        plainText = streamReader.ReadToEnd();
                        return true;
                    }
                }
            }
        }
        catch (Exception exception)
        {
            System.Console.WriteLine(exception);
            // Any failure ends here with an empty result and false, such as null or non-Base64
            // input, or a wrong key that breaks the padding.
            plainText = string.Empty;
            return false;
        }
    }
}
