/// <summary>
/// Contract to encrypt a string and to try decrypting one, with success returned as a boolean.
/// </summary>
public interface IEncryption
{
  string Encrypt(string plainText);
  bool TryDecrypt(string cipherText, out string plainText);
}
