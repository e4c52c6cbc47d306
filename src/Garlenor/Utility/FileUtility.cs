/*
 * Shows a folder picker rooted at the desktop, with a starting folder preselected and new folders
 * allowed, and returns the chosen path.
 */
using System;
using System.Windows.Forms;

namespace Garlenor.Utility {
	/// <summary>
	/// FileUtility の概要の説明です。
	/// </summary>
	public class FileUtility {
		/// <summary>
		/// フォルダ選択ダイアログを表示し、選択されたフォルダのパスを取得する
		/// </summary>
		/// <param name="szDescription">ダイアログの上部に表示する 文字列</param>
		/// <param name="szBaseDir">初期状態で選択しておくフォルダのパス</param>
		/// <returns>選択されたフォルダのパス（キャンセルされた場合は空文字列）</returns>
		public string SelectDir( string szDescription, string szBaseDir ) {
			using( FolderBrowserDialog dialog = new FolderBrowserDialog() ) {
				dialog.Description = szDescription;
				dialog.RootFolder = Environment.SpecialFolder.Desktop;
				dialog.SelectedPath = szBaseDir;
				dialog.ShowNewFolderButton = true;
				
				// Any result other than OK, such as Cancel or closing the dialog, yields an empty
				// string rather than null.
				if( dialog.ShowDialog() != DialogResult.OK ) {
					return "";
				}

				return dialog.SelectedPath;
			}
		}
	}
}
