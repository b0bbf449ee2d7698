using UnityEngine;
using System;
using System.IO;
using System.Security.Cryptography;

/// <summary>
/// Reversible string encoding for PlayerPrefs values. The pref name itself seeds the key.
/// </summary>
public sealed class scCrypt	// simple obfuscater for decent common data types
{

	
	public scCrypt()
	{
	}
	
	static private byte[] GetBytes(string str)
	{
	    // Copies raw UTF-16 code units with no text encoding, two bytes per char.
	    byte[] bytes = new byte[str.Length * sizeof(char)];
		
	    System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
	    return bytes;
	}

	static private string GetString(byte[] bytes)
	{
	    char[] chars = new char[bytes.Length / sizeof(char)];
		
	    System.Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
	    return new string(chars);
	}

	
	private static Aes CreateAes(string sHash)
	{
		// Create an Aes object
		// with the specified key and IV.
		
		Aes aes = Aes.Create();
		
		if(null == aes )
		{
			Debug.Log ("CRYPT: Error - null AES object");
			return null;
		}
		
		byte[] Key = {	0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 
						0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 
						0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
						0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
		
		byte[] IV =  {	0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
						0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
		
		
		// scramble the above keys with a padded ark
		if(3> sHash.Length)
			sHash += "ark";
		
		byte[] hashKeys = GetBytes(sHash);
		int keyIndex = 0;
		
		// Each hash byte, cycling, shifts one byte in each half of the key and one IV byte. Each
		// shift is measured relative to hash byte 2, 0 or 1 respectively. A 6-byte hash repeats
		// every 6 positions.
		for(int xx=0;xx<16;xx++)
		{
			Key[xx] += (byte)( hashKeys[keyIndex] - hashKeys[2] );
			Key[xx+16] += (byte)( hashKeys[keyIndex] - hashKeys[0] );
			
			IV[xx] += (byte)( hashKeys[keyIndex] - hashKeys[1] );
			
			keyIndex++;
			if(keyIndex == hashKeys.Length)	// loop back to the beginning
				keyIndex = 0;
		}
		
		aes.Key = Key;
		aes.IV = IV;
		
		
		return aes;
	}
	
	
	
	public static string Encode(string plainText, string sHash)
	{

	    
		byte[] encrypted = new byte[1];
		
		

			Aes aes = CreateAes(sHash);	// shuffle the header
			
			
			if(null != aes)
			{
			    // Create an encryptor to perform the stream transform.
			    ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV);

	
				// Create the streams used for encryption.
				using (MemoryStream msEncrypt = new MemoryStream())
				{
					using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
					{
						using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
						{
							//Write all data to the stream.
							swEncrypt.Write(plainText);
						}
						// This is read only after the writer is disposed. Disposing closes the
						// CryptoStream, which writes the final padded block.
						encrypted = msEncrypt.ToArray();			
					}
				}
			}

			return Convert.ToBase64String(encrypted);
		
	}
	
	
	
	public static string Decode(string sText, string sHash)
	{
		// convert to byte array
	    byte[] cipherText = Convert.FromBase64String(sText);
		// Declare the string used to hold
	    // the decrypted text.
	    string plaintext = null;		
		
			Aes aes = CreateAes(sHash);
			
			if(null != aes)
			{
	    // Create a decrytor to perform the stream transform.
	    ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);

	
			using (MemoryStream msDecrypt = new MemoryStream(cipherText))
				{
					using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
					{
						
						using (StreamReader srDecrypt = new StreamReader(csDecrypt))
					
							// Read the decrypted bytes from the decrypting stream
							// and place them in a string.
							plaintext = srDecrypt.ReadToEnd();
					}
				}
			}
	
		return plaintext;
	}
	
	
	
	public string LoadFromPrefs(string sPref, string sDefault)
	{
		string sRet = sDefault;
		
		if(PlayerPrefs.HasKey(sPref))
		{
			// The pref name is the key, so a value copied under another pref name will not decode.
			sRet = Decode( PlayerPrefs.GetString(sPref), sPref);
		}
		else // if unfound, encode and store it
		{
			// The encoded default is set but not saved to disk here.
			PlayerPrefs.SetString(sPref, Encode( sDefault, sPref));		
		}
		
		return sRet;
	}
	
	public void SaveToPrefs(string sPref, string sValue)
	{
		PlayerPrefs.SetString(sPref, Encode( sValue, sPref));			
	}
	
	public bool PrefsHasKey(string sPref)
	{
		return PlayerPrefs.HasKey(sPref);
	}
}
