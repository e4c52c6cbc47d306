/*
 * Returns a new array of a requested length holding the elements of an existing one, with int,
 * string and object versions that share the same logic. Extra slots keep the element type's
 * default, zero or null, and surplus elements are dropped.
 */
using System;

namespace Telsano.Utility
{
	/// <summary>
	/// 配列を操作するクラス
	/// </summary>
	public class AwArrayConvert
	{
		/// <summary>
		/// The private constructor keeps the class from being instantiated; it offers only static
		/// methods.
		/// </summary>
		private AwArrayConvert()
		{
		}

		/// <summary>
		/// Int32配列の長さを変更します。
		/// </summary>
		/// <param name="targetArray">変換対象配列</param>
		/// <param name="newLength">新しい配列の長さ</param>
		/// <returns>変換後の配列</returns>
		public static int[] ConvertArrayLength(int[] targetArray, int newLength)
		{
			// A negative newLength makes this allocation throw before anything is copied.
			int[] newArray = new int[newLength];

			// A null source yields an all-default array of newLength, which lets callers grow a
			// list from null, as AwHeaderRead does with Received.
			if (targetArray == null)
			{
				return newArray;
			}

			//古い配列の方が短いか同じ場合
			if (targetArray.Length <= newLength)
			{
				//末尾はそのまま
				Array.Copy(targetArray, newArray, targetArray.Length);
			}
			else
			{ 
				//末尾を切り取る
				Array.Copy(targetArray, newArray, newLength);
			}

			return newArray;

		}

		/// <summary>
		/// 文字列の配列の長さを変更します。
		/// </summary>
		/// <param name="targetArray">変換対象配列</param>
		/// <param name="newLength">新しい配列の長さ</param>
		/// <returns>変換後の配列</returns>
		public static string[] ConvertArrayLength(string[] targetArray, int newLength)
		{
			// Example: a two-element array [a, b] with newLength 3 gives [a, b, null]; with
			// newLength 1 it gives [a].
			string[] newArray = new string[newLength];

			if (targetArray == null)
			{
				return newArray;
			}

			//古い配列の方が短いか同じ場合
			if (targetArray.Length <= newLength)
			{
				//末尾はそのまま
				Array.Copy(targetArray, newArray, targetArray.Length);
			}
			else
			{ 
				//末尾を切り取る
				Array.Copy(targetArray, newArray, newLength);
			}

			return newArray;

		}

		/// <summary>
		/// Object型の配列の長さを変更します。
		/// </summary>
		/// <param name="targetArray">変換対象配列</param>
		/// <param name="newLength">新しい配列の長さ</param>
		/// <returns>変換後の配列</returns>
		public static object[] ConvertArrayLength(object[] targetArray, int newLength)
		{
			object[] newArray = new object[newLength];

			if (targetArray == null)
			{
				return newArray;
			}

			//古い配列の方が短いか同じ場合
			if (targetArray.Length <= newLength)
			{
				//末尾はそのまま
				Array.Copy(targetArray, newArray, targetArray.Length);
			}
			else
			{ 
				//末尾を切り取る
				Array.Copy(targetArray, newArray, newLength);
			}

			return newArray;

		}
	}
}
