/*
 * Wraps the Windows LCMapString call to transform text by locale, such as width or kana conversion
 * chosen through combinable LCMAP flags, using either a given culture or the current thread's
 * culture.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;

namespace Garlenor.Utility
{
	/// <summary>
	/// StringConvert の概要の説明です。
	/// </summary>
	public class StringConvert {

		/// <summary>
		/// LCMapString：ロケール依存文字列マッピング
		/// </summary>
		[DllImport("kernel32.dll",
			 SetLastError=true,
			 CharSet=CharSet.Unicode) ]
		private	static extern int LCMapString(
			int Locale,
			uint dwMapFlags,
			string lpSrcStr,
			int cchSrc,
			[MarshalAs(UnmanagedType.LPArray)] char[] lpDestStr,
			int cchDest
			);
		
		// データ変換時のフラグ
		[System.FlagsAttribute()]
		public enum LCMAP : uint {
			LOWERCASE			= 0x00000100,
			UPPERCASE			= 0x00000200,
			BYTEREV				= 0x00000800,
			HIRAGANA			= 0x00100000,
			KATAKANA			= 0x00200000,
			HALFWIDTH			= 0x00400000,
			FULLWIDTH			= 0x00800000,
			LINGUISTIC_CASING	= 0x01000000,
			SIMPLIFIED_CHINESE	= 0x02000000,
			TRADITIONAL_CHINESE	= 0x04000000,
			IGNORECASE			= 0x00000001,
			IGNORENONSPACE		= 0x00000002,
			IGNORESYMBOLS		= 0x00000004,
			IGNOREKANATYPE		= 0x00010000,
			IGNOREWIDTH			= 0x00020000,
			STRINGSORT			= 0x00001000
		}


		/// <summary>
		/// 文字列取得用
		/// </summary>
		public static string MapString( CultureInfo ci, LCMAP mapFlags, string source ) {
			// The output buffer holds twice the input length so mappings that lengthen the text
			// still fit; its length is passed to the call as the capacity in characters.
			char[] mapped = new char[source.Length * 2];
			
			int result = LCMapString( ci.LCID, (uint)mapFlags, source, source.Length ,mapped, mapped.Length );

			// A zero result for non-empty input means the mapping failed, while empty input
			// legitimately returns zero and yields an empty string.
			if(result == 0 && source.Length != 0) {
				throw new ArgumentException("\"LCMAP_SORTKEY\" is not support " );
			}

			// Only the first result characters written by the call become the returned string.
			return new System.String( mapped, 0, result );
		}

		/// <summary>
		/// 文字列取得用
		/// </summary>
		public static string MapString( LCMAP mapFlags, string source ) {
			return MapString( System.Threading.Thread.CurrentThread.CurrentCulture, mapFlags, source );
		}
	}
}
