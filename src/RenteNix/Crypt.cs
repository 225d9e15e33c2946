using System;
using System.Security.Cryptography;
using System.Text;

namespace RenteNix
{
	/// <summary>
	/// Encrypts the payloads exchanged with the game's server: AES-CBC with the game's key, a random IV
	/// in front of the cipher text, all as Base64. The server uses the same class both ways.
	/// </summary>
	public class Crypt
	{
		static readonly byte[] key = SHA256.HashData(Encoding.UTF8.GetBytes("RenteNix.Crypt.2"));

		public string GetCrypted(string data)
		{
			using (var aes = Aes.Create())
			{
				aes.Key = key;
				aes.GenerateIV();
				byte[] plain = Encoding.UTF8.GetBytes(data ?? string.Empty);
				byte[] cipher = aes.EncryptCbc(plain, aes.IV);
				byte[] all = new byte[aes.IV.Length + cipher.Length];
				Buffer.BlockCopy(aes.IV, 0, all, 0, aes.IV.Length);
				Buffer.BlockCopy(cipher, 0, all, aes.IV.Length, cipher.Length);
				return Convert.ToBase64String(all);
			}
		}

		/// <summary>
		/// Returns null when the text is not a payload of this class.
		/// </summary>
		public string GetDecrypted(string ctext)
		{
			try
			{
				byte[] all = Convert.FromBase64String(ctext.Trim());
				using (var aes = Aes.Create())
				{
					aes.Key = key;
					byte[] iv = new byte[16];
					Buffer.BlockCopy(all, 0, iv, 0, 16);
					byte[] plain = aes.DecryptCbc(new ReadOnlySpan<byte>(all, 16, all.Length - 16), iv);
					return Encoding.UTF8.GetString(plain);
				}
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}
