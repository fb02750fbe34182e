using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using System;

/// <summary>
/// Encrypted PlayerPrefs wrapper, used on Unity3D for multiple plataforms.
/// </summary>
public static class UEncryptPrefs
{
    /// <summary>
    /// <see cref="Int32"/> PlayerPrefs encrypt wrapper.
    /// </summary>
    public static void SetInt(string key , int value){
		
		// Numbers are stored as their text form and read back by parsing that text.
		SetString (key,value.ToString ());

	}

    /// <summary>
    /// <see cref="Single"/> PlayerPrefs encrypt wrapper.
    /// </summary>
    public static void SetFloat(string key , float value){
		
		SetString (key,value.ToString ());

	}

    /// <summary>
    /// <see cref="Int32"/> PlayerPrefs decrypt wrapper.
    /// </summary>
    public static int GetInt(string key){
		
		// A missing key reads as an empty string, so int.Parse throws FormatException. Use the
		// overload with a default when the key may be absent.
		return int.Parse(GetString (key));
		
	}

    /// <summary>
    /// <see cref="Int32"/> PlayerPrefs decrypt wrapper.
    /// </summary>
    public static int GetInt(string key , int defaultValue){
		return int.Parse(GetString (key,defaultValue.ToString()));
	}

    /// <summary>
    /// <see cref="Single"/> PlayerPrefs decrypt wrapper.
    /// </summary>
    public static float GetFloat(string key){
		
		return float.Parse(GetString (key));

	}

    /// <summary>
    /// <see cref="Single"/> PlayerPrefs decrypt wrapper.
    /// </summary>
    public static float GetFloat(string key , float defaultValue){
		return float.Parse(GetString (key,defaultValue.ToString()));
	}


    /// <summary>
    /// <see cref="String"/> PlayerPrefs encrypt wrapper.
    /// </summary>
    public static void SetString(string key , string value){

        var encryption = new DESEncryption();

        // PlayerPrefs holds the hex MD5 of the key name, never the name itself. HasKey and
        // GetString must hash the same way to find the entry.
        var keyMd5 = GenerateMD5(key);
		string result = encryption.Encrypt(value);

		PlayerPrefs.SetString(keyMd5 , result);
		
	}

    /// <summary>
    /// <see cref="String"/> PlayerPrefs decrypt wrapper.
    /// </summary>
    public static string GetString(string key)
    {
        var keyMd5 = GenerateMD5(key);

        if (PlayerPrefs.HasKey(keyMd5))
        {
            var encryption = new DESEncryption();
            string crypted = PlayerPrefs.GetString(keyMd5);
            string result;
            // The return value is ignored. On failure result is empty, so a corrupted entry reads
            // as an empty string.
            encryption.TryDecrypt(crypted, out result);
            return result;
        }

        // A missing key gives an empty string, never null.
        return string.Empty;
    }


    /// <summary>
    /// <see cref="String"/> PlayerPrefs decrypt wrapper.
    /// </summary>
    public static string GetString(string key , string defaultValue){

        if (HasKey(key))
        {
            return GetString(key);
        }
		else
		{
			// The default is written back, so later reads find a stored value.
			SetString(key ,defaultValue);
			return defaultValue;
		}

	}
	
	/// <summary>
	/// Returns true if key exists in the preferences.
	/// </summary>
	public static bool HasKey(string key){
        string keyMd5 = GenerateMD5(key);
		bool ret = PlayerPrefs.HasKey(keyMd5);
		return ret;
	}
	
	/// <summary>
	/// Generate the MD5 key
	/// </summary>
	private static string GenerateMD5(string text){
		
		MD5 md5 = MD5.Create();
		
		byte[] inputBytes = Encoding.UTF8.GetBytes(text);
		byte[] hash = md5.ComputeHash(inputBytes);
		
		StringBuilder padrao = new StringBuilder();
		for (int i = 0; i < hash.Length; i++){
			// "X2" gives two uppercase hex digits per byte, so the 16-byte hash becomes a
			// 32-character key.
			padrao.Append(hash[i].ToString("X2"));
		}
		
		return padrao.ToString();
		
	}
}
