using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// DES with the game's fixed key: the data bins (Resources/Xml/*.bytes) and CryptoPrefs.
/// </summary>
public static class FileDes
{
	static readonly byte[] mKey = Encoding.ASCII.GetBytes("AlienPln");
	static readonly byte[] mIV = Encoding.ASCII.GetBytes("StarShip");

	// the stream handed out by DecryptDataToStream, until CloseStream
	static Stream mStream = null;

	public static byte[] Encrypt(byte[] data)
	{
		using (DES des = DES.Create())
		using (ICryptoTransform t = des.CreateEncryptor(mKey, mIV))
			return t.TransformFinalBlock(data, 0, data.Length);
	}

	public static byte[] Decrypt(byte[] data)
	{
		using (DES des = DES.Create())
		using (ICryptoTransform t = des.CreateDecryptor(mKey, mIV))
			return t.TransformFinalBlock(data, 0, data.Length);
	}

	public static Stream DecryptDataToStream(byte[] data)
	{
		CloseStream();
		mStream = new MemoryStream(Decrypt(data));
		return mStream;
	}

	public static void CloseStream()
	{
		if (mStream != null)
		{
			mStream.Close();
			mStream = null;
		}
	}

	/// <summary>Writes inFile encrypted to outFile (replacing it); forceDelete removes inFile afterwards.</summary>
	public static void EncryptFile(string inFile, string outFile, bool forceDelete)
	{
		File.WriteAllBytes(outFile, Encrypt(File.ReadAllBytes(inFile)));
		if (forceDelete)
			File.Delete(inFile);
	}
}
