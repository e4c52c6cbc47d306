using System;
using System.Diagnostics;

namespace Garlenor.Utility {
	/// <summary>
	/// GarlenorLog の概要の説明です。
	/// </summary>
	public sealed class GarlenorLog : IDisposable {
		/// <summary>
		/// 年サフィックス用のフラグ
		/// </summary>
		public enum YearFlag {
			/// <summary>サフィックスとして年を利用しない</summary>
			YEAR_OFF = 0,
			/// <summary>サフィックスとして年を利用する</summary>
			YEAR_ON
			};

		/// <summary>
		/// このインスタンスが追加したトレース リスナ
		/// </summary>
		private TextWriterTraceListener listener;

		#region コンストラクタ群
		/// <summary>
		/// "App.log"のファイルが既定のトレース リスナとして追加
		/// </summary>
		public GarlenorLog(){
			string szAppName = "App";
			listener = new TextWriterTraceListener(szAppName + ".log");
			Trace.Listeners.Add(listener);
		}

		/// <summary>
		/// 指定したファイルが既定のトレース リスナとして追加
		/// </summary>
		/// <param name="szFile"> 指定したファイル名（拡張子".log"が付加される） </param>
		/// <param name="nYearFg"> 指定ファイルに年をつけるかどうかのフラグ。 [YearFlag.YEAR_ON or YearFlag.YEAR_OFF]</param>
		public GarlenorLog( string szFile, YearFlag nYearFg ){
			string szFileName;
			if( nYearFg == YearFlag.YEAR_OFF ){
				szFileName = szFile;
			}else{
				szFileName = szFile + DateTime.Now.ToString("_yyyy");
			}
			listener = new TextWriterTraceListener(szFileName + ".log");
			Trace.Listeners.Add(listener);
		}
		#endregion

		/// <summary>
		/// ログファイルに追加する。
		/// </summary>
		/// <param name="message">ファイルに書き込むメッセージ</param>
		public void WriteLog( object message ){
			DateTime now = DateTime.Now;
			Trace.WriteLine( string.Format("{0} : {1}", now.ToString( "yyyy/MM/dd HH:mm:ss" ), message ) );
			Trace.Flush();
		}
		
		/// <summary>
		/// 呼び出されると、GarlenorLog クラスのインスタンスによって使用されているすべてのリソースが解放される
		/// </summary>
		public void Dispose(){
			Trace.Listeners.Remove(listener);
			listener.Close();

			// このオブジェクトのファイナライザの呼び出しを不要とする
			GC.SuppressFinalize(this);
		}
	}
}
