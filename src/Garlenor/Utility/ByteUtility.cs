using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace Garlenor.Utility
{
	/// <summary>
	/// ByteUtility の概要の説明です。
	/// </summary>
	public class ByteUtility
	{
	
		[DllImport("msvcrt.dll")]
		private static extern IntPtr memcmp( byte[] b1, byte[] b2, IntPtr count );
		
		/// <summary>
		/// バイト配列の比較
		/// </summary>
		/// <param name="b1">比較データ1</param>
		/// <param name="b2">比較データ2</param>
		/// <returns>一致していたらtrue そうでなければfalse</returns>
		public bool Compare( byte[] b1, byte[] b2 )
		{
			// カウントサイズ比較
			if ( b2 == null || b1.Length != b2.Length )
				return false;
			IntPtr retVal = memcmp(b1, b2, (IntPtr)b1.Length);
			
			return (retVal == IntPtr.Zero);
		}

	}
}
