using System;
using System.Text;

/// <summary>
/// Base64 of UTF-8 text, the encoding of the save blobs sent to the server.
/// </summary>
public static class Base64Encryptor
{
	public static string Base64Encode(string text)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(text ?? string.Empty));
	}

	public static string Base64Decode(string encoded)
	{
		return Encoding.UTF8.GetString(Convert.FromBase64String(encoded ?? string.Empty));
	}
}
