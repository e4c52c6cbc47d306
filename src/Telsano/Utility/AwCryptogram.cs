/*
 * Encrypts and decrypts whole byte arrays with DES in a single TransformFinalBlock call, using the
 * same bytes as key and IV, so Decrypt reverses Encrypt only with the same key. Null or empty data
 * or key yields an empty array instead of an exception.
 */
using System;
using System.Security.Cryptography;

namespace Telsano.Utility {
	/// <summary>
	/// AwCryptogramに関する概要の説明です。
	/// </summary>
	public class AwCryptogram {
		/// <summary>
		/// srcをkeyを使ってEncryptする
		/// </summary>
		/// <param name="src">生データ</param>
		/// <param name="key">暗号化キー</param>
		/// <returns>暗号化したデータバイト配列</returns>
		public static Byte[] Encrypt(Byte[] src, Byte[] key) {
			Byte[] retBytes = new Byte[0];

			if(src == null || src.Length == 0) {
				return retBytes;
			}
			if(key == null || key.Length == 0) {
				return retBytes;
			}

			using(DESCryptoServiceProvider cdsp = new DESCryptoServiceProvider()) {
				// DES takes an 8-byte key and IV, so other key lengths make these setters throw.
				cdsp.Key = key;
				cdsp.IV  = key;
				// The provider's default CBC mode with PKCS7 padding applies, so output is padded
				// to a multiple of 8 bytes; 5 input bytes give 8.
				using(ICryptoTransform des = cdsp.CreateEncryptor()) {
					retBytes = des.TransformFinalBlock(src, 0, src.Length);
				}
			}

			return retBytes;
		}

		/// <summary>
		/// srcをkeyを使ってDecryptする
		/// </summary>
		/// <param name="src">暗号化されたデータ</param>
		/// <param name="key">暗号化キー</param>
		/// <returns>復号化したデータ</returns>
		public static Byte[] Decrypt(Byte[] src, Byte[] key) {
			Byte[] retBytes = new Byte[0];

			if(src == null || src.Length == 0) {
				return retBytes;
			}
			if(key == null || key.Length == 0) {
				return retBytes;
			}

			using(DESCryptoServiceProvider cdsp = new DESCryptoServiceProvider()) {
				cdsp.Key = key;
				cdsp.IV = key;
				using(ICryptoTransform des = cdsp.CreateDecryptor()) {
					// Input not produced with the same key, or whose length is not a multiple of
					// 8, makes TransformFinalBlock throw rather than return an empty array.
					retBytes = des.TransformFinalBlock(src, 0, src.Length);
				}
			}

			return retBytes;
		}

		/// <summary>
		/// 本クラスのインスタンス化不許可
		/// </summary>
		private AwCryptogram() {
		}
	}
}
