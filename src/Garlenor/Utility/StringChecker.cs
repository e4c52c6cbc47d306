using System.Text;

namespace Garlenor.Utility {
	/// <summary>
	/// 文字列チェッククラス
	/// （半角文字・全角文字占有数チェック）
	/// </summary>
	public class StringChecker {
		static Encoding sjisEnc = Encoding.GetEncoding("Shift_JIS");

		/// <summary>
		/// 文字列が全角文字かどうかを調べる。
		/// </summary>
		/// <param name="str">チェックする文字列</param>
		/// <returns>true : 全角文字列 , false : 半角文字列</returns>
		public static bool isZenkaku(string str) {			
			int byteCount = sjisEnc.GetByteCount(str);

			return (byteCount == str.Length * 2);
		}

		/// <summary>
		/// 文字列が半角かどうかを調べる。
		/// </summary>
		/// <param name="str">チェックする文字列</param>
		/// <returns>true : 半角文字列 , false : 全角文字を含む文字列</returns>
		public static bool isHankaku(string str) {
			
			int byteCount = sjisEnc.GetByteCount(str);

			return (byteCount == str.Length);
		}
	}
}
