/*
 * Adds custom text items and separators to a WinForms form's system menu through user32 calls,
 * keeps one click handler per item id, and sets or reads a check mark on those items. Add records
 * each handler in a dictionary keyed by the menu id. WindowMenuProc must be called from the form's
 * window procedure so that a WM_SYSCOMMAND carrying one of those ids runs the matching handler.
 * Every method fetches the system menu handle again from form.Handle rather than caching it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;

// システムメニュー拡張用クラス
class RuleWindowMenu
{
	// WIN32定数定義
	private const Int32 MIIM_STATE = 0x00000001;
	private const Int32 MIIM_ID = 0x00000002;
	private const Int32 MIIM_SUBMENU = 0x00000004;
	private const Int32 MIIM_CHECKMARKS = 0x00000008;
	private const Int32 MIIM_TYPE = 0x00000010;
	private const Int32 MIIM_DATA = 0x00000020;
	private const Int32 MIIM_STRING = 0x00000040;
	private const Int32 MIIM_BITMAP = 0x00000080;
	private const Int32 MIIM_FTYPE = 0x00000100;

	private const Int32 MFT_STRING = 0x00000000;
	private const Int32 MFT_BITMAP = 0x00000004;
	private const Int32 MFT_MENUBARBREAK = 0x00000010;
	private const Int32 MFT_MENUBREAK = 0x00000020;
	private const Int32 MFT_OWNERDRAW = 0x00000100;
	private const Int32 MFT_RADIOCHECK = 0x00000200;
	private const Int32 MFT_SEPARATOR = 0x00000800;
	private const Int32 MFT_RIGHTORDER = 0x00002000;
	private const Int32 MFT_RIGHTJUSTIFY = 0x00004000;

	/// <summary>
	/// ウィンドウメニュー拡張用の構造体
	/// </summary>
	private struct MENUITEMINFO
	{
		/// <summary>
		/// Fields follow the Win32 layout order, and a C# struct is marshalled sequentially by
		/// default, so reordering them would misalign what InsertMenuItem reads.
		/// </summary>
		internal UInt32 cbSize;
		internal UInt32 fMask;
		internal UInt32 fType;
		internal UInt32 fState;
		internal UInt32 wID;
		internal IntPtr hSubMenu;
		internal IntPtr hbmpChecked;
		internal IntPtr hbmpUnchecked;
		internal UInt32 dwItemData;
		internal string dwTypeData;
		internal UInt32 cch;
		internal IntPtr hbmpItem;
	}

	[DllImport("USER32.DLL")]
	static extern IntPtr GetSystemMenu(
		IntPtr hWnd,		// ハンドル
		uint bRevert		// リセットフラグ
	);

	[DllImport("USER32.DLL")]
	static extern bool InsertMenuItem(
		IntPtr hMenu,		// ハンドル
		uint uItem,			// 挿入位置
		bool fByPosition,	// uItemによる指定法法　trueだと位置指定
		ref MENUITEMINFO mii
	);

	[DllImport("USER32.DLL")]
	static extern uint CheckMenuItem(
		IntPtr hMenu,		// ハンドル
		uint uItem,			// 場所
		uint uCheck			// 制御フラグ
	);

	[DllImport("USER32.DLL")]
	static extern uint GetMenuState(
		IntPtr hMenu,
		uint uItem,
		uint uFlags
	);

	Form form;
	Dictionary<int, Delegate> delegates;

	//コンストラクター
	internal RuleWindowMenu(Form form)
	{
		this.form = form;
		this.delegates = new Dictionary<int, Delegate>();
	}

	// システムメニューにアイテム追加
	internal void Add(string str, int id, Delegate onClick)
	{
		// ウィンドウハンドルからシステムメニューのハンドルを取得
		IntPtr hSysMenu = GetSystemMenu(form.Handle, 0x00);

		// メニューアイテム作成
		MENUITEMINFO mii = new MENUITEMINFO();

		// Win32 reads cbSize to know which fields the structure holds, so it is taken from the
		// marshalled size rather than written as a constant.
		mii.cbSize = (UInt32)Marshal.SizeOf(typeof(MENUITEMINFO));

		// Only the string and id fields are flagged as valid, so the text and wID set below are
		// what InsertMenuItem applies.
		mii.fMask = MIIM_STRING | MIIM_ID;
		mii.fType = MFT_MENUBARBREAK;
		mii.fState = 0;

		mii.wID = (UInt32)id;

		mii.hSubMenu = IntPtr.Zero;
		mii.hbmpChecked = IntPtr.Zero;
		mii.hbmpUnchecked = IntPtr.Zero;

		mii.dwItemData = 0;
		mii.dwTypeData = str;
		mii.cch = 0;

		mii.hbmpItem = IntPtr.Zero;

		// システムメニューにアイテム追加
		InsertMenuItem(hSysMenu, uint.MaxValue, false, ref mii);

		// The handler is stored after the insertion, and Dictionary.Add throws ArgumentException
		// on a duplicate id, which leaves the new item in the menu with no handler.
		delegates.Add(id, onClick);
	}

	// メニューに区切り線追加
	internal void AddSeparator()
	{
		// ウィンドウハンドルから　システムメニューのハンドルを取得
		IntPtr hSysMenu = GetSystemMenu(form.Handle, 0x00);

		// メニューアイテムを作成
		MENUITEMINFO mii = new MENUITEMINFO();

		mii.cbSize = (UInt32)Marshal.SizeOf(typeof(MENUITEMINFO));

		// Only the type is flagged, so the separator carries no id or text.
		mii.fMask = MIIM_FTYPE;
		mii.fType = MFT_SEPARATOR;
		mii.fState = 0;

		mii.wID = 0;

		mii.hSubMenu = IntPtr.Zero;
		mii.hbmpChecked = IntPtr.Zero;
		mii.hbmpUnchecked = IntPtr.Zero;

		mii.dwItemData = 0;
		mii.dwTypeData = string.Empty;
		mii.cch = 0;

		mii.hbmpItem = IntPtr.Zero;

		// システムメニューにアイテム追加
		InsertMenuItem(hSysMenu, uint.MaxValue, false, ref mii);
	}

	internal void CheckedItem(int id)
	{
		// ウィンドウハンドルからシステムメニューのハンドルを取得
		IntPtr hSysMenu = GetSystemMenu(form.Handle, 0x00);

		// Sets the 0x00000008 bit, the same bit that IsCheckedItem tests.
		CheckMenuItem(hSysMenu, (uint)id, 0x00000008);
	}

	internal void UnCheckedItem(int id)
	{
		// ウィンドウハンドルからシステムメニューのハンドルを取得
		IntPtr hSysMenu = GetSystemMenu(form.Handle, 0x00);

		// Passing 0 clears that bit again.
		CheckMenuItem(hSysMenu, (uint)id, 0x00000000);
	}

	internal bool IsCheckedItem(int id)
	{
		uint ustate;

		// ウィンドウハンドルからシステムメニューのハンドルを取得
		IntPtr hSysMenu = GetSystemMenu(form.Handle, 0x00);

		// The state comes back as a set of flag bits, so the check test below masks a single bit.
		ustate = GetMenuState(hSysMenu, (uint)id, 0x00000000);

		if ((ustate & 0x00000008) == 0x00000008)
		{
			return true;
		}

		return false;
	}

	// WindowProc内から呼び出して下さい。
	// システムメニューのコールバックを処理
	internal bool WindowMenuProc(ref Message m)
	{
		// WParam is narrowed to int so it can match the ids given to Add.
		int id = (int)m.WParam.ToInt64();

		// Only WM_SYSCOMMAND messages whose id has a registered handler are consumed. Every other
		// message returns false, so the caller's normal processing still sees it.
		if (m.Msg == 0x0112 && delegates.ContainsKey(id))
		{
			// WM_SYSCOMMANDでシステムメニューの
			// コールバックを処理
			delegates[id].DynamicInvoke(form, null);

			// True tells the caller a custom handler ran. That handler received the form and a
			// null second argument, so it must accept two parameters.
			return true;
		}

		return false;
	}
}
