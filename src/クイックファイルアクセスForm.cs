/*
 * Shows a multi-column file browser: the leftmost ListBox holds user-registered root folders, and
 * pressing or hovering over a folder-like row fills the next column with its subfolders and files,
 * clearing every column further right. Settings live in static QF fields that are read from an ini
 * file during Load, shared with the settings dialog, turned into row height, font, column count
 * and root rows by 設定の反映, and written back in Dispose. A hidden ExplorerBrowser is scanned through
 * UI Automation by a drive-watch timer to obtain drive labels. Grouping rules (QFまとめ) collapse
 * matching names into virtual folder rows, and column 0 supports drag-and-drop reordering and a
 * context menu rebuilt on each right press.
 */
using Microsoft.Win32;
using Microsoft.WindowsAPICodePack.Controls.WindowsForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Automation;
using System.Windows.Forms;
using static QuickFileAccess.共通関数;

namespace QuickFileAccess
{
    internal class クイックファイルアクセスForm : Form
    {
        #region フィールド

		//******************************* ListBox ********************************
		private static List<ListBox> 列list = new List<ListBox>();
        //************************************************************************

        //******************************** SplitContainer ********************************
        private List<SplitContainer> コンテナlist = new List<SplitContainer>();
        //*********************************************************************************

        //********************************* 説明 *******************************************
        private readonly Label 説明label = new Label();
        //***********************************************************************************

        //******************************* タイマー ********************************
        private readonly Timer ドライブ監視タイマー = new Timer { Interval = 3000 };
        /// <summary>
        /// Counts 200 ms ticks for delayed hover expansion; MouseMove resets 選択判定タイマーTick数 and
        /// starts it, and the Tick handler expands once the count reaches QF選択判定idx, so the default
        /// 3 waits about 600 ms.
        /// </summary>
        private readonly Timer 選択判定タイマー = new Timer { Interval = 200 };
        /// <summary>
        /// Debounces column resizes: 列list_SizeChanged queues the column index in 複数列判定列idx_list
        /// and starts this timer, and the next tick re-runs 複数列判定 for every queued column and then
        /// stops.
        /// </summary>
        private readonly Timer 複数列判定タイマー = new Timer { Interval = 200 };
        /// <summary>
        /// Restarted when the left button goes down on a file row and read on release; a press
        /// shorter than 500 ms with QFクリックで最小化 set minimizes the window before the file is
        /// launched.
        /// </summary>
        private readonly Stopwatch 長押し判定ウォッチ = new Stopwatch();
        //************************************************************************

        //******************************* ツールチップ ********************************
        private readonly ToolTip ツールチップ = new ToolTip();
        //****************************************************************************

        //****************** クリック時間とアクティブ化による影響度 ******************
        internal const int アクティブ化作用強度 = 1;
        //************************************************************************

        //******************************* 右クリックメニュー ********************************
        private readonly ContextMenuStrip 右クリックメニュー = new ContextMenuStrip();
        //***********************************************************************************

        //****************************** ログインフォーム用 ********************************
        internal static string 入力されたユーザー名 = "";
        internal static string 入力されたパスワード = "";
        //***********************************************************************************

        //****************************** Iniファイルに書き込む用 ******************************
        private static int QFメインformX = 0;
        /// <summary>
        /// Window bounds saved in FormClosing and written by Iniファイルの書き込み; X and Y equal to -1000
        /// are the default values that make Load center the form instead of restoring a position.
        /// </summary>
        private static int QFメインformY = 0;
        private static int QFメインformW = 0;
        private static int QFメインformH = 0;
        /// <summary>
        /// Written as the first ini line on every save, recomputed from the current minute divided
        /// by 3, and read back first on load.
        /// </summary>
        internal static int QF暗号化キー = 0;
        internal static bool QF最前面表示 = false;
        private static bool QF最大化 = false;
        internal static bool QFクリックで最小化 = false;
        /// <summary>
        /// The number of columns is QF列数idx + 2, so the default 3 gives five columns; the ini
        /// stores QF列数idx + 1 splitter distances right after this value.
        /// </summary>
        internal static int QF列数idx = 0;
        /// <summary>
        /// Splitter distances read from the ini; 列の作成 applies them only when their count equals the
        /// number of columns minus one, otherwise columns get equal widths.
        /// </summary>
        private static List<int> QF列幅list = new List<int>();
		/// <summary>
		/// Row height in pixels is QF行の高さidx + 10 and font size in points is (QF文字サイズidx + 8) *
		/// 0.5, so the default 10 for both gives 20 px rows and a 9 pt font.
		/// </summary>
		internal static int QF行の高さidx = 0;
		internal static int QF文字サイズidx = 0;
		/// <summary>
		/// Sort order used when listing a folder: 0 and 1 name ascending and descending, 2 and 3
		/// last write time, 4 and 5 extension, 6 and 7 file size with folders by name, 8 and 9
		/// creation time.
		/// </summary>
		internal static int QF並び順idx = 0;
		internal static bool QFフルパス表示 = false;
        internal static bool QFPC表示 = false;
        internal static bool QFアイコン表示 = false;
        internal static bool QFフォルダ色 = false;
		internal static bool QFスクロールバーを常に表示 = false;
		internal static bool QF複数列 = false;
		internal static bool QFツールチップ表示 = false;
		/// <summary>
		/// Tooltip display time in seconds minus one; 設定の反映 sets AutoPopDelay to (QFチップ秒数idx + 1) *
		/// 1000 ms.
		/// </summary>
		internal static int QFチップ秒数idx = 0;
		internal static bool QF拡張子非表示 = false;
		internal static bool QF隠ファイル非表示 = false;
		internal static bool QFシステムファイル非表示 = false;
		internal static bool QF文字数制限 = false;
		/// <summary>
		/// The character limit is QF最大文字数idx + 10, so the default 10 allows 20 characters before a
		/// display name is shortened.
		/// </summary>
		internal static int QF最大文字数idx = 0;
		/// <summary>
		/// Where the ellipsis goes when shortening: 0 cuts the end, 1 cuts the start, 2 keeps both
		/// ends and cuts the middle.
		/// </summary>
		internal static int QF省略位置idx = 0;
		internal static bool QFフォルダ自動選択 = false;
		/// <summary>
		/// 0 makes hover expansion immediate; any other value is the number of 200 ms timer ticks
		/// to wait.
		/// </summary>
		internal static int QF選択判定idx = 0;
		/// <summary>
		/// Index into QF一つ上選択肢; KeyDown compares it with the pressed keys and the context menu
		/// shows the matching key name.
		/// </summary>
		internal static int QF一つ上idx = 0;
        /// <summary>
        /// Grouping rules; after loading, each rule's 通番 equals its position in the list, and that
        /// number tags matching rows during folder expansion.
        /// </summary>
        internal static List<QFまとめ> QFまとめlist = new List<QFまとめ>();
        /// <summary>
        /// Root paths in display order; row i of column 0 always shows entry i, empty strings are
        /// blank rows that keep later roots in place, and one marker entry stands for the PC row.
        /// Changes fire CollectionChanged, which repositions the help label.
        /// </summary>
        internal static ObservableCollection<string> QFルートフォルダlist = new ObservableCollection<string>();
        //**********************************************************************************

        //******************************* Iniファイル用 ********************************
        private static readonly string Iniファイルのパス = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\EvmeLor\\QuickFileAccess\\QuickFileAccess.ini";
        /// <summary>
        /// Created on load if it does not exist; whether it already existed decides if a missing
        /// ini file is reported to the user.
        /// </summary>
        private static readonly string Iniフォルダのパス = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\EvmeLor\\QuickFileAccess";
        /// <summary>
        /// The four stream fields are opened and closed inside a single call of Iniファイルの読み込み or
        /// Iniファイルの書き込み and are not kept open between calls.
        /// </summary>
        private static FileStream ファイル読込ストリーム;
        private static StreamReader ストリームリーダ;
        private static FileStream ファイル書込ストリーム;
        private static StreamWriter ストリームライタ;
        //**********************************************************************
        internal static Encoding ShiftJISエンコーディング = Encoding.GetEncoding("Shift_JIS");
        //************************************************************************************

        //********************************** Ex用 *********************************
        internal static Microsoft.WindowsAPICodePack.Controls.WindowsForms.ExplorerBrowser Ex;
        //***********************************************

        //**** エラーメッセージ用 ****
        internal static エラーメッセージDialog エラーメッセージdialog;
        //***************************

        //**** メッセージボックス用 ****
        internal static int メインスレッドID;
        /// <summary>
        /// Set in Load from the working area of the screen that shows the form, together with
        /// メインスレッドID.
        /// </summary>
        internal static Size 起動したディスプレイのサイズ;
        internal static bool メッセージボックスを表示中;
        internal static bool 連続メッセージボックス;
        internal static Point 前回メッセージボックス位置 = new Point(0, 0);
        //*****************************

        //***** ハンドル類 *****
        //*エクスプローラのハンドル*
        //************************
        internal static IntPtr エクスプローラのハンドル = IntPtr.Zero;
        //************************
        internal static IntPtr 親フォームのハンドル = IntPtr.Zero;
        internal static IntPtr メッセージボックスdialogのハンドル = IntPtr.Zero;
        //**********************

        //******************** バージョン番号 **********************
        internal static double バージョン番号 = 1.01;
        //**********************************************************

        //******************* error:0のアプリ (警告が不要…) やメッセージボックスに付属の「以降は表示しない」チェックボックスの検出用 ********************
        //*****************************************************************************************************************************************
        internal static bool メッセージのチェックボックスのChecked = false;
        //*****************************************************************************************************************************************

        //****** 管理者DD用 ******
        internal static bool 管理者として起動 = false;
        /// <summary>
        /// Created in Load only when the process runs elevated; column 0 then has AllowDrop turned
        /// off and its handle registered so drops arrive through 管理者DDメソッド instead of the DragDrop
        /// event.
        /// </summary>
        internal static NativeMethods.管理者DDメッセージフィルタクラス 管理者DDメッセージフィルタ = null;
        /// <summary>
        /// Paths of the files dropped through the elevated path; 管理者DDメソッド does nothing while this
        /// is null.
        /// </summary>
        internal static List<string> 管理者DDファイルリスト;
        internal static NativeMethods.管理者DDメッセージフィルタクラス.管理者DD_POINT 管理者DDドロップ先位置 = new NativeMethods.管理者DDメッセージフィルタクラス.管理者DD_POINT(); //初期化 (本当は必要ない)
        /// <summary>
        /// Registration records pairing a window handle with the callback to run for drops on it.
        /// </summary>
        internal static List<管理者DD登録情報クラス> 管理者DD登録情報list = new List<管理者DD登録情報クラス>();

        /// <summary>
        /// Parameterless callback invoked after an elevated drop; the dropped paths are taken from
        /// 管理者DDファイルリスト.
        /// </summary>
        internal delegate void 管理者DDメソッドdelegate();
        /// <summary>
        /// Passed to 管理者DDを登録 in Load with column 0's handle and 管理者DDメソッド.
        /// </summary>
        internal class 管理者DD登録情報クラス
        {
            internal IntPtr ハンドル;
            internal 管理者DDメソッドdelegate 管理者DDメソッド;
        }
        //************************

        //*** Ex ***
        //************* 初期化 ****************
        private static List<string> Exラベルlist = new List<string>();
        /// <summary>
        /// Copy of the labels from the last scan; it is saved to the ini and used as a second
        /// source when Exラベルlist gives no label for a drive.
        /// </summary>
        private static List<string> Ex直前のラベルlist = new List<string>();
        /// <summary>
        /// Matches List and ListItem elements; the OrCondition built from it is what the
        /// drive-watch timer passes to FindAll under the ExplorerBrowser's automation root.
        /// </summary>
        private static readonly List<Condition> Ex検索条件list = new List<Condition>(new Condition[] { 
			new PropertyCondition(AutomationElement.ControlTypeProperty, ControlType.List),
			new PropertyCondition(AutomationElement.ControlTypeProperty, ControlType.ListItem) });
        private static readonly OrCondition ExOr検索条件 = new OrCondition(Ex検索条件list.ToArray());
        //************************************************************

        //************************* ドラッグするアイテム ********************************
        private static アイテム ドラッグするアイテム = null;
        //*******************************************************************************

        //******************* マウスの押された瞬間のアイテム ********************
        private static アイテム 選択したアイテム = null;
        //***********************************************************************

        //**************** ドラッグ判定範囲 ******************
        private static readonly int ドラッグ判定W 
            = System.Windows.Forms.SystemInformation.DragSize.Width;
        /// <summary>
        /// The system drag rectangle; MouseMove starts a drag only after the pointer leaves a box
        /// of this size centered on the press point, so a 4 by 4 size allows 2 px of travel each
        /// way.
        /// </summary>
        private static readonly int ドラッグ判定H 
            = System.Windows.Forms.SystemInformation.DragSize.Height;
        //***************************************************

        //**************** Load中の時の判定用 *****************
        private static bool Load中 = true;
        //*****************************************************

        //************** 選択中の列のインデックス *************
        private static int 選択中列idx = 0;
        //*****************************************************

        //****** ドライブの取り外しを正しく監視するための処理に使用 ******
        private static List<string> 直前のドライブ情報list = new List<string>();
        /// <summary>
        /// Entries are drive name plus IsReady, such as a drive root followed by True; a drive that
        /// changes readiness appears twice, once in each state, because the list is the symmetric
        /// difference of two scans.
        /// </summary>
        private static List<string> 変更ドライブパスlist = new List<string>();
        //******************************************************************

        //******************** マウスの座標情報 ********************
        private static int マウスの押された列idx = -1;
        /// <summary>
        /// Row under the press in マウスの押された列idx, or -1; context menu handlers read these two fields
        /// to know which row was right-clicked.
        /// </summary>
        private static int マウスの押された行idx = -1;
        /// <summary>
        /// Point.Empty means no press is in progress; MouseMove only tries to start a drag while
        /// this holds a real point, and MouseUp and the drag start both reset it.
        /// </summary>
        private System.Drawing.Point マウスの押された位置 = Point.Empty;
        /// <summary>
        /// Column and row under the pointer from the last MouseMove; the auto-select timer expands
        /// exactly this row.
        /// </summary>
        private static int マウス下列idx = -1;
        private static int マウス下行idx = -1;
        /// <summary>
        /// Last hovered row per column, -1 for none; comparing against it makes MouseMove select,
        /// expand or change the tooltip only when the pointer enters a different row.
        /// </summary>
        private static int[] 直前のマウス下行idx_list = Array.Empty<int>();
        /// <summary>
        /// Entry c is the row in column c - 1 whose expansion filled column c, or -1; MouseMove
        /// re-selects that row so the parent stays highlighted while the pointer is inside the
        /// child column.
        /// </summary>
        private static int[] 親列行idx_list = Array.Empty<int>();
        //**********************************************************

        //******************* ドラッグ&ドロップ用 *******************
        private int ドラッグ元行idx = -1;
        /// <summary>
        /// Set on MouseDown only for non-file rows; -1 tells ルートフォルダを追加 the paths come from outside
        /// column 0, so duplicates are confirmed and no source row is blanked.
        /// </summary>
        private int ドラッグ元列idx = -1;
        //***********************************************************

        //************* 右クリックメニューで使用している ************
        private static string 実行フルパス = "";
        /// <summary>
        /// Captured when the menu is built, so the click handlers act on the row that was
        /// right-clicked even if the selection changes before the click.
        /// </summary>
        private static string[] 右クリックフルパスlist = null;
        //************************************************************

        //******************** 仮想フォルダで使用している ********************
        private readonly string[] 仮想フォルダ用補足1 = new string[] { " で始まる", " で終わる", " を含む" };
        /// <summary>
        /// Display words indexed by 位置idx and 適用idx to name a virtual folder row; for example
        /// phrase X with 位置idx 0 and 適用idx 1 shows as X で始まるファイル.
        /// </summary>
        private readonly string[] 仮想フォルダ用補足2 = new string[] { "フォルダ", "ファイル", "フォルダやファイル" };
        //********************************************************************

        //******************** 一番右の列の履歴 ********************
        private readonly List<アイテム[]> 右端列アイテム履歴list = new List<アイテム[]>();
        //**********************************************************

        //$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$
        //********************************** その他 **********************************
        private static int 選択判定タイマーTick数 = 0;
        /// <summary>
        /// Screen rectangles of the columns, rebuilt when the form moves or a column resizes; the
        /// auto-select timer only expands when the cursor is still inside the hovered column's
        /// rectangle.
        /// </summary>
        private static List<Rectangle> 列rectangle_list = new List<Rectangle>();
        //----------------- 使え過ぎ注意 ------------------
        private static Font FNフォント = new System.Drawing.Font(プログラム.FNフォント名, 9.0f);
        /// <summary>
        /// Replaced for every drawn row in 列list_DrawItem and disposed in Dispose.
        /// </summary>
        private static SolidBrush ブラシ = new SolidBrush(System.Drawing.Color.Black);
        /// <summary>
        /// Key names shown in the context menu, in the same order as the QF一つ上idx checks in
        /// KeyDown.
        /// </summary>
        internal static readonly string[] QF一つ上選択肢 = new string[] { "Alt + 上矢印", "Ctrl + B", "Backspace" };
        /// <summary>
        /// Loaded from an embedded resource in the constructor; stays null if the resource is
        /// absent, and DrawItem then falls back to a shell icon for rows of unknown type.
        /// </summary>
        internal static System.Drawing.Icon ペケ = null;
        //---------------------------------------------
        //$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$

        //**************** 複数列 ****************
        private static List<int> 複数列判定列idx_list = new List<int>();
        /// <summary>
        /// Columns holding more than this many rows skip multi-column evaluation entirely and their
        /// items get a fixed 200 px width instead of a measured one.
        /// </summary>
        private static readonly int 複数列判定上限数 = 1000;
        /// <summary>
        /// True while the debounce timer runs 複数列判定, so SizeChanged events raised during that pass
        /// are not queued again.
        /// </summary>
        private static bool 複数列判定中 = false;
        /// <summary>
        /// Holds MultiColumn as it was before 複数列判定 reset it; a flip for column 0 triggers padding
        /// or trimming of blank rows.
        /// </summary>
        private static bool 直前のMultiColumn = false;
        /// <summary>
        /// Suppresses 列list_SizeChanged while 複数列判定 toggles MultiColumn, which resizes the client
        /// area.
        /// </summary>
        private static bool MultiColumn変更中 = false;
        //****************************************

        //************** 文字数制限 **************
        private static int 最大文字数;
        /// <summary>
        /// Split of the character limit for middle truncation: with 最大文字数 20, 後文字数 is (20 - 1) / 2
        /// = 9 and 前文字数 is 20 - 1 - 9 = 10, so 10 + ellipsis + 9 again totals 20.
        /// </summary>
        private static int 前文字数;
        private static int 後文字数;
        //****************************************

        //****************** 設定変更前の値 ******************
        private static int 設定変更前の列数idx = -1;
        /// <summary>
        /// Start at -1 so the first 設定の反映 during Load sees a changed column count and builds the
        /// columns; afterwards they hold the values from before the settings dialog.
        /// </summary>
        private static int 設定変更前の並び順idx = -1;
        /// <summary>
        /// Field-by-field copy of the rules taken before the dialog opens, compared afterwards to
        /// decide whether column 0 must be reset.
        /// </summary>
        private static List<QFまとめ> 設定変更前のまとめlist = new List<QFまとめ>();
        //****************************************************

        //**************************** 描画用 ****************************
        private static int 行の高さ = 0;
        /// <summary>
        /// Vertical offsets within a row: with 20 px rows and a 15 px font height the text starts
        /// at (20 - 15) / 2 = 2, and the 16 px icon at (int)(((20 - 16) / 2) * 1.05) = 2.
        /// </summary>
        private static int 文字Y補正 = 0;
        private static int アイコンY補正 = 0;
        /// <summary>
        /// Graphics of the column being filled, used by フルパスよりアイテムを取得 to measure text; it is
        /// recreated before each batch of items is built and must exist before any measured item is
        /// created.
        /// </summary>
        private static Graphics グラフィックス = null;
        /// <summary>
        /// Bitmap of the icon drawn last; DrawItem disposes it before loading the next one.
        /// </summary>
        private static Bitmap アイコン = null;
        //****************************************************************

        //============================= まとめ用クラス =============================
        internal class QFまとめ
		{
			/// <summary>
			/// Phrase compared with each entry's name without extension.
			/// </summary>
			internal string 語句 = string.Empty;
			/// <summary>
			/// 0 matches names starting with the phrase, 1 names ending with it, 2 names containing
			/// it.
			/// </summary>
			internal int 位置idx = 0;
			/// <summary>
			/// 0 applies to folders, 1 to files and 2 to both; the check compares the value with
			/// File.Exists converted to 0 or 1.
			/// </summary>
			internal int 適用idx = 1;
			/// <summary>
			/// A group is kept only when it gathers at least 最低数idx + 2 entries, so the default 8
			/// needs 10 matches.
			/// </summary>
			internal int 最低数idx = 8;
			/// <summary>
			/// Stored in 仮想フォルダ通番list for matching rows; the negative values -1, -2 and -3 there
			/// mean ordinary, hidden and system rows.
			/// </summary>
			internal int 通番;
			/// <summary>
			/// Paths matched in the expansion currently being built; reset at the start of every
			/// expansion because the rules are shared.
			/// </summary>
			internal List<string> まとめフルパスlist = new List<string>();
		}
		//================================================================================
		//*************************************************************************************

		#region ≡≡≡≡≡≡≡≡≡ アイテムクラス ≡≡≡≡≡≡≡≡≡
		internal class アイテム
		{

			//描画に使用するパス
			internal string 描画パス = string.Empty;

			//実際のパス
			internal string フルパス = string.Empty;

			//このアイテムの属性 (-1:不明 0:ファイル 1:フォルダ 2:ショートカットファイル 3:ドライブ 4:仮想フォルダ 5:PC)
			internal int 属性 = -1;

			//描画に必要な幅
			internal float 描画幅;

			//仮想フォルダに含まれるファイル用
			internal List<string> まとめ語句list = new List<string>();

			//仮想フォルダの何処に属しているか
			internal List<string> まとめフルパスlist = new List<string>();
		}
		#endregion

		//======================= Icon情報クラス =======================
		internal class ICON
		{
			/// <summary>
			/// Resource file path and icon index passed to NativeMethods.アイコンイメージを取得.
			/// </summary>
			internal string パス = "";
			internal int idx;
		}
		//==============================================================

		//▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽▽
		#region ====================== 関数 ======================
		internal クイックファイルアクセスForm()
		{
			// Builds the help label, the hidden ExplorerBrowser and event wiring; the column
			// ListBoxes are created later by 設定の反映 in Load, so nothing here may touch 列list, and
			// any exception is swallowed.
			try
			{
				base.SuspendLayout();

				//------------------------------- 説明label --------------------------------
				説明label.Text = "この列に、展開の起点となるフォルダ (ルートフォルダ) を登録してください。";
				説明label.Text += "\r\n方法\r\n・エクスプローラーからドロップ\r\n・右クリックメニュー";
				説明label.Text += "\r\n\r\nルートフォルダは、右クリックメニューから移動や削除ができます。";
				説明label.Text += "\r\n※ドラッグによる移動も可能";
				説明label.Text += "\r\n\r\nCtrl + S キーで設定画面を表示できます。";
				base.Controls.Add(説明label);
				//-------------------------------------------------------------------------

				//---------------------------- エクスプローラーブラウザ ---------------------------
				Ex = new Microsoft.WindowsAPICodePack.Controls.WindowsForms.ExplorerBrowser()
				{
					Location = new Point(-1000, -1000),
					Size = new Size(800, 800)
				};
				// The browser is placed off-screen but added to the form so it gets a window
				// handle, navigated to the Computer folder so its list shows the drives, and its
				// handle becomes the automation root for label scans.
				base.Controls.Add(Ex);
				Ex.Navigate(Microsoft.WindowsAPICodePack.Shell.KnownFolders.Computer);
				エクスプローラのハンドル = Ex.Handle;
				//-------------------------------------------------------------------------

				//---------------------------- execute時のエラー用 ⅹ ---------------------------
				System.IO.Stream ストリーム = Assembly.GetExecutingAssembly().GetManifestResourceStream("QuickFileAccess.ペケ.ico");
				// GetManifestResourceStream returns null when no resource has this name, leaving
				// ペケ null.
				if (ストリーム != null)
				{
					ペケ = new System.Drawing.Icon(ストリーム);
				}
				//-------------------------------------------------------------------------

				if (プログラム.アプリアイコン != null)
				{
					base.Icon = プログラム.アプリアイコン;
				}

				base.AutoScaleMode = AutoScaleMode.Font;
				base.ClientSize = new Size(800, 500);
				base.MinimumSize = new Size(800, 500);
				base.Text = プログラム.アプリ名;
				// KeyPreview lets the form's KeyDown see Ctrl+S and the up-a-level keys even while
				// a column ListBox has focus.
				base.KeyPreview = true;
				base.Load += new EventHandler(クイックファイルアクセスForm_Load);
				base.FormClosing += new FormClosingEventHandler(クイックファイルアクセスForm_FormClosing);
				base.LocationChanged += new EventHandler(クイックファイルアクセスForm_LocationChanged);
				base.ResizeEnd += new EventHandler(クイックファイルアクセスForm_ResizeEnd);
				base.KeyDown += new KeyEventHandler(クイックファイルアクセスForm_KeyDown);
				base.Deactivate += new EventHandler(クイックファイルアクセスForm_Deactivate);
				// Fires for every Add, Insert, RemoveAt, Clear and index assignment on the root
				// list, so the help label follows each change.
				QFルートフォルダlist.CollectionChanged += new NotifyCollectionChangedEventHandler(ルートフォルダlist_CollectionChanged);
				base.ResumeLayout(false);
			}
			catch
			{

			}
		}
		//----------------------------------------------------- Load -----------------------------------------------------
		private void クイックファイルアクセスForm_Load(object sender, EventArgs e)
		{
			try
			{
				起動したディスプレイのサイズ = new Size(Screen.GetWorkingArea(this).Width, Screen.GetWorkingArea(this).Height);
				メインスレッドID = Environment.CurrentManagedThreadId;
				// The drive watch starts before the ini is read; its first tick compares against
				// an empty previous list, so every drive counts as changed and labels are scanned
				// once at startup.
				ドライブ監視タイマー.Tick += new EventHandler(ドライブ監視タイマー_Tick);
				ドライブ監視タイマー.Start();
				選択判定タイマー.Tick += new EventHandler(選択判定タイマー_Tick);
				複数列判定タイマー.Tick += new EventHandler(複数列判定タイマー_Tick);

				//---------------- Iniファイルの読み込み ----------------
				Iniファイルの読み込み();
				//--------------------------------------------------------

				//--------------------- ウインドウ 表示 ---------------------
				if (QFメインformX == -1000 && QFメインformY == -1000)
				{
					// -1000 for both coordinates is what Iniファイルに書き込む変数の初期化 sets, meaning no saved
					// position.
					フォームを画面中央に表示(this);
				}
				else
				{
					base.Location = フォームの調整位置を取得(QFメインformX, QFメインformY, this);
				}
				// Size comes from the ini or the defaults of 800 by 500, which equal MinimumSize.
				base.Size = new System.Drawing.Size(QFメインformW, QFメインformH);
				if (QF最大化)
				{
					base.WindowState = FormWindowState.Maximized;
				}
				//-----------------------------------------------------------

				設定の反映();
				複数列判定(0); //最初から複数列で起動する用

				//-------------------------------- 管理者DDの準備 ---------------------------------
				管理者として起動 = 自分自身が管理者権限で起動();
				if (管理者として起動)
				{
					列list[0].AllowDrop = false;

					//フィルター
					管理者DDメッセージフィルタ = new NativeMethods.管理者DDメッセージフィルタクラス();
					if (管理者DDメッセージフィルタ != null)
					{
						NativeMethods.管理者DDメッセージフィルタクラス.管理者DDを登録(new 管理者DD登録情報クラス() { ハンドル = 列list[0].Handle, 管理者DDメソッド = 管理者DDメソッド });
					}
				}
				//-------------------------------------------------------------------------------
			}
			catch (Exception ex)
			{
				エラーメッセージdialogを表示(this, ex, "メ02");
			}
            finally
            {
				// Cleared whether or not loading failed; until then 複数列判定 always pads or trims
				// column 0, regardless of whether MultiColumn changed.
				Load中 = false;
			}
		}
		//---------------------------------------------------------------------------------------------------------------

		//----------------------------------------- 設定dialog表示 -----------------------------------------
		private void 設定dialogを表示()
        {
			// The dialog edits the static QF fields directly, so the old column count, sort order
			// and rules are copied first and 設定の反映 compares against them to see what changed.
			try
            {
				//判定用用意
				設定変更前の列数idx = QF列数idx;
				設定変更前の並び順idx = QF並び順idx;
				設定変更前のまとめlist = new List<QFまとめ>();
				// Each rule is copied into a new object because the dialog may change the same
				// instances held in QFまとめlist.
				foreach (QFまとめ まとめ1 in QFまとめlist)
                {
					QFまとめ まとめ2 = new QFまとめ();
					まとめ2.語句 = まとめ1.語句;
					まとめ2.位置idx = まとめ1.位置idx;
					まとめ2.適用idx = まとめ1.適用idx;
					まとめ2.最低数idx = まとめ1.最低数idx;
					まとめ2.通番 = まとめ1.通番;
					設定変更前のまとめlist.Add(まとめ2);
				};

				//dialog表示
				using (設定Dialog 設定dialog = new 設定Dialog())
				{
					// Only an OK result re-applies the settings.
					if (設定dialog.ShowDialog(this) == DialogResult.OK)
					{
						設定の反映();
					}
				}
			}
			catch
            {

            }
        }
		//----------------------------------------------------------------------------------------------------

		//--------------------------------- 設定変更の反映 ---------------------------------
		private void 設定の反映()
		{
			try
			{
				// Turns the index settings into drawing values: for the defaults, row height 20,
				// font size 9, tooltip 2000 ms and a 20-character limit.
				base.TopMost = QF最前面表示;
				行の高さ = QF行の高さidx + 10;
				FNフォント = new System.Drawing.Font(プログラム.FNフォント名, (QF文字サイズidx + 8) * 0.5f);
				文字Y補正 = (行の高さ - FNフォント.Height) / 2;
				アイコンY補正 = (int)(((行の高さ - 16) / 2) * 1.05);
				ツールチップ.AutoPopDelay = (QFチップ秒数idx + 1) * 1000;
				最大文字数 = QF最大文字数idx + 10;
				後文字数 = (最大文字数 - 1) / 2;
				前文字数 = 最大文字数 - 1 - 後文字数;
				// A changed column count destroys and rebuilds every column, dropping the current
				// expansion; otherwise the existing columns only get the new row height and
				// scrollbar mode and are re-evaluated for multi-column layout.
				if (QF列数idx != 設定変更前の列数idx)
				{
					列の作成(QF列数idx + 2);
				}
				else
				{
					for (int i = 0; i < (QF列数idx + 2); i++)
					{
						列list[i].ItemHeight = 行の高さ;
						列list[i].ScrollAlwaysVisible = QFスクロールバーを常に表示;

						//※ ルートフォルダがPCだけ (最初から) などの場合に効いている
						複数列判定(i);
					}
				}
				// Becomes true when the PC row, the rules or the sort order changed, which later
				// clears the selection so stale expansions are not shown.
				bool ルートフォルダが変更された = false;

				//=============== 行の移動に関する判定用 ================
				if (QFPC表示)
				{
					// The PC marker is inserted at the top when PC display is on, and its first
					// occurrence removed when off; either change counts as a root change.
					if (!QFルートフォルダlist.Contains("Quick?File:Access*PC"))
					{
						QFルートフォルダlist.Insert(0, "Quick?File:Access*PC");
						ルートフォルダが変更された = true;
					}
				}
				else
				{
					for (int i = 0; i < QFルートフォルダlist.Count; i++)
					{
						if (QFルートフォルダlist[i] == ("Quick?File:Access*PC"))
						{
							QFルートフォルダlist.RemoveAt(i);
							ルートフォルダが変更された = true;
							break;
						}
					}
				}
				// Rules are compared in list order on every stored field, so reordering, editing,
				// adding or removing a rule all count as changes.
				if (QFまとめlist.Count != 設定変更前のまとめlist.Count)
				{
					ルートフォルダが変更された = true;
				}
				else
				{
					for (int i = 0; i < QFまとめlist.Count; i++)
					{
						QFまとめ まとめ1 = QFまとめlist[i];
						QFまとめ まとめ2 = 設定変更前のまとめlist[i];
						if (まとめ1.語句 != まとめ2.語句) { ルートフォルダが変更された = true; break; }
						if (まとめ1.位置idx != まとめ2.位置idx) { ルートフォルダが変更された = true; break; }
						if (まとめ1.適用idx != まとめ2.適用idx) { ルートフォルダが変更された = true; break; }
						if (まとめ1.最低数idx != まとめ2.最低数idx) { ルートフォルダが変更された = true; break; }
						if (まとめ1.通番 != まとめ2.通番) { ルートフォルダが変更された = true; break; }
					}
				}
				// Column 0 is always rebuilt from QFルートフォルダlist; BeginUpdate is matched by
				// EndUpdate in finally even if something throws.
				列list[0].BeginUpdate();
				列list[0].Items.Clear();
				if (QF並び順idx != 設定変更前の並び順idx)
				{
					ルートフォルダが変更された = true;
				}
				//======================================================

				グラフィックス?.Dispose();
				// Measuring needs a Graphics of column 0 before items are created.
				グラフィックス = 列list[0].CreateGraphics();
				for (int i = 0; i < QFルートフォルダlist.Count; i++)
				{
					// Text is measured only when there are at most 1000 roots; otherwise each item
					// gets the fixed 200 px width.
					列list[0].Items.Add(フルパスよりアイテムを取得(QFルートフォルダlist[i], 0, QFルートフォルダlist.Count <= 複数列判定上限数));
				}

				//ルートフォルダが変更された時は何もアイテムを選択してない状態にして画面を最初からに戻す
				if (ルートフォルダが変更された)
				{
					// Focuses column 0 and deselects, so 行の再選択 below clears every other column.
					base.ActiveControl = 列list[0];
					選択中列idx = 0;
					列list[0].SelectedIndex = -1;
				}
				// Clears the columns right of the selected one and restores the selection index,
				// leaving expansion to the next click or hover.
				行の再選択();
				this.Refresh(); //再描画
				// Runs last so the layout decision sees the rebuilt items and the current row
				// height.
				複数列判定(0);
			}
			catch
			{

			}
            finally
            {
				列list[0].EndUpdate();
			}
		}
		//---------------------------------------------------------------------------------

		//------------------------------- FormClosing -------------------------------
		private void クイックファイルアクセスForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			try
			{
				//位置・幅・高さ・最大化を記憶する。
				if (this.WindowState == FormWindowState.Normal)
				{
					// Normal state stores the current bounds; Maximized only sets the flag and
					// keeps earlier bounds; any other state (minimized) stores RestoreBounds. The
					// values are written to disk later in Dispose.
					QFメインformX = this.Location.X;
					QFメインformY = this.Location.Y;
					QFメインformW = this.Width;
					QFメインformH = this.Height;
					QF最大化 = false;
				}
				else if (this.WindowState == FormWindowState.Maximized)
				{
					QF最大化 = true;
				}
				else
				{
					QFメインformX = this.RestoreBounds.X;
					QFメインformY = this.RestoreBounds.Y;
					QFメインformW = this.RestoreBounds.Width;
					QFメインformH = this.RestoreBounds.Height;
					QF最大化 = false;
				}
			}
			catch
            {
			}
		}
		//---------------------------------------------------------------------------

		//------------------------------- LocationChanged -------------------------------
		private void クイックファイルアクセスForm_LocationChanged(object sender, EventArgs e)
		{
			// Column screen rectangles depend on the form's position, so they are rebuilt on every
			// move.
			列rectangle_listの作成();
		}
		//-------------------------------------------------------------------------------

		//------------------------------- ResizeEnd -------------------------------
		private void クイックファイルアクセスForm_ResizeEnd(object sender, EventArgs e)
		{
			try
            {
				// In single-column mode column 0 is padded with blank rows to fit the new height;
				// multi-column mode keeps exactly one row per root.
				if (!(列list[0].MultiColumn))
                {
					空アイテムの追加();
                }
			}
			catch
            {

            }
		}
		//-------------------------------------------------------------------------

		//------------------------------- KeyDown -------------------------------
		private void クイックファイルアクセスForm_KeyDown(object sender, KeyEventArgs e)
		{
            try
            {
				if (e.Control && e.KeyCode == Keys.S)
				{
					設定dialogを表示();
				}
				else if ((QF一つ上idx == 0 && e.Alt && e.KeyCode == Keys.Up) ||
				(QF一つ上idx == 1 && e.Control && e.KeyCode == Keys.B) ||
				(QF一つ上idx == 2 && e.KeyCode == Keys.Back))
				{
					// Only has an effect when the rightmost column is selected and has saved
					// history.
					一つ上の階層へ();
				}
			}
			catch
            {

            }
		}

		//MonoのFormは Alt + 上矢印 をフォーカス移動に使ってKeyDownを起こさないので、KeyDownに渡す
		protected override bool ProcessDialogKey(Keys keyData)
		{
			return keyData != (Keys.Alt | Keys.Up) && base.ProcessDialogKey(keyData);
		}
		//-----------------------------------------------------------------------

		//------------------------------- Deactivate -------------------------------
		private void クイックファイルアクセスForm_Deactivate(object sender, EventArgs e)
        {
			// Re-enables ordinary drops on column 0 when the window loses focus unless running
			// elevated; MouseDown also sets it true on a left press.
			列list[0].AllowDrop = !管理者として起動; 
        }
		//--------------------------------------------------------------------------

		//------------------------------- CollectionChanged -------------------------------
		private void ルートフォルダlist_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			説明labelの配置();
		}
		//---------------------------------------------------------------------------------

		//------------------------------- Dispose -------------------------------
		protected override void Dispose(bool disposing)
		{
            try
            {
				// The ini is written first because it reads SplitterDistance from コンテナlist, which
				// the next call disposes.
				Iniファイルの書き込み();

				コンテナlistと列listの破棄();

				// Handlers are detached before each timer is disposed so no tick arrives against
				// disposed state.
				ドライブ監視タイマー.Tick -= new EventHandler(ドライブ監視タイマー_Tick);
				ドライブ監視タイマー?.Dispose();

				選択判定タイマー.Tick -= new EventHandler(選択判定タイマー_Tick);
				選択判定タイマー?.Dispose();

				複数列判定タイマー.Tick -= new EventHandler(複数列判定タイマー_Tick);
				複数列判定タイマー?.Dispose();

				ツールチップ?.Dispose();
				右クリックメニュー?.Dispose();
				ペケ?.Dispose();
				Ex?.Dispose();
				エラーメッセージdialog?.Dispose();
				グラフィックス?.Dispose();
				アイコン?.Dispose();

				//-------- イベントの破棄 --------
				base.Load -= new EventHandler(クイックファイルアクセスForm_Load);
				base.FormClosing -= new FormClosingEventHandler(クイックファイルアクセスForm_FormClosing);
				base.LocationChanged -= new EventHandler(クイックファイルアクセスForm_LocationChanged);
				base.ResizeEnd -= new EventHandler(クイックファイルアクセスForm_ResizeEnd);
				base.KeyDown -= new KeyEventHandler(クイックファイルアクセスForm_KeyDown);
				base.Deactivate -= new EventHandler(クイックファイルアクセスForm_Deactivate);
				QFルートフォルダlist.CollectionChanged -= new NotifyCollectionChangedEventHandler(ルートフォルダlist_CollectionChanged);
				//--------------------------------

				FNフォント?.Dispose();
                ブラシ?.Dispose();

                // Base disposal runs inside the same try, so an exception earlier in this method
                // skips it and shows error メ03 instead.
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
				エラーメッセージdialogを表示(this, ex, "メ03");
			}
		}
		//-----------------------------------------------------------------------

		//------------------------ 列の作成 ------------------------
		private void 列の作成(int 列数)
		{
			try
			{
				// Existing columns and containers are disposed before new ones are created.
				コンテナlistと列listの破棄();

				//2つ以上列が存在する場合、SplitContainerを入れ子にして列を並べる
				int セパレータ間隔 = 2;
				// Each panel keeps at least 40 px.
				int 最小寸法 = 40;
				List<int> 列幅list = new List<int>();
				for (int i = 0; i < 列数; i++)
				{
					// Equal widths with the remainder given to the first column: a client width of
					// 803 with five columns gives 160 each, and the first becomes 803 - 160 * 4 =
					// 163.
					列幅list.Add(this.ClientSize.Width / 列数);
				}
				列幅list[0] = this.ClientSize.Width - (列幅list[0] * (列数 - 1));
				// Entry i is the combined width of columns i through the last, which is the width
				// of container i in the nesting.
				List<int> コンテナ幅list = new List<int>();
				for (int i = 0; i < (列数 - 1); i++)
				{
					int ポインター = 0;
					for (int j = i; j < 列数; j++)
					{
						ポインター += 列幅list[j];
					}
					コンテナ幅list.Add(ポインター);
				}

				コンテナlist = new List<SplitContainer>();
				for (int i = 0; i < (列数 - 1); i++)
				{
					// Container i shows column i in Panel1 and the next container in Panel2;
					// Panel2MinSize reserves room for every remaining column, so with five columns
					// container 0 needs (40 + 2) * 3 + 40 = 166 px.
					コンテナlist.Add(new SplitContainer
					{
						Location = new Point(0, 0),
						Size = new Size(コンテナ幅list[i], this.ClientSize.Height),
						SplitterDistance = 列幅list[i] - セパレータ間隔,
						SplitterWidth = セパレータ間隔,
						Dock = DockStyle.Fill,
						Panel1MinSize = 最小寸法,
						Panel2MinSize = ((最小寸法 + セパレータ間隔) * ((列数 - 2) - i)) + 最小寸法,
						TabIndex = 100 + i
					});
					// The first container fills the form; each later one is placed inside the
					// previous container's Panel2.
					if (i == 0)
					{
						this.Controls.Add(コンテナlist[0]);
					}
					else
					{
						コンテナlist[i - 1].Panel2.Controls.Add(コンテナlist[i]);
					}

					if (QF列幅list.Count == 列数 - 1)
					{
						// Last() is the container just added, so saved distance i goes to
						// container i.
						コンテナlist.Last().SplitterDistance = QF列幅list[i];
					}
				}

				// 列list is static and rebuilt here, so any ListBox reference taken before this
				// call refers to a disposed control.
				列list = new List<ListBox>();
				// Per-column hover and parent arrays are resized to the new column count and reset
				// to -1.
				直前のマウス下行idx_list = Enumerable.Repeat(-1, 列数).ToArray();
				親列行idx_list = Enumerable.Repeat(-1, 列数).ToArray();
				for (int i = 0; i < 列数; i++)
				{
					// OwnerDrawFixed makes DrawItem paint every row; Tag holds the column index
					// that each handler reads back with int.Parse.
					列list.Add(new ListBox()
					{
						ItemHeight = 行の高さ,
						AllowDrop = true,
						DrawMode = DrawMode.OwnerDrawFixed,
						ScrollAlwaysVisible = QFスクロールバーを常に表示,
						Dock = DockStyle.Fill,
						BorderStyle = BorderStyle.None,
						Tag = i,
						TabIndex = 100 + i
					});
					// Column i sits in Panel1 of container i; the last column sits in Panel2 of
					// the last container.
					if (i < 列数 - 1)
					{
						コンテナlist[i].Panel1.Controls.Add(列list[i]);
					}
					else
					{
						コンテナlist[(列数 - 2)].Panel2.Controls.Add(列list[列数 - 1]);
					}
					列list.Last().MouseDown += new MouseEventHandler(列list_MouseDown);
					列list.Last().MouseUp += new MouseEventHandler(列list_MouseUp);
					列list[i].MouseLeave += new EventHandler(列list_MouseLeave);
					列list[i].MouseMove += new MouseEventHandler(列list_MouseMove);
					列list.Last().QueryContinueDrag += new QueryContinueDragEventHandler(列list_QueryContinueDrag);
					列list.Last().DrawItem += new DrawItemEventHandler(列list_DrawItem);
					列list.Last().SelectedIndexChanged += new EventHandler(列list_SelectedIndexChanged);
					列list.Last().SizeChanged += new EventHandler(列list_SizeChanged);
					列list.Last().DragEnter += new DragEventHandler(列list_DragEnter);
					列list.Last().DragOver += new DragEventHandler(列list_DragOver);
					列list.Last().DragDrop += new DragEventHandler(列list_DragDrop);

					//------------------------------ 右クリックメニュー ------------------------------
					//※メニューの項目は右クリック時に作成している
					列list.Last().ContextMenuStrip = 右クリックメニュー;
					//------------------------------------------------------------------------------
				}
				// Rectangles and the help label depend on the new controls, so both are refreshed
				// after all columns exist.
				列rectangle_listの作成();
				説明labelの配置();
			}
            catch (Exception ex)
            {
				エラーメッセージdialogを表示(this, ex, "メ06");
			}
		}
		//--------------------------------------------------------------------

		//------------------------ サブフォルダとファイルを表示 ------------------------
		private void サブフォルダとファイルを表示(アイテム 各アイテム, int 列idx, int 行idx)
        {
			// Blank rows and whitespace-only paths expand nothing and leave the other columns
			// unchanged.
			if (各アイテム.フルパス.Trim().Length == 0)
            {
				return;
            }

			string フォルダにアクセスできません = "フォルダにアクセスできません。";
			try
			{
				// Expanding from the rightmost column refills that same column because there is
				// nothing further right; otherwise the target is the next column.
				bool 右端の列 = (列idx == 列list.Count - 1);
				if (右端の列)
                {
					// Forgets the hovered row of the rightmost column so that hovering the new
					// contents is seen as a change.
					直前のマウス下行idx_list[列list.Count - 1] = -1;
				}
                else
                {
					//[コントローラーの親情報]
					if (0 <= 列idx && 列idx < (親列行idx_list.Length - 1))
					{
						// Only items with 属性 above 0 become parent rows; files (0) and unknown
						// rows (-1) do not.
						if (0 < 各アイテム.属性)
						{
							親列行idx_list[列idx + 1] = 行idx;
						}
					}

					//[右方へ移動するカーソル操作の対策]
					列idx++;
					// A normal expansion to the right starts a new chain, so the rightmost
					// column's back history no longer applies.
					右端列アイテム履歴list.Clear();

					//[一つ上の階層へ操作における親の捜索用]
					for (int i = 列idx + 1; i < 親列行idx_list.Length; i++)
					{
						// Columns beyond the new target have no parent row any more.
						親列行idx_list[i] = -1;
					}
				}

				// The target column stays in update mode until finally, including on every early
				// return below.
				列list[列idx].BeginUpdate();
				List<string> 一行目以降のフルパスlist = new List<string>();
				List<int> 仮想フォルダ通番list = new List<int>();
				List<string> 一行目以降の改良フルパスlist = new List<string>();
				List<int> 仮想フォルダ用添え字list = new List<int>();
				// For shortcuts the first element of the resolved target and options is the folder
				// to list; other items list their own path.
				string 展開するフォルダのフルパス = (各アイテム.属性 == 2) ? NativeMethods.ショートカットファイルのリンク先パスとオプションを取得(各アイテム.フルパス)[0] : 各アイテム.フルパス;
				// Files cannot be expanded and leave all columns as they are.
				if (各アイテム.属性 == 0)
				{
					return;
				}
                else if (各アイテム.属性 <= 5) //----------------------------
                {
					if (右端の列)
					{
                        //------------------------- 仮想フォルダ -------------------
                        //各アイテムが入力された列の中身が消されてしまうので既存のものを記録
                        アイテム[] 変化前のアイテム群 = new アイテム[列list[列idx].Items.Count];
                        // Before the rightmost column is overwritten its current items are pushed
                        // onto the history so 一つ上の階層へ can restore them.
                        for (int i = 0; i < 列list[列idx].Items.Count; i++)
                        {
                            変化前のアイテム群[i] = (アイテム)列list[列idx].Items[i];
                        }
                        右端列アイテム履歴list.Add(変化前のアイテム群);
						//--------------------------------------------------------
					}

					// Clears the target column and everything to its right.
					右の列をクリア(列idx);
					// The rules are shared statics, so their matched-path lists are emptied before
					// this expansion collects new matches.
					foreach (QFまとめ まとめ1 in QFまとめlist)
					{
						まとめ1.まとめフルパスlist = new List<string>();
					}

					if (各アイテム.属性 == -1)
					{
						// Rows of unknown type show the access message with the leading word
						// removed.
						列list[列idx].Items.Add(フルパスよりアイテムを取得(フォルダにアクセスできません.Replace("フォルダに", ""), 列idx, false));
						return;
					}
					else if (各アイテム.属性 == 3 && !Directory.Exists(各アイテム.フルパス))
					{
						try
						{
							// For a drive root that is not a reachable directory, a not-ready
							// drive shows one blank row, while a ready but unreachable drive, or a
							// DriveInfo failure, shows the access message.
							if (!(new DriveInfo(各アイテム.フルパス[0].ToString()).IsReady))
							{
								列list[列idx].Items.Add(フルパスよりアイテムを取得("", 列idx, false));
							}
							else
							{
								列list[列idx].Items.Add(フルパスよりアイテムを取得(フォルダにアクセスできません, 列idx, false));
							}
						}
						catch
						{
							列list[列idx].Items.Add(フルパスよりアイテムを取得(フォルダにアクセスできません, 列idx, false));
						}
						return;
					}

					// A virtual folder lists the paths it gathered when it was created, and a PC
					// row lists the logical drive roots; both start with every row marked ordinary
					// (-1).
					if (各アイテム.属性 == 4)
					{
						一行目以降のフルパスlist = 各アイテム.まとめフルパスlist.ToList();
						仮想フォルダ通番list = Enumerable.Repeat(-1, 一行目以降のフルパスlist.Count).ToList();
					}
					else if (各アイテム.属性 == 5)
					{
						一行目以降のフルパスlist = Environment.GetLogicalDrives().ToList();
						仮想フォルダ通番list = Enumerable.Repeat(-1, 一行目以降のフルパスlist.Count).ToList();
					}
					else if (Directory.Exists(展開するフォルダのフルパス))
					{
						DirectoryInfo フォルダ = new DirectoryInfo(展開するフォルダのフルパス);
						// Only the immediate children are listed; access errors here propagate to
						// the catch below, which turns them into a message row.
						DirectoryInfo[] サブフォルダlist = フォルダ.GetDirectories("*", SearchOption.TopDirectoryOnly);
						FileInfo[] サブファイルlist = フォルダ.GetFiles("*", SearchOption.TopDirectoryOnly);
						if (QF並び順idx == 2)
						{
							サブフォルダlist = サブフォルダlist.OrderBy(f => f.LastWriteTime).ToArray();
							サブファイルlist = サブファイルlist.OrderBy(f => f.LastWriteTime).ToArray();
						}
						else if (QF並び順idx == 3)
						{
							サブフォルダlist = サブフォルダlist.OrderByDescending(f => f.LastWriteTime).ToArray();
							サブファイルlist = サブファイルlist.OrderByDescending(f => f.LastWriteTime).ToArray();
						}
						else if (QF並び順idx == 4)
						{
							サブフォルダlist = サブフォルダlist.OrderBy(f => f.Extension).ToArray();
							サブファイルlist = サブファイルlist.OrderBy(f => f.Extension).ToArray();
						}
						else if (QF並び順idx == 5)
						{
							サブフォルダlist = サブフォルダlist.OrderByDescending(f => f.Extension).ToArray();
							サブファイルlist = サブファイルlist.OrderByDescending(f => f.Extension).ToArray();
						}
						else if (QF並び順idx == 6)
						{
							サブファイルlist = サブファイルlist.OrderBy(f => f.Length).ToArray();
						}
						else if (QF並び順idx == 7)
						{
							サブファイルlist = サブファイルlist.OrderByDescending(f => f.Length).ToArray();
						}
						else if (QF並び順idx == 8)
						{
							サブフォルダlist = サブフォルダlist.OrderBy(f => f.CreationTime).ToArray();
							サブファイルlist = サブファイルlist.OrderBy(f => f.CreationTime).ToArray();
						}
						else if (QF並び順idx == 9)
						{
							サブフォルダlist = サブフォルダlist.OrderByDescending(f => f.CreationTime).ToArray();
							サブファイルlist = サブファイルlist.OrderByDescending(f => f.CreationTime).ToArray();
						}
						//名前順は属性を調べる前に並べ、通番と行を揃える
						NativeMethods.LogicalStringComparer 名前比較 = new NativeMethods.LogicalStringComparer();
						Comparison<FileSystemInfo> 名前順 = (f1, f2) => 名前比較.Compare(f1.FullName, f2.FullName);
						if (QF並び順idx <= 1)
						{
							Array.Sort(サブフォルダlist, 名前順);
							Array.Sort(サブファイルlist, 名前順);
						}
						if (QF並び順idx == 1)
						{
							Array.Reverse(サブフォルダlist);
							Array.Reverse(サブファイルlist);
						}
						// Folders have no length, so in size order they are sorted by name while
						// files follow size.
						if (QF並び順idx == 6 || QF並び順idx == 7)
						{
							Array.Sort(サブフォルダlist, 名前順);
						}
						// Folders with more than 1000 entries show a wait cursor, which finally
						// resets.
						if (1000 < (サブフォルダlist.Length + サブファイルlist.Length))
						{
							this.Cursor = Cursors.WaitCursor;
						}
						一行目以降のフルパスlist = new List<string>();
						仮想フォルダ通番list = new List<int>();
						List<string> フォルダのフルパスlist = new List<string> { };
						List<string> ファイルのフルパスlist = new List<string> { };
						// Builds 仮想フォルダ通番list parallel to the path list, folders first and files
						// after; hidden entries get -2 and system entries -3 when their options
						// are on, and a hidden system entry gets -2 because the hidden check comes
						// first.
						foreach (FileSystemInfo 各フォルダ in サブフォルダlist)
						{
							if (QF隠ファイル非表示 && (各フォルダ.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
							{
								仮想フォルダ通番list.Add(-2);
							}
							else if (QFシステムファイル非表示 && (各フォルダ.Attributes & FileAttributes.System) == FileAttributes.System)
							{
								仮想フォルダ通番list.Add(-3);
							}
							else
							{
								仮想フォルダ通番list.Add(-1);
							}
							フォルダのフルパスlist.Add(各フォルダ.FullName);
						}
						foreach (FileSystemInfo 各ファイル in サブファイルlist)
						{
							if (QF隠ファイル非表示 && (各ファイル.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
							{
								仮想フォルダ通番list.Add(-2);
							}
							else if (QFシステムファイル非表示 && (各ファイル.Attributes & FileAttributes.System) == FileAttributes.System)
							{
								仮想フォルダ通番list.Add(-3);
							}
							else
							{
								仮想フォルダ通番list.Add(-1);
							}
							ファイルのフルパスlist.Add(各ファイル.FullName);
						}
						一行目以降のフルパスlist.AddRange(フォルダのフルパスlist);
						一行目以降のフルパスlist.AddRange(ファイルのフルパスlist);
					}
					else
					{
						列list[列idx].Items.Add(フルパスよりアイテムを取得(フォルダにアクセスできません, 列idx, false));
						return;
					}

					// Each path is tested against every rule whose phrase is not already among the
					// parent's phrases, so a virtual folder never regroups by its own phrase; a
					// path can join several rules' lists, but its tag keeps the last matching
					// rule's number.
					for (int C = 0; C < 一行目以降のフルパスlist.Count; C++)
					{
						string 各要素のファイル名 = 一行目以降のフルパスlist[C];
						string 各要素の名前 = Path.GetFileNameWithoutExtension(各要素のファイル名);
						foreach (QFまとめ まとめ1 in QFまとめlist)
						{
							if (!(各アイテム.まとめ語句list.Contains(まとめ1.語句)))
							{
								if ((まとめ1.適用idx == 2) || (まとめ1.適用idx == Convert.ToInt32(File.Exists(各要素のファイル名))))
								{
									if ((まとめ1.位置idx == 0 && 各要素の名前.StartsWith(まとめ1.語句)) ||
										(まとめ1.位置idx == 1 && 各要素の名前.EndsWith(まとめ1.語句)) ||
										(まとめ1.位置idx == 2 && 各要素の名前.Contains(まとめ1.語句)))
									{
										まとめ1.まとめフルパスlist.Add(各要素のファイル名);
										仮想フォルダ通番list[C] = まとめ1.通番;
									}
								}
							}
                        }
					}
					//最低数に満たなかったまとめは除外する。
					foreach(QFまとめ まとめ1 in QFまとめlist)
                    {
						// Groups with fewer than 最低数idx + 2 members are dissolved: with the
						// default 8, nine matches empty the list and turn rows tagged with this
						// rule back to -1.
						if ((0 < まとめ1.まとめフルパスlist.Count) && (まとめ1.まとめフルパスlist.Count < (まとめ1.最低数idx + 2)))
						{
							まとめ1.まとめフルパスlist = new List<string>();
							for (int i = 0; i < 一行目以降のフルパスlist.Count; i++)
							{
								if (仮想フォルダ通番list[i] == まとめ1.通番)
								{
									仮想フォルダ通番list[i] = -1;
								}
							}
						}
					}

					//仮想フォルダ用の引数生成
					for (int i = 0; i < QFまとめlist.Count; i++)
					{
						// Each surviving group becomes a row placed before the ordinary rows, in
						// rule order; the marker suffix lets フルパスよりアイテムを取得 classify it as 属性 4,
						// and 仮想フォルダ用添え字list records which rule each of these first rows came
						// from.
						QFまとめ まとめ1 = QFまとめlist[i];
						if ((0 < まとめ1.まとめフルパスlist.Count))
						{
							一行目以降の改良フルパスlist.Add(まとめ1.語句 + 仮想フォルダ用補足1[まとめ1.位置idx] + 仮想フォルダ用補足2[まとめ1.適用idx] + "Quick?File:Access*仮想フォルダ");
							仮想フォルダ用添え字list.Add(i);
						}
					}
					// Only rows still tagged -1 are listed, which leaves out grouped, hidden and
					// system entries.
					for (int i = 0; i < 一行目以降のフルパスlist.Count; i++)
					{
						if (仮想フォルダ通番list[i] == -1)
						{
							一行目以降の改良フルパスlist.Add(一行目以降のフルパスlist[i]);
						}
					}
				}
				else
				{
					// Types above 5 show the access message with the leading word removed.
					列list[列idx].Items.Add(フルパスよりアイテムを取得(フォルダにアクセスできません.Replace("フォルダに", ""), 列idx, false));
				}
				// Measurement uses the target column's Graphics.
				グラフィックス?.Dispose();
				グラフィックス = 列list[列idx].CreateGraphics();
				for (int i = 0; i < 一行目以降の改良フルパスlist.Count; i++)
				{
					// Text is measured only when the column will hold at most 1000 rows.
					アイテム 各アイテム2 = フルパスよりアイテムを取得(一行目以降の改良フルパスlist[i], 列idx, (一行目以降の改良フルパスlist.Count <= 複数列判定上限数));
					if (各アイテム2.属性 == 4)
					{
						// A new virtual folder inherits the parent's phrases and adds its own, and
						// receives a copy of the rule's matched paths, because the rule's list is
						// rebuilt on the next expansion.
						各アイテム2.まとめ語句list.AddRange(各アイテム.まとめ語句list);
						if (i < 仮想フォルダ用添え字list.Count)
						{
							各アイテム2.まとめ語句list.Add(QFまとめlist[仮想フォルダ用添え字list[i]].語句);
							各アイテム2.まとめフルパスlist.AddRange(QFまとめlist[仮想フォルダ用添え字list[i]].まとめフルパスlist);
						}
					}
					列list[列idx].Items.Add(各アイテム2);
				}
				if (QF複数列)
				{
					複数列判定(列idx);
				}
			}
			catch (Exception ex)
			{
				// Errors are sorted by the exception text: access denied shows a blank row,
				// not-found errors show the access message, and everything else opens error dialog
				// メ07.
				if (ex.ToString().Contains("UnauthorizedAccess"))
				{
					列list[列idx].Items.Add(フルパスよりアイテムを取得("", 列idx, false));
				}
				else if (ex.ToString().Contains("NotFound"))
				{
					列list[列idx].Items.Add(フルパスよりアイテムを取得(フォルダにアクセスできません, 列idx, false));
				}
				else
				{
					エラーメッセージdialogを表示(this, ex, "メ07");
				}
			}
            finally
            {
				// 列idx may already have been advanced to the target column, so EndUpdate is called
				// on the column that BeginUpdate was called on.
				this.Cursor = Cursors.Default;
				列list[列idx].EndUpdate();
			}
		}
		//----------------------------------------------------------------------------------------------------------

		//------------------------ フルパスよりアイテムを取得 ------------------------
		private static アイテム フルパスよりアイテムを取得(string フルパス, int 列idx, bool 複数列判定)
		{
			// Always returns an item; on an exception the item is returned with whatever was set
			// before the failure.
			アイテム アイテム = new アイテム();
			アイテム.フルパス = フルパス;

            try
            {
				string path = フルパス;
				// Checked in order: a .lnk becomes 2 if its target is a directory and 0 otherwise,
				// a three-character root ending in a colon and backslash becomes 3, the two
				// markers become 4 and 5, then existing files 0 and directories 1; anything else,
				// including the empty string, stays -1.
				if (path.ToLower().EndsWith(".lnk"))
                {
					string 展開するパス = NativeMethods.ショートカットファイルのリンク先パスとオプションを取得(path)[0];
					アイテム.属性 = (Directory.Exists(展開するパス)) ? 2 : 0;
                }
				else if (path.Length == 3 && path.EndsWith(@":\")) //C: とか
				{
					アイテム.属性 = 3;
				}
				else if (path.Contains("Quick?File:Access*仮想フォルダ"))
				{
					アイテム.属性 = 4;
				}
                else if (path == "Quick?File:Access*PC")
                {
					アイテム.属性 = 5;
				}
				else if (File.Exists(path))
				{
					アイテム.属性 = 0;
				}
				else if (Directory.Exists(path))
				{
					アイテム.属性 = 1;
				}

				if (アイテム.属性 == 3) //ドライブ
				{	
					// Finds the label containing the drive letter in parentheses, such as (C:),
					// among the current scan's labels; with no scan yet it shows the path with ¥
					// as separator.
					string ドライブ表記 = '(' + アイテム.フルパス[0].ToString() + ":)";
					if (0 < Exラベルlist.Count)
					{
						foreach (string label in Exラベルlist)
						{
							if (label.Contains(ドライブ表記))
							{
								アイテム.描画パス = label;
								break;
							}
						}
					}
					else
					{				
						アイテム.描画パス = アイテム.フルパス.Replace(@"\", "¥");
					}
					// A display text of three characters or fewer means no label was found, so the
					// previous scan's labels are tried next.
					if (アイテム.描画パス.Length <= 3)
					{
						if (0 < Ex直前のラベルlist.Count)
						{
							foreach (string label in Ex直前のラベルlist)
							{
								if (label.Contains(ドライブ表記))
								{
									アイテム.描画パス = label;
									break;
								}
							}
						}
						else
						{
							アイテム.描画パス = アイテム.フルパス.Replace(@"\", "¥");
						}
					}
					// An empty display text means neither label list had the drive.
					if (アイテム.描画パス.Length == 0)
					{
						アイテム.描画パス = アイテム.フルパス.Replace(@"\", "¥");
					}
				}
				else if (アイテム.属性 == 4) //仮想フォルダ
				{
					アイテム.描画パス = アイテム.フルパス.Replace("Quick?File:Access*仮想フォルダ", "");
				}
				else if (アイテム.属性 == 5) //PC
				{
					アイテム.描画パス = "PC";
				}
				else if (QFフルパス表示 && 列idx == 0) //フルパス表示
				{
					アイテム.描画パス = アイテム.フルパス.Replace(@"\", "¥");
				}
				else //上記以外
				{
					// For a network path the two leading backslashes are removed first, so two
					// path segments after them show as the last segment and one segment shows as
					// itself.
					if (アイテム.フルパス.StartsWith(@"\\"))
					{
						フルパス = アイテム.フルパス.Substring(2, アイテム.フルパス.Length - 2);
					}
					else
					{
						フルパス = アイテム.フルパス;
					}
					if (QF拡張子非表示 && アイテム.属性 == 0)
					{
						アイテム.描画パス = Path.GetFileNameWithoutExtension(フルパス);
					}
					else
					{
						アイテム.描画パス = Path.GetFileName(フルパス);
					}
				}

				//文字数制限
				if (QF文字数制限 && (最大文字数 < アイテム.描画パス.Length))
				{
					// With a 20-character limit, mode 0 keeps the first 19 characters plus an
					// ellipsis, mode 1 an ellipsis plus the last 19, and mode 2 the first 10, an
					// ellipsis and the last 9.
					if (QF省略位置idx == 0)
					{
						アイテム.描画パス = アイテム.描画パス.Substring(0, 最大文字数 - 1) + "…";
					}
					else if (QF省略位置idx == 1)
					{
						アイテム.描画パス = "…" + アイテム.描画パス.Substring(アイテム.描画パス.Length - 最大文字数 + 1);
					}
					else if (QF省略位置idx == 2)
					{
						アイテム.描画パス = アイテム.描画パス.Substring(0, 前文字数) + "…" + アイテム.描画パス.Substring(アイテム.描画パス.Length - 後文字数, 後文字数);
					}
				}

				//アイテムの描画に必要な幅を設定する
				アイテム.描画幅 = (複数列判定) ? グラフィックス.MeasureString(アイテム.描画パス, FNフォント).Width + 5 : 200f;
				if (QFアイコン表示)
                {
					アイテム.描画幅 += 17;
                }
			}
            catch
            {

            }
			return アイテム;
		}
		//----------------------------------------------------------------------------

		//------------------------ ルートフォルダを追加 ------------------------
		private void ルートフォルダを追加(string[] フルパスlist, int 追加開始行idx)
        {
			// Inserts paths into column 0 at a row, keeping QFルートフォルダlist and the ListBox items
			// aligned and reusing blank rows where possible.
			ListBox ルートフォルダ列 = 列list[0];
			ルートフォルダ列.BeginUpdate();
			try
			{
				// Root count before any padding, used to decide how many blank entries to append.
				int 追加開始前のインデックスの値 = QFルートフォルダlist.Count;

				//複数列のときは空欄を直接追加する
				if (ルートフォルダ列.MultiColumn)
                {
					// In multi-column mode blank entries are appended only when the target lies at
					// or past the end: with 5 roots, a drop of 2 paths at row 7 appends rows 5 to
					// 8.
					if (追加開始前のインデックスの値 <= 追加開始行idx)
					{
						//(ドロップする行の値 + 追加したい数)まで追加する
						for (int i = 追加開始前のインデックスの値; i < 追加開始行idx + フルパスlist.Length; i++)
						{
							QFルートフォルダlist.Add(string.Empty);
							ルートフォルダ列.Items.Add(フルパスよりアイテムを取得(string.Empty, 0, true));
						}
					}
				}
				else
                {
					//追加する数に合わせて空アイテムを追加する
					for (int i = 0; i < フルパスlist.Length - 1; i++)
					{
						// Single-column mode already has blank padding rows in the ListBox, so
						// only one fewer than the number of paths are added before re-padding.
						ルートフォルダ列.Items.Add(フルパスよりアイテムを取得(string.Empty, 0, true));
					}

					// The root list grows with blanks up to the last row being filled.
					for (int i = 追加開始前のインデックスの値; i < 追加開始行idx + フルパスlist.Length; i++)
					{
						QFルートフォルダlist.Add(string.Empty);
					}

					// Re-pads column 0 so blank rows fill the visible area again.
					空アイテムの追加();
				}

				//========================= 登録確認ダイアログ ==========================
				if (ドラッグ元行idx == -1)
				{
					// Only additions that are not drags within column 0 ask about duplicates;
					// answering No returns after the blank rows above were already added.
					string dialogの文面 = "";
					foreach (string フルパス1 in フルパスlist)
					{
						if (QFルートフォルダlist.Contains(フルパス1))
						{
							dialogの文面 += "・" + フルパス1 + " は すでに登録済みです。\r\n";
						}
					}
					if (0 < dialogの文面.Length)
					{
						dialogの文面 += "\r\nこのまま 登録しますか？";
						if(メッセージボックスを表示(dialogの文面, プログラム.アプリ名,
							MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.No)
                        {
							return;
                        }
					}
				}
				//=======================================================================

				//[追加に伴いファイルパスの配置を調整する]
				for (int i = 追加開始行idx; i < 追加開始行idx + フルパスlist.Length; i++)
				{
					// A blank target row is simply filled.
					if (QFルートフォルダlist[i].Length == 0)
					{
						QFルートフォルダlist[i] = フルパスlist[i - 追加開始行idx];
						ルートフォルダ列.Items[i] = フルパスよりアイテムを取得(フルパスlist[i - 追加開始行idx], 0, true);
					}
					else
					{
						// For an occupied target, finds the first blank row after the starting
						// row, shifts the rows between down by one and places the path: with rows
						// A, B, blank, C and a path X at 0, the result is X, A, B, C. Without any
						// blank the path is inserted and the list grows.
						int 空欄path存在行idx = -1;
						for (int j = 追加開始行idx + 1; j < QFルートフォルダlist.Count; j++)
						{
							if (QFルートフォルダlist[j].Length == 0)
							{
								空欄path存在行idx = j;
								break;
							}
						}

						if (0 < 空欄path存在行idx)
						{
							for (int j = 空欄path存在行idx; i < j; j--)
							{
								QFルートフォルダlist[j] = QFルートフォルダlist[j - 1];
								ルートフォルダ列.Items[j] = ルートフォルダ列.Items[j - 1];
							}
							QFルートフォルダlist[i] = フルパスlist[i - 追加開始行idx];
							ルートフォルダ列.Items[i] = フルパスよりアイテムを取得(フルパスlist[i - 追加開始行idx], 0, true);
						}
						else
						{
							QFルートフォルダlist.Insert(i, フルパスlist[i - 追加開始行idx]);
							ルートフォルダ列.Items.Insert(i, フルパスよりアイテムを取得(フルパスlist[i - 追加開始行idx], 0, true));
						}
					}
				}

				//--------------- ドラッグで行った場合の対策 ---------------
				if (ドラッグ元行idx == -1)
				{
					// Selects the first new row; for a drag within column 0 the source row is
					// blanked afterwards.
					ルートフォルダ列.SelectedIndex = 追加開始行idx;
				}
				else
				{
					QFルートフォルダlist[ドラッグ元行idx] = string.Empty;
					ルートフォルダ列.Items[ドラッグ元行idx] = フルパスよりアイテムを取得(string.Empty, 0, true);
					ルートフォルダ列.SelectedIndex = 追加開始行idx;
				}
				//----------------------------------------------------------
				複数列判定(0);
			}
			catch (Exception ex)
			{
				エラーメッセージdialogを表示(this, ex, "メ10");
			}
            finally
            {
				ルートフォルダ列.EndUpdate();
			}
		}
		//--------------------------------------------------------------------------

		//------------------------ ルートフォルダを移動 ------------------------
		private void ルートフォルダを移動(string フルパス, int ドロップ行idx)
        {
			// Moves a root upward: the source row is blanked first and then counts as the free
			// slot for the shift, so callers must pass a drop row above ドラッグ元行idx.
			ListBox ルートフォルダ列 = 列list[0];
			ルートフォルダ列.BeginUpdate();

			try
			{
				//------------------続行------------------
				QFルートフォルダlist[ドラッグ元行idx] = string.Empty;
				ルートフォルダ列.Items[ドラッグ元行idx] = フルパスよりアイテムを取得(string.Empty, 0, true);

				//⇩⇩⇩⇩⇩⇩⇩⇩ 挿入作業 ⇩⇩⇩⇩⇩⇩⇩⇩
				if (0 < QFルートフォルダlist[ドロップ行idx].Length)
				{
					int 最初に見つけた空欄の行idx = -1;
					for (int i = ドロップ行idx + 1; i <= ドラッグ元行idx; i++)
					{
						if (QFルートフォルダlist[i].Length == 0)
						{
							最初に見つけた空欄の行idx = i;
							break;
						}
					}
					// The loop runs only when the drop row was occupied; a blank drop row is
					// overwritten directly.
					for (int i = 最初に見つけた空欄の行idx; ドロップ行idx < i; i--)
					{
						QFルートフォルダlist[i] = QFルートフォルダlist[i - 1];
						ルートフォルダ列.Items[i] = ルートフォルダ列.Items[i - 1];
					}
				}
				//VVVVVVVVVVVVVVVV 挿入作業 VVVVVVVVVVVVVVVV
				QFルートフォルダlist[ドロップ行idx] = フルパス;
				ルートフォルダ列.Items[ドロップ行idx] = フルパスよりアイテムを取得(フルパス, 0, true);
				//次へ
				複数列判定(0);
				ルートフォルダ列.SelectedIndex = ドロップ行idx;
			}
			catch (Exception ex)
			{
				エラーメッセージdialogを表示(this, ex, "メ12");
			}
            finally
            {
				ルートフォルダ列.EndUpdate();
			}
		}
		//----------------------------------------------------------------------------

		//------------------------ ルートフォルダを一つ下へ移動 ------------------------
		private void ルートフォルダを一つ下へ移動(int 移動元idx)
		{
			ListBox ルートフォルダ列 = 列list[0];
			ルートフォルダ列.BeginUpdate();

			try
			{
				// At the last root a blank is appended to both the list and the ListBox, giving
				// the row something to swap with.
				if (移動元idx == (QFルートフォルダlist.Count - 1))
				{
					QFルートフォルダlist.Add(string.Empty);
				}
				if (移動元idx == (ルートフォルダ列.Items.Count - 1))
				{
					ルートフォルダ列.Items.Add(フルパスよりアイテムを取得(string.Empty, 0, true));
				}
				// Swaps two neighbouring rows in the list and the ListBox, so moving the last root
				// down leaves a blank where it was.
				アイテム アイテム1 = (アイテム)ルートフォルダ列.Items[移動元idx];
				アイテム アイテム2 = (アイテム)ルートフォルダ列.Items[移動元idx + 1];
				QFルートフォルダlist[移動元idx] = アイテム2.フルパス;
				ルートフォルダ列.Items[移動元idx] = アイテム2;
				QFルートフォルダlist[移動元idx + 1] = アイテム1.フルパス;
				ルートフォルダ列.Items[移動元idx + 1] = アイテム1;

				//次へ
				複数列判定(0);
				ルートフォルダ列.SelectedIndex = 移動元idx + 1;
			}
			catch (Exception ex)
			{
				エラーメッセージdialogを表示(this, ex, "メ14");
			}
			finally
			{
				ルートフォルダ列.EndUpdate();
			}
		}
		//----------------------------------------------------------------------------

		//------------------------ 空アイテムの追加 ------------------------
		private static void 空アイテムの追加()
        {
			// Pads column 0 with blank rows for single-column mode, so there are empty rows below
			// the roots to click or drop on.
			ListBox ルートフォルダ列 = 列list[0];

			//更新開始前に現在の表示位置を記憶する
			int 行idx = ルートフォルダ列.TopIndex;

			//画面に表示できる行数を基に最下行を決める
			int 表示できる行数 = ルートフォルダ列.ClientSize.Height / ルートフォルダ列.ItemHeight;
			// At least two screens of rows, or one screen beyond the last root: 20 visible rows
			// with 5 roots gives max(39, 24) = 39, so rows 0 to 39 exist; with 30 roots it gives
			// 49.
			int 下端行idx = Math.Max((表示できる行数 * 2) - 1, QFルートフォルダlist.Count + 表示できる行数 - 1);

			//ちらつき防止
			ルートフォルダ列.BeginUpdate();
			//アイテムの追加
			for (int i = QFルートフォルダlist.Count; i <= 下端行idx; i++)
			{
				// Only missing rows are added, starting after the last root.
				if (ルートフォルダ列.Items.Count <= i)
				{
					ルートフォルダ列.Items.Add(フルパスよりアイテムを取得(string.Empty, 0, true));
				}
			}
			//無駄なアイテムを削除する
			for (int i = (ルートフォルダ列.Items.Count - 1); 下端行idx + 1 <= i; i--)
			{
				// Rows beyond the new bottom are removed from the end.
				ルートフォルダ列.Items.RemoveAt(i);
			}
			//再描画を再開
			ルートフォルダ列.EndUpdate();

			//位置再保存、下の行に行くたびにスクロールされてしまうのを防ぐ
			ルートフォルダ列.TopIndex = 行idx;
		}
        //------------------------------------------------------------------------

        //------------------------ 右の列をクリア ------------------------
        private static void 右の列をクリア(int 列idx)
		{
            // Clears 列idx and every column to its right; callers pass the first column to clear,
            // and an index past the end clears nothing.
            try
            {
				//右の列をクリア
				for (int i = 列idx; i < 列list.Count; i++)
				{
					列list[i].Items.Clear();
				}
			}
            catch
            {

            }
		}
		//----------------------------------------------------------------------

		//------------------------ 一つ上の階層へ ------------------------
		private void 一つ上の階層へ()
		{
            try
            {
				// Only the rightmost column has history: the last snapshot taken before it was
				// overwritten is restored and popped, and other columns are left unchanged.
				if (選択中列idx == 列list.Count - 1)
				{
					if (0 < 右端列アイテム履歴list.Count)
					{
						//【1】右端列からアイテムをすべて削除する
						//【2】アイテムを回復する
						//【3】履歴から削除する
						//【4】列を変えずに再描画

						//【1】
						列list[列list.Count - 1].Items.Clear();
						//【2】
						列list[列list.Count - 1].Items.AddRange(右端列アイテム履歴list.Last());
						//【3】
						右端列アイテム履歴list.RemoveAt(右端列アイテム履歴list.Count - 1);
						//【4】
						複数列判定(列list.Count - 1);
					}
				}
			}
			catch
            {

            }
		}
		//--------------------------------------------------------------------

		//------------------------ 複数列判定 ------------------------
		private void 複数列判定(int 列idx)
		{
			try
            {
				// Chooses MultiColumn and ColumnWidth for one column so its rows fit the height
				// without each column being narrower than the widest text.
				ListBox 列 = 列list[列idx];

				// Columns with more than 1000 rows keep their current mode and are not
				// re-evaluated.
				if (複数列判定上限数 < 列.Items.Count)
				{
					return;
				}

				if (QF複数列)
				{
					// The column is set back to single mode first so the visible row count is
					// computed for the plain layout; SizeChanged events from this are ignored.
					MultiColumn変更中 = true;
					直前のMultiColumn = 列.MultiColumn;
					列.MultiColumn = false;
					列.ColumnWidth = 0;
					int 列内のアイテムの表示可能な数 = 列.ClientSize.Height / 列.ItemHeight;
					float 描画発生位置幅の最大値 = 30f;
					// No column may be narrower than 30 px, so a 300 px wide ListBox allows at
					// most 10 columns.
					int 循環MAX値 = (int)(列.Size.Width / 描画発生位置幅の最大値);
					int 列内のアイテムの数 = 列.Items.Count;
					if (列idx == 0)
					{
						// Column 0 counts roots only, not its blank padding rows.
						列内のアイテムの数 = QFルートフォルダlist.Count;
					}
					
					// Multi-column is tried only when the rows overflow one column but fit into
					// the largest allowed number of columns.
					if ((列内のアイテムの表示可能な数 < 列内のアイテムの数) && (列内のアイテムの数 <= (列内のアイテムの表示可能な数 * 循環MAX値)))
					{
						foreach (アイテム アイテム in 列.Items)
						{
							if ((0 < アイテム.フルパス.Length) && (描画発生位置幅の最大値 < アイテム.描画幅))
							{
								描画発生位置幅の最大値 = アイテム.描画幅;
							}
						}
						
						// The highest column count is tried first: 600 px wide, 20 visible rows,
						// 50 rows and a widest text of 150 rejects 4 columns (150 is not wider
						// than 150) and accepts 3, since 200 > 150 and 50 <= 19 * 3.
						for (int 循環回数 = 循環MAX値; 2 <= 循環回数; 循環回数--)
						{
							int MultiColumn適合判定の幅 = 列.Size.Width / 循環回数;
							if ((描画発生位置幅の最大値 < MultiColumn適合判定の幅) && (列内のアイテムの数 <= (列内のアイテムの表示可能な数 - 1) * 循環回数))
							{
								// The handler is detached while MultiColumn and ColumnWidth change
								// so the resize does not queue this column again.
								列.SizeChanged -= new EventHandler(列list_SizeChanged);
								列.MultiColumn = true;
								列.ColumnWidth = MultiColumn適合判定の幅;
								列.SizeChanged += new EventHandler(列list_SizeChanged);
								break;
							}
						}
					}
				}
				else
				{
					列.MultiColumn = false;
				}
				// For column 0, on load or when the mode flips, single mode gets padding rows and
				// multi mode drops every row past the roots.
				if (列idx == 0 && (Load中 || 列.MultiColumn != 直前のMultiColumn))
				{
					if (!(列.MultiColumn))
                    {
						空アイテムの追加();
					}
					else
                    {
						列.BeginUpdate();
						for (int i = 列.Items.Count - 1; QFルートフォルダlist.Count <= i; i--)
						{
							列.Items.RemoveAt(i);
						}
						列.EndUpdate();
					}
				}
			}
            catch (Exception ex)
            {
				エラーメッセージdialogを表示(this, ex, "メ08");
			}
            finally
            {
				MultiColumn変更中 = false;
			}
		}
        //------------------------------------------------------------------

        //------------------------ 行の再選択 ------------------------
        private static void 行の再選択()
        {
            try
            {
				// Selects nothing, clears the columns to the right, then restores the index;
				// nothing is expanded again here.
				int 現在選択しているidx = 列list[選択中列idx].SelectedIndex;
				列list[選択中列idx].SelectedIndex = -1;
				右の列をクリア(選択中列idx + 1);
				列list[選択中列idx].SelectedIndex = 現在選択しているidx;
			}
			catch
            {

            }
		}
		//------------------------------------------------------------

		//------------------------ 列rectangle_listの作成 ------------------------
		private static void 列rectangle_listの作成()
        {
			try
			{
				if (0 < 列list.Count)
				{
					列rectangle_list = new List<Rectangle>();
					// One screen rectangle per column; it expects QF列数idx + 2 columns to exist.
					for (int i = 0; i < QF列数idx + 2; i++)
					{
						列rectangle_list.Add(列list[i].RectangleToScreen(列list[i].ClientRectangle));
					}
				}
			}
			catch
            {

            }
		}
        //------------------------------------------------------------------------

        //------------------------ 説明labelの配置 ------------------------
        private void 説明labelの配置()
        {
			try
			{
				ListBox ルートフォルダ列 = 列list[0];
				// The help text occupies the lowest 200 px of column 0.
				説明label.Location = new Point(ルートフォルダ列.Location.X + 5, ルートフォルダ列.ClientSize.Height - 200);
				説明label.Size = new Size(ルートフォルダ列.ClientSize.Width - 3, 197);
				説明label.BackColor = ルートフォルダ列.BackColor;

				bool PCしかない = QFルートフォルダlist.Contains("Quick?File:Access*PC") && QFルートフォルダlist.Count == 1;
				// Shown only when column 0 is wider than 130 px and there are no roots, or the
				// only root is the PC marker.
				説明label.Visible = (130 < ルートフォルダ列.ClientSize.Width && (QFルートフォルダlist.Count == 0 | PCしかない));
			}
			catch
            {

            }
		}
		//-------------------------------------------------------------------

		//------------------------ コンテナlistと列listの破棄 ------------------------
		private void コンテナlistと列listの破棄()
        {
			try
			{
				// Handlers are removed and each ListBox disposed, last first; the lists themselves
				// keep their references until 列の作成 replaces them.
				for (int i = 列list.Count - 1; 0 <= i; i--)
				{
					列list.Last().MouseDown -= new MouseEventHandler(列list_MouseDown); 
					列list.Last().MouseUp -= new MouseEventHandler(列list_MouseUp);
					列list[i].MouseLeave -= new EventHandler(列list_MouseLeave);
					列list[i].MouseMove -= new MouseEventHandler(列list_MouseMove);
					列list.Last().QueryContinueDrag -= new QueryContinueDragEventHandler(列list_QueryContinueDrag);
					列list[i].DrawItem -= new DrawItemEventHandler(列list_DrawItem);
					列list[i].SelectedIndexChanged -= new EventHandler(列list_SelectedIndexChanged);
					列list[i].SizeChanged -= new EventHandler(列list_SizeChanged);
					列list[i].DragEnter -= new DragEventHandler(列list_DragEnter);
					列list[i].DragOver -= new DragEventHandler(列list_DragOver);
					列list[i].DragDrop -= new DragEventHandler(列list_DragDrop);
					列list[i]?.Dispose();
				}
				for (int i = コンテナlist.Count - 1; 0 <= i; i--)
				{
					コンテナlist[i]?.Dispose();
				}
			}
            catch
            {

            }			
		}
        //------------------------------------------------------------------------
        #endregion
        //△△△△△△△△△△△△△△△△△△△△△△△△△△△△△△△△△△△△△△△△△△△△△△△△△△△△△△△△△△△△△△△△

        //:::::::::::::::::::::::::::::::::::::::::::::::::::::: イベント ::::::::::::::::::::::::::::::::::::::::::::::::::::::
        #region ========================= イベント =========================

        //=-=-=-=-=-=-=-=-=-=-=-=-=- ドライブ監視Timer -=-=-=-=-=-=-=-=-=-=-=-=-=
        private async void ドライブ監視タイマー_Tick(System.Object sender, EventArgs e)
        {
            // Stopped for the whole tick, including the await, so a slow scan is never overlapped
            // by the next tick; the timer restarts at the end.
            ドライブ監視タイマー.Stop();

            //最新のドライブ情報の取得
            try
            {
                List<string> 最新のドライブ情報list = new List<string>();
                foreach (System.IO.DriveInfo 各ドライブ in System.IO.DriveInfo.GetDrives())
                {
                    // Each entry combines drive name and readiness, so a drive becoming ready or
                    // not counts as a change just like one appearing or vanishing.
                    最新のドライブ情報list.Add(各ドライブ.Name + 各ドライブ.IsReady.ToString());
                }

                //変更のあったドライブは直前のドライブ情報にあっても無くてもリストに格納
                変更ドライブパスlist = (最新のドライブ情報list.Except(直前のドライブ情報list).Union(直前のドライブ情報list.Except(最新のドライブ情報list))).ToList();

                //初期化
                直前のドライブ情報list = new List<string>();

                //退避
                foreach (string 最新の各ドライブ情報 in 最新のドライブ情報list)
                {
                    直前のドライブ情報list.Add(最新の各ドライブ情報);
                }

                if (0 < 変更ドライブパスlist.Count)
                {
                    //ドライブの変更があった時はExからドライブのラベルを取得し直す
                    await Task.Run(async () =>
                    {
                        try
                        {
                            if (Ex != null)
                            {
                                //ラベルが更新されるまで待つ
                                await Task.Delay(2000);

                                //UIスレッドが読んでいる間に書き換えないよう、取り終えてから差し替える
                                List<string> 取得したラベルlist = new List<string>();
                                AutomationElement root = AutomationElement.FromHandle(エクスプローラのハンドル);
                                if (root != null)
                                {
                                    AutomationElementCollection 子供 = root.FindAll(TreeScope.Descendants, ExOr検索条件);
                                    if (子供 != null)
                                    {
                                        foreach (AutomationElement child in 子供)
                                        {
                                            // An element named 項目ビュー without an AutomationId is
                                            // skipped; every other element exposing a ValuePattern
                                            // contributes its trimmed value as a label.
                                            if (child.Current.Name == "項目ビュー" && child.Current.AutomationId.Length == 0) continue;
                                            if (child.TryGetCurrentPattern(ValuePattern.Pattern, out object valuePattern))
                                            {
                                                if (valuePattern != null)
                                                {
                                                    try
                                                    {
                                                        取得したラベルlist.Add(((ValuePattern)valuePattern).Current.Value.Trim());
                                                    }
                                                    catch
                                                    {

                                                    }
                                                }
                                            }
                                        }
                                        // The list is replaced by one assignment, and only when
                                        // FindAll returned a collection.
                                        Exラベルlist = 取得したラベルlist;
                                        return;
                                    }
                                }
                            }
                        }
                        catch
                        {

                        }
                    });

                    //更新したドライブのラベルを解決したい。
                    if (選択したアイテム != null)
                    {
                        foreach (string 変更ドライブパス in 変更ドライブパスlist)
                        {
                            // The pressed row is reselected when its path begins with a changed
                            // drive's letter or when it is the PC row.
                            if (選択したアイテム.フルパス.StartsWith(変更ドライブパス[0].ToString()) || 選択したアイテム.属性 == 5)
                            {
                                行の再選択();
                                break;
                            }
                        }
                    }

                    //[取得したラベルを退避する]
                    Ex直前のラベルlist = new List<string>();
                    // The new labels become the fallback used by フルパスよりアイテムを取得 and the list saved
                    // to the ini.
                    foreach (string label in Exラベルlist)
                    {
                        Ex直前のラベルlist.Add(label);
                    }

                    for (int i = 0; i < QFルートフォルダlist.Count; i++)
                    {
                        // Column 0 items are rebuilt in place so drive rows pick up the new
                        // labels.
                        列list[0].Items[i] = フルパスよりアイテムを取得(QFルートフォルダlist[i], 0, QFルートフォルダlist.Count <= 複数列判定上限数);
                    }
                    this.Refresh(); //再描画
                }
            }
            catch
            {

            }

            ドライブ監視タイマー.Start();
        }
		//---------------------------------------------------------------------

		//=-=-=-=-=-=-=-=-=-=-=-=-=- 選択判定Timer -=-=-=-=-=-=-=-=-=-=-=-=-=-=
		private void 選択判定タイマー_Tick(object sender, EventArgs e)
        {
            try
            {
				// The count wraps from 10000 to 100 so it never overflows and stays above any
				// threshold already reached.
				選択判定タイマーTick数++;
				if (選択判定タイマーTick数 == 10000)
				{
					選択判定タイマーTick数 = 100;
				}
				if (QFフォルダ自動選択)
				{
					//マウスが列の中にある時だけ展開する
					if ((列rectangle_list[マウス下列idx].Contains(Cursor.Position)) && (0 <= マウス下行idx) && (QF選択判定idx <= 選択判定タイマーTick数))
					{
						// Expands the hovered row once, then stops until the next hover change
						// restarts the timer.
						サブフォルダとファイルを表示((アイテム)列list[マウス下列idx].Items[マウス下行idx], マウス下列idx, マウス下行idx);
						選択判定タイマー.Stop();
					}
				}
			}
			catch
            {

            }
		}
		//-----------------------------------------------------------------------

		//=-=-=-=-=-=-=-=-=-=-=-=-=- 複数列判定Timer -=-=-=-=-=-=-=-=-=-=-=-=-=-=
		private void 複数列判定タイマー_Tick(object sender, EventArgs e)
		{
            try
            {
				// Works on a copy of the queue, then empties it and stops; while the flag is set,
				// resizes caused by this pass are not queued again.
				複数列判定中 = true;
				List<int> 実際の処理用 = new List<int>();
				foreach(int 列idx in 複数列判定列idx_list)
                {
					実際の処理用.Add(列idx);
                }
				foreach (int 列idx in 実際の処理用)
				{
					複数列判定(列idx);
				}
				複数列判定列idx_list = new List<int>();
				複数列判定タイマー.Stop();
			}
			catch
            {

            }
			finally
            {
				複数列判定中 = false;
			}
		}
		//----------------------------------------------------------------------

		//=-=-=-=-=-=-=-=-=-=-=-=-=- 列list_SelectedIndexChanged -=-=-=-=-=-=-=-=-=-=-=-=-=-=
		private void 列list_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (sender != null)
            {
				try
				{
					// The column index is read from Tag.
					選択中列idx = int.Parse(((ListBox)sender).Tag.ToString());
				}
                catch
                {

                }
			}

		}
		//-------------------------------------------------------------------------

		//=-=-=-=-=-=-=-=-=-=-=-=-=- 列list_MouseLeave -=-=-=-=-=-=-=-=-=-=-=-=-=-=
		private void 列list_MouseLeave(object sender, EventArgs e)
		{
            try
            {
				// Forgetting the hovered rows makes re-entering the same row count as a change,
				// and a pending delayed expansion is cancelled.
				直前のマウス下行idx_list = Enumerable.Repeat(-1, (QF列数idx + 2)).ToArray();
				選択判定タイマー.Stop();
			}
			catch
            {

            }
		}
        //--------------------------------------------------------------------------

        //=-=-=-=-=-=-=-=-=-=-=-=-=- 列list_DrawItem -=-=-=-=-=-=-=-=-=-=-=-=-=-=
        private void 列list_DrawItem(object sender, DrawItemEventArgs e)
        {
            try
            {
				int 行idx = e.Index;
				// Index -1 is passed when the ListBox has no items.
				if (sender != null && 0 <= 行idx)
				{
					e.DrawBackground();
					ListBox 列 = (ListBox)sender;
					int listTag = int.Parse(列.Tag.ToString());
					アイテム アイテム1 = (アイテム)列.Items[行idx];
					if (0 < アイテム1.フルパス.Length)
					{
						// The shared brush is disposed and recreated for each row and ends up
						// holding the text colour.
						ブラシ.Dispose();
						// Folder colouring covers every row of column 0 and rows with 属性 1 or more
						// elsewhere; selected rows get the darker tone.
						if (QFフォルダ色 && (listTag == 0 || 1 <= アイテム1.属性))
						{
							if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
							{
								ブラシ = new SolidBrush(System.Drawing.Color.FromArgb(234, 225, 174));
								e.Graphics.FillRectangle(ブラシ, e.Bounds);
							}
							else
							{
								ブラシ = new SolidBrush(System.Drawing.Color.FromArgb(247, 240, 196));
								e.Graphics.FillRectangle(ブラシ, e.Bounds);
							}
							ブラシ.Dispose();
							ブラシ = new SolidBrush(System.Drawing.Color.Black);
						}
						else
						{
							if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
							{
								e.Graphics.FillRectangle(System.Drawing.Brushes.DarkGray, e.Bounds);
							}
							else
							{
								e.Graphics.FillRectangle(System.Drawing.Brushes.White, e.Bounds);
							}
							if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
							{
								ブラシ = new SolidBrush(System.Drawing.Color.White);
							}
							else
							{
								ブラシ = new SolidBrush(System.Drawing.Color.Black);
							}
						}
						//---------
						int アイコンの補正 = 5;
						if (QFアイコン表示)
                        {
							アイコン?.Dispose();
							// Icon by type: the item's own icon for 0 to 3, the system folder's
							// icon for virtual folders, the PC icon for the PC row, and ペケ or a
							// shell32 icon for unknown rows.
							if ((0 <= アイテム1.属性) && (アイテム1.属性 <= 3))
							{
								アイコン = NativeMethods.関連付けられたアイコンイメージを取得(アイテム1.フルパス, false, true);
							}
							else if (アイテム1.属性 == 4)
							{
								アイコン = NativeMethods.関連付けられたアイコンイメージを取得(Environment.GetFolderPath(Environment.SpecialFolder.System), false, true);
							}
							else if (アイテム1.属性 == 5)
							{
								アイコン = NativeMethods.PCのアイコンを取得();
							}
							else if (ペケ != null)
							{
								アイコン = ペケ.ToBitmap();
							}
							else
							{
								アイコン = NativeMethods.アイコンイメージを取得(new ICON { パス = @"%SystemRoot%\System32\shell32.dll", idx = 131 }, false);
							}
							if (アイコン != null)
							{
								e.Graphics.DrawImage(アイコン, e.Bounds.Left + 5, e.Bounds.Top + アイコンY補正);
							}
							// Text starts 22 px from the left with an icon and 5 px without.
							アイコンの補正 = 22;
						}
						TextRenderer.DrawText(e.Graphics, アイテム1.描画パス, FNフォント, new Point(e.Bounds.Left + アイコンの補正, e.Bounds.Top + 文字Y補正), ブラシ.Color);
                    }
					else
					{
						//直前のアイテムで塗ってしまったのを防ぐ
                        if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                        {
                            // Blank rows only get a background so nothing from a previous item
                            // remains visible.
                            e.Graphics.FillRectangle(System.Drawing.Brushes.DarkGray, e.Bounds);
                        }
                        else
                        {
                            e.Graphics.FillRectangle(System.Drawing.Brushes.White, e.Bounds);
                        }
                    }
				}
			}
            catch
            {

            }
		}
		//-----------------------------------------------------------------------

		//=-=-=-=-=-=-=-=-=-=-=-=-=- 列list_SizeChanged -=-=-=-=-=-=-=-=-=-=-=-=-=-=
		private void 列list_SizeChanged(object sender, EventArgs e)
		{
			// Ignored while 複数列判定 itself changes MultiColumn.
			if (sender != null && !MultiColumn変更中)
			{
                try
                {
					列rectangle_listの作成();
					int 列idx = int.Parse(((ListBox)sender).Tag.ToString());
					if (QF複数列 && !複数列判定中)
					{
						// Queues the column for the debounce timer instead of re-laying it out on
						// every size step.
						複数列判定列idx_list.Add(列idx);
						複数列判定タイマー.Start();
					}
					if (列idx == 0)
					{
						説明labelの配置();
					}
				}
				catch
                {

                }
			}
		}
        //------------------------------------------------------------------------

        //=-=-=-=-=-=-=-=-=-=-=-=-=- 列list_MouseDown -=-=-=-=-=-=-=-=-=-=-=-=-=-=
        private void 列list_MouseDown(object sender, MouseEventArgs e)
        {
            if (sender != null)
            {
                try
                {
                    #region ------ 初期化 ------
                    ListBox 列 = (ListBox)sender;
                    // Drag state is reset on every press and set again below only for draggable
                    // rows.
                    ドラッグ元列idx = -1;
                    ドラッグ元行idx = -1;
                    マウスの押された位置 = e.Location;
                    マウスの押された列idx = int.Parse(列.Tag.ToString());
                    マウスの押された行idx = 列.IndexFromPoint(マウスの押された位置);
                    if (マウスの押された行idx == -1)
                    {
                        // In multi-column layouts IndexFromPoint can return -1 over a row area, so
                        // the index is recomputed from geometry.
                        マウスの押された行idx = 行idxの補正(列, マウスの押された位置);
                    }
                    bool 押された行がある = (0 <= マウスの押された行idx && マウスの押された行idx < 列.Items.Count);
                    選択したアイテム = (押された行がある) ? (アイテム)列.Items[列.IndexFromPoint(マウスの押された位置)] : null;
                    選択中列idx = int.Parse(列.Tag.ToString());
                    #endregion

                    #region ++++++ 左クリック ++++++
                    if (e.Button == System.Windows.Forms.MouseButtons.Left)
                    {
                        if (押された行がある && 選択したアイテム != null)
                        {
                            // Pressing a file clears the columns to its right and starts timing
                            // the press; the file is launched on release.
                            if (選択したアイテム.属性 == 0) //ファイル
                            {
                                //右の列をクリアしてから長押しの判定を始める
                                右の列をクリア(選択中列idx + 1);

                                長押し判定ウォッチ.Restart();
                            }
                            else if (選択したアイテム.属性 <= 5) //フォルダ及び展開可能アイテム
                            {
                                // Folders, shortcuts to folders, drives, virtual folders and the
                                // PC row expand on press, and the row is remembered as a possible
                                // drag source.
                                if (0 < 選択したアイテム.フルパス.Length)
                                {
                                    サブフォルダとファイルを表示(選択したアイテム, 選択中列idx, マウスの押された行idx);
                                }

                                //--------- ドラッグする列 行の記憶 ---------
                                ドラッグ元列idx = マウスの押された列idx;
                                ドラッグ元行idx = マウスの押された行idx;
                            }
                            // A left press on a row makes column 0 accept drops so rows can be
                            // dragged onto it from this window.
                            列list[0].AllowDrop = true;
                        }
                    }
                    #endregion

                    //++++++ 右クリック ++++++
                    else if (e.Button == System.Windows.Forms.MouseButtons.Right)
                    {
                        // The menu is rebuilt on press, before it opens, so it reflects the row
                        // under the pointer.
                        右クリックメニューの作成();

                    }
                }
                catch
                {

                }
            }
        }
        //--------------------------------------------------------------------------

        //=-=-=-=-=-=-=-=-=-=-=-=-=- 列list_MouseUp -=-=-=-=-=-=-=-=-=-=-=-=-=-=
        private void 列list_MouseUp(object sender, MouseEventArgs e)
        {
            if (sender != null)
            {
                try
                {
                    if (e.Button == System.Windows.Forms.MouseButtons.Left)
                    {
                        ListBox 列 = (ListBox)sender;
                        // Uses the row recorded on press rather than the release point.
                        bool 押された行がある = (0 <= マウスの押された行idx && マウスの押された行idx < 列.Items.Count);
                        選択したアイテム = (押された行がある) ? (アイテム)列.Items[列.IndexFromPoint(マウスの押された位置)] : null;
                        if (押された行がある && 選択したアイテム != null)
                        {
                            if (選択したアイテム.属性 == 0)  //ファイルなら
                            {
                                if (QFクリックで最小化 && 長押し判定ウォッチ.ElapsedMilliseconds < 500)
                                {
                                    this.WindowState = FormWindowState.Minimized;
                                }
                                // Launches files only; folders were handled on press.
                                共通関数.アプリを起動(選択したアイテム.フルパス, "", 2, -1, -1, -1, -1, false, false, false);
                            }
                        }
                    }
                    //============================ ドラッグ情報の初期化 =============================
                    マウスの押された位置 = Point.Empty;
                    // Releasing any button ends the press, so MouseMove can no longer start a drag
                    // from it.
                    選択したアイテム = null;
                    ドラッグ元列idx = -1;
                    ドラッグ元行idx = -1;
                    長押し判定ウォッチ.Stop();
                }
                catch
                {

                }
            }
        }
        //--------------------------------------------------------------------------

        //=-=-=-=-=-=-=-=-=-=-=-=-=- 列list_MouseMove -=-=-=-=-=-=-=-=-=-=-=-=-=-=
        private void 列list_MouseMove(object sender, MouseEventArgs e)
        {
            if (sender != null)
            {
                try
                {
                    ListBox 列 = (ListBox)sender;
                    int listTag = int.Parse(列.Tag.ToString());
                    // Keeps the parent row selected in the column to the left while the pointer
                    // moves in its child column.
                    if (0 <= 親列行idx_list[listTag] && 親列行idx_list[listTag] < 列list[listTag - 1].Items.Count && 0 < listTag)
                    {
                        列list[listTag - 1].SelectedIndex = 親列行idx_list[listTag];
                    }

                    //--------------------------------------- ドラッグ処理 ---------------------------------------
                    if (マウスの押された位置 != Point.Empty && 選択したアイテム != null)
                    {
                        Rectangle ドラッグ判定範囲 = new Rectangle(マウスの押された位置.X - (ドラッグ判定W / 2), マウスの押された位置.Y - (ドラッグ判定H / 2), ドラッグ判定W, ドラッグ判定H);
                        // A drag starts only after the pointer leaves the drag rectangle and when
                        // a source row was recorded on press, which excludes files.
                        if (!ドラッグ判定範囲.Contains(e.X, e.Y) && 0 <= ドラッグ元行idx)
                        {
                            //Monoのドラッグループはこのリストボックスにもマウス移動を送り、DoDragDropの中でここがまた呼ばれる
                            //先に押された位置を消しておかないと、ドラッグの中で二つ目のドラッグが始まり、ドロップが届かない
                            マウスの押された位置 = Point.Empty;
                            // Virtual folders and unknown rows are never dragged; column 0 offers
                            // Move for reordering, other columns offer Link for adding a root.
                            if (0 < 選択したアイテム.属性 && 選択したアイテム.属性 != 4)
                            {
                                ドラッグするアイテム = 選択したアイテム;
                                if (listTag == 0)
                                {
                                    列.DoDragDrop(ドラッグするアイテム, DragDropEffects.Move);
                                }
                                else
                                {
                                    列.DoDragDrop(ドラッグするアイテム, DragDropEffects.Link);
                                }
                            }
                        }
                    }
                    else
                    {
                        マウス下列idx = int.Parse(((ListBox)sender).Tag.ToString());
                        マウス下行idx = 列.IndexFromPoint(e.Location);
                        if (0 <= マウス下行idx)
                        {
                            アイテム マウス下のアイテム = (アイテム)列list[マウス下列idx].Items[マウス下行idx];
                            //--------- ツールチップ ---------
                            if (QFツールチップ表示 && マウス下行idx != 直前のマウス下行idx_list[マウス下列idx])
                            {
                                // A tooltip shows the full text only when it is wider than the
                                // column or has been shortened; otherwise any tooltip is cleared.
                                if (列.ClientSize.Width < マウス下のアイテム.描画幅 || (QF文字数制限 && 最大文字数 < マウス下のアイテム.描画パス.Length))
                                {
                                    ツールチップ.SetToolTip(列, マウス下のアイテム.描画パス);
                                }
                                else
                                {
                                    ツールチップ.SetToolTip(列, string.Empty);
                                }
                            }

                            //記録していた値と現在の行が異なっている。
                            if (マウス下行idx != 直前のマウス下行idx_list[マウス下列idx])
                            {                            
                                // Hovering selects and focuses the row, which is how the parent
                                // highlight and keyboard focus follow the pointer.
                                base.ActiveControl = 列list[マウス下列idx];
                                列list[マウス下列idx].SelectedIndex = マウス下行idx;

                                //一番右の列以外でフォルダを自動で展開する
                                if (QFフォルダ自動選択 && listTag < 列list.Count - 1)
                                {
                                    // Hover expansion happens in every column except the
                                    // rightmost, immediately or after the configured delay.
                                    if (QF選択判定idx == 0)
                                    {
                                        サブフォルダとファイルを表示(マウス下のアイテム, マウス下列idx, マウス下行idx);
                                    }
                                    else
                                    {
                                        //-----選択判定タイマーを開始する-----
                                        選択判定タイマーTick数 = 0;
                                        選択判定タイマー.Start();
                                    }
                                }
                            }
                            直前のマウス下行idx_list[マウス下列idx] = マウス下行idx;
                        }
                    }
                }
                catch
                {

                }
            }
        }
        //-------------------------------------------------------------------------

        //=-=-=-=-=-=-=-=-=-=-=-=-=- 列list_QueryContinueDrag -=-=-=-=-=-=-=-=-=-=-=-=-=-=
        private void 列list_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            if (sender != null)
            {
                try
                {
                    // KeyState bit 2 is the right mouse button, so pressing it during a drag
                    // cancels the drag.
                    ListBox 列 = (ListBox)sender;
                    //右ボタンが押されたらドラッグをキャンセルする
                    if ((e.KeyState & 2) == 2)
                    {
                        e.Action = DragAction.Cancel;
                    }

                    //ドラッグ中の自動スクロール
                    System.Drawing.Point カーソル位置 = 列.PointToClient(Cursor.Position);

                    // The column scrolls one row per drag query while the cursor is above its top
                    // or below its bottom.
                    if (カーソル位置.Y <= 0 && 0 < 列.TopIndex)
                    {
                        //上方
                        列.TopIndex--;
                    }
                    else if (列.Height <= カーソル位置.Y)
                    {
                        //下方
                        列.TopIndex++;
                    }
                }
                catch
                {

                }
            }
        }
        //--------------------------------------------------------------------------------

        //=-=-=-=-=-=-=-=-=-=-=-=-=- 列list_DragEnter -=-=-=-=-=-=-=-=-=-=-=-=-=-=
        private void 列list_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (sender != null)
            {
                try
                {
                    //列の取得
                    ListBox 列 = (ListBox)sender;
                    int 列idx = int.Parse(列.Tag.ToString());

                    //マウス座標の取得
                    System.Drawing.Point マウス位置 = 列.PointToClient(Cursor.Position);

                    //行の取得
                    列.IndexFromPoint(マウス位置);

                    if (e.Data != null)
                    {
                        // Only file drops onto column 0 are accepted.
                        if (e.Data.GetDataPresent(DataFormats.FileDrop) && 列idx == 0)
                        {
                            //ドラッグ中のアイテムのファイルパスの取得
                            string[] フルパスlist = (string[])e.Data.GetData(DataFormats.FileDrop);
                            if (フルパスlist != null)
                            {
                                //パスの属性のチェック
                                bool 全て通常属性 = true;
                                foreach (string フルパス in フルパスlist)
                                {
                                    try
                                    {
                                        // All paths with only the Normal attribute, or paths of
                                        // three characters or fewer such as drive roots, show
                                        // Link; anything else, including folders with their
                                        // Directory attribute, shows Copy. The drop itself adds
                                        // the paths either way.
                                        if (File.GetAttributes(フルパス) != FileAttributes.Normal && 3 < フルパス.Length)
                                        {
                                            全て通常属性 = false; break;
                                        }
                                    }
                                    catch
                                    {

                                    }
                                }
                                if (全て通常属性)
                                {
                                    e.Effect = DragDropEffects.Link;
                                }
                                else
                                {
                                    e.Effect = DragDropEffects.Copy;
                                }
                            }
                            else
                            {
                                e.Effect = DragDropEffects.None;
                            }
                        }
                        else
                        {
                            e.Effect = DragDropEffects.None;
                        }
                    }
                }
                catch
                {

                }
            }
        }
        //-----------------------------------------------------------------------

        //=-=-=-=-=-=-=-=-=-=-=-=-=- 列list_DragOver -=-=-=-=-=-=-=-=-=-=-=-=-=-=
        private void 列list_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (sender != null && e.Data != null)
            {
                try
                {
                    // Internal row drags: no drop on columns other than 0, Link when the drag came
                    // from another column, and Move within column 0.
                    if (e.Data.GetDataPresent(typeof(アイテム)))
                    {
                        if (0 < int.Parse(((ListBox)sender).Tag.ToString()))
                        {
                            e.Effect = DragDropEffects.None;
                        }
                        else if (0 < ドラッグ元列idx)
                        {
                            e.Effect = DragDropEffects.Link;
                        }
                        else
                        {
                            e.Effect = DragDropEffects.Move;
                        }
                    }
                    else if (!(e.Data.GetDataPresent(DataFormats.FileDrop)))
                    {
                        // Anything that is neither a row nor a file list is refused.
                        e.Effect = DragDropEffects.None;
                    }
                }
                catch
                {

                }
            }
        }
        //------------------------------------------------------------------

        //=-=-=-=-=-=-=-=-=-=-=-=-=- 列list_DragDrop -=-=-=-=-=-=-=-=-=-=-=-=-=-=
        private void 列list_DragDrop(object sender, DragEventArgs e)
        {
            if (sender != null)
            {
                try
                {
                    ListBox 列 = (ListBox)sender;
                    int listTag = int.Parse(列.Tag.ToString());
                    System.Drawing.Point マウス位置 = 列.PointToClient(Cursor.Position);
                    int 行idx = 列.IndexFromPoint(マウス位置);
                    if (行idx == -1)
                    {
                        行idx = 行idxの補正(列, マウス位置);
                    }
                    // Only drops onto a valid row of column 0 are handled.
                    if (e.Data != null && listTag == 0 && 0 <= 行idx)
                    {
                        if (e.Data.GetDataPresent(DataFormats.FileDrop))
                        {
                            string[] フルパスlist = (string[])e.Data.GetData(DataFormats.FileDrop);
                            if (フルパスlist != null)
                            {
                                // External file drops are added as new roots at the drop row.
                                ルートフォルダを追加(フルパスlist, 行idx);
                            }
                        }
                        else if (e.Data.GetDataPresent(typeof(アイテム)))
                        {
                            string[] フルパスlist = new string[] { ((アイテム)e.Data.GetData(typeof(アイテム))).フルパス };
                            if (フルパスlist != null)
                            {
                                //右の列からのドラッグは追加、ルートフォルダの列の中でのドラッグは移動
                                if (0 < ドラッグ元列idx)
                                {
                                    // A row dragged from another column is added as a new root, so
                                    // the source row marker is cleared first.
                                    ドラッグ元行idx = -1;
                                    ルートフォルダを追加(フルパスlist, 行idx);
                                }
                                else
                                {
                                    if (ドラッグ元行idx < 行idx)
                                    {
                                        // Dropping one row lower swaps the two rows.
                                        if (行idx - ドラッグ元行idx == 1)
                                        {
                                            ルートフォルダを一つ下へ移動(ドラッグ元行idx);
                                        }
                                        else
                                        {
                                            // Dropping further down inserts the path at the
                                            // target, then blanks the source row.
                                            ルートフォルダを追加(フルパスlist, 行idx);
                                        }
                                    }
                                    else if (行idx < ドラッグ元行idx)
                                    {
                                        // Dropping higher shifts rows down and fills the vacated
                                        // source; dropping onto the source row does nothing.
                                        ルートフォルダを移動(フルパスlist[0], 行idx);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    エラーメッセージdialogを表示(this, ex, "メ09");
                }
            }
        }
        //-------------------------------------------------------------------------

        //=-=-=-=-=-=-=-=-=-=-=-=-=- 管理者DD -=-=-=-=-=-=-=-=-=-=-=-=-=-=
        private void 管理者DDメソッド()
        {
            if (管理者DDファイルリスト != null)
            {
                try
                {
                    //ドロップ先の行を取得
                    int idx = 列list[0].IndexFromPoint(列list[0].PointToClient(Cursor.Position));
                    if (idx == -1)
                    {
                        idx = 行idxの補正(列list[0], this.PointToClient(Cursor.Position));
                    }
                    ルートフォルダを追加(管理者DDファイルリスト.ToArray(), idx);
                }
                catch (Exception ex)
                {
                    エラーメッセージdialogを表示(this, ex, "メ11");
                }
            }
        }
        //-------------------------

        //====================================== 縦のリストボックスのidxを 複数列リストボックスのidx に補正をする ======================================
        private static int 行idxの補正(ListBox 列, System.Drawing.Point マウス位置)
        {
            int idx = -1;
            try
            {
                // Only multi-column layouts are calculated; otherwise -1 is returned.
                if (QF複数列)
                {
                    //座標がリストボックスの中にある
                    if (列.ClientRectangle.Contains(マウス位置))
                    {
                        if (列.ItemHeight != 0 && 列.ColumnWidth != 0)
                        {
                            // Rows per column times the column index plus the row within it: 400
                            // px height, 20 px rows and 200 px columns give 20 * (450 / 200) + 65
                            // / 20 = 20 * 2 + 3 = 43 for the point (450, 65).
                            idx = (列.ClientRectangle.Height / 列.ItemHeight) * (マウス位置.X / 列.ColumnWidth) + (マウス位置.Y / 列.ItemHeight);
                        }
                    }
                }
            }
            catch
            {

            }
            return idx;
        }
        //==============================================================================================================================================

        //-------------------------   右クリックメニューの作成  -------------------------
        private void 右クリックメニューの作成()
        {
            try
            {
                ListBox マウスの押された列 = 列list[マウスの押された列idx];
                // A pressed row inside the items is selected, except an expandable row in the
                // rightmost column; a press below the items clears the selection and the columns
                // to the right.
                if (マウスの押された行idx < マウスの押された列.Items.Count)
                {
                    if (マウスの押された列idx < 列list.Count - 1 || (選択したアイテム != null && 選択したアイテム.属性 == 0))
                    {
                        マウスの押された列.SelectedIndex = マウスの押された行idx;
                    }
                }
                else
                {
                    マウスの押された列.SelectedItem = null;
                    右の列をクリア(マウスの押された列idx + 1);
                }

                //初期化(列index変更ごとに)
                右クリックメニュー.Items.Clear();

                // Each menu item below gets its own Click handler; the old items were cleared
                // above, so handlers never accumulate.
                ToolStripMenuItem メニュー項目;

                //左端
                if (マウスの押された列idx == 0)
                {
                    // On a blank row of column 0 the menu offers adding a root there; on a filled
                    // row it offers moving and deleting it.
                    if (選択したアイテム == null || 選択したアイテム.フルパス.Length == 0)
                    {
                        右クリックメニュー.Items.Add(メニュー項目 = new ToolStripMenuItem("ここにルートフォルダを追加"));
                        メニュー項目.Click += new EventHandler(ここにルートフォルダを追加_Click);
                    }
                    else
                    {
                        右クリックメニュー.Items.Add(メニュー項目 = new ToolStripMenuItem("このルートフォルダを一つ上へ"));
                        // Move up needs a row above it among the roots; move down is off only on
                        // the last ListBox row, and always on in multi-column mode.
                        メニュー項目.Enabled = (0 < マウスの押された行idx && マウスの押された行idx < QFルートフォルダlist.Count);
                        メニュー項目.Click += new EventHandler(このルートフォルダを一つ上へ移動_Click);

                        右クリックメニュー.Items.Add(メニュー項目 = new ToolStripMenuItem("このルートフォルダを一つ下へ"));
                        メニュー項目.Enabled = (0 <= マウスの押された行idx && マウスの押された行idx < マウスの押された列.Items.Count - 1) || マウスの押された列.MultiColumn;
                        メニュー項目.Click += new EventHandler(このルートフォルダを一つ下へ移動_Click);

                        右クリックメニュー.Items.Add(メニュー項目 = new ToolStripMenuItem("このルートフォルダを削除"));
                        メニュー項目.Click += new EventHandler(このルートフォルダを削除_Click);
                    }
                    右クリックメニュー.Items.Add(メニュー項目 = new ToolStripMenuItem("すべてのルートフォルダを削除"));
                    // Counts real roots, ignoring the PC marker and blank rows.
                    int 項目数 = 0;
                    for (int i = 0; i < QFルートフォルダlist.Count; i++)
                    {
                        if (QFルートフォルダlist[i] != ("Quick?File:Access*PC") && 0 < QFルートフォルダlist[i].Length)
                        {
                            項目数++;
                        }
                    }
                    メニュー項目.Enabled = (0 < 項目数);
                    メニュー項目.Click += new EventHandler(すべてのルートフォルダを削除_Click);
                    右クリックメニュー.Items.Add(メニュー項目 = new ToolStripMenuItem("ここに空欄を挿入"));
                    // Inserting a blank is offered only within the root rows.
                    メニュー項目.Visible = (マウスの押された行idx < QFルートフォルダlist.Count);
                    メニュー項目.Click += new EventHandler(ここに空欄を挿入_Click);
                }
                //それ以外の列
                else
                {
                    if (選択したアイテム != null)
                    {
                        if (選択したアイテム.属性 == 0)
                        {
                            // Files get run, run elevated and open-location entries, all acting on
                            // the path captured here.
                            実行フルパス = 選択したアイテム.フルパス;
                            右クリックメニュー.Items.Add(メニュー項目 = new ToolStripMenuItem("このファイルを実行"));
                            メニュー項目.Click += new EventHandler(このファイルを実行_Click);
                            右クリックメニュー.Items.Add(メニュー項目 = new ToolStripMenuItem("このファイルを管理者として実行"));
                            メニュー項目.Click += new EventHandler(このファイルを管理者として実行_Click);
                            右クリックメニュー.Items.Add(メニュー項目 = new ToolStripMenuItem("ファイルの場所を開く"));
                            メニュー項目.Click += new EventHandler(ファイルの場所を開く_Click);
                        }
                        else if (選択したアイテム.属性 <= 3)
                        {
                            // Other rows with 属性 3 or less, including unknown ones, can be added
                            // as roots below the selected root or at the end.
                            右クリックフルパスlist = new string[] { 選択したアイテム.フルパス };
                            右クリックメニュー.Items.Add(メニュー項目 = new ToolStripMenuItem("現在のルートフォルダの下に挿入"));
                            メニュー項目.Click += new EventHandler(現在のルートフォルダの下に挿入_Click);
                            右クリックメニュー.Items.Add(メニュー項目 = new ToolStripMenuItem("ルートフォルダの一番下に追加"));
                            メニュー項目.Click += new EventHandler(ルートフォルダの一番下に追加_Click);
                        }
                    }
                    if (マウスの押された列idx == 列list.Count - 1)
                    {
                        // The rightmost column offers going back, enabled only when its history is
                        // not empty.
                        右クリックメニュー.Items.Add(メニュー項目 = new ToolStripMenuItem("一つ上の階層へ  (" + QF一つ上選択肢[QF一つ上idx] + ")"));
                        メニュー項目.Enabled = (0 < 右端列アイテム履歴list.Count);
                        メニュー項目.Click += new EventHandler(一つ上の階層へ_Click);
                    }
                }
                // A separator is added only when there are entries above it.
                if (0 < 右クリックメニュー.Items.Count)
                {
                    右クリックメニュー.Items.Add(new ToolStripSeparator());
                }
                右クリックメニュー.Items.Add(メニュー項目 = new ToolStripMenuItem("設定画面を表示 (Ctrl + S)"));
                メニュー項目.Click += new EventHandler(設定画面を表示_Click);
            }
            catch
            {

            }
        }
		//-----------------------------------------------------------------------------

		//>>>>>>>>>>>>>>>>>>>>>> 右クリックメニューイベント群 >>>>>>>>>>>>>>>>>>>>>>
		private void ここにルートフォルダを追加_Click(Object sender, EventArgs e)
		{
			try
            {
				using (FolderBrowserDialog folderDialog = new FolderBrowserDialog()
				{
					Description = "ルートフォルダを選択してください。",
					ShowNewFolderButton = false
				})
				{
					if (folderDialog.ShowDialog(this) == DialogResult.OK)
					{
						string フォルダ = folderDialog.SelectedPath;
						if (フォルダ != null)
						{
							// The chosen folder is added at the right-clicked row.
							ルートフォルダを追加(new string[] { フォルダ }, マウスの押された行idx);
						}
					}
				}
			}
			catch
            {

            }
		}
		//-------------------------

		private void このルートフォルダを一つ上へ移動_Click(Object sender, EventArgs e)
		{
            try
            {
				// Marks the clicked row as the source so ルートフォルダを移動 vacates it, then clears the
				// marker.
				ドラッグ元行idx = マウスの押された行idx;
				ルートフォルダを移動(((アイテム)列list[0].Items[マウスの押された行idx]).フルパス, マウスの押された行idx - 1);
				ドラッグ元行idx = -1;
			}
            catch
            {

            }
		}
		//-------------------------

		private void このルートフォルダを一つ下へ移動_Click(Object sender, EventArgs e)
		{
            try
            {
				ルートフォルダを一つ下へ移動(マウスの押された行idx);
			}
            catch
            {

            }
		}
		//-------------------------

		private void このルートフォルダを削除_Click(Object sender, EventArgs e)
		{
            try
            {
				if (メッセージボックスを表示(((アイテム)列list[0].Items[マウスの押された行idx]).描画パス + " を削除しますか？", プログラム.アプリ名,
						MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					// The entry is blanked, not removed, so roots below keep their rows.
					QFルートフォルダlist[マウスの押された行idx] = string.Empty;
					列list[0].Items[マウスの押された行idx] = フルパスよりアイテムを取得(string.Empty, 0, true);
					複数列判定(0);

					//中途半端な位置に収まっている右列問題を解消
					右の列をクリア(1);
				}
			}
            catch
            {

            }
		}
		//-------------------------

		private void すべてのルートフォルダを削除_Click(Object sender, EventArgs e)
		{
            try
            {
				if (メッセージボックスを表示("すべてのルートフォルダを削除しますか？", プログラム.アプリ名,
									MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					// With PC display on, the PC marker survives; every other entry becomes blank.
					if (QFPC表示)
					{
						for (int i = 0; i < QFルートフォルダlist.Count; i++)
						{
							if (QFルートフォルダlist[i] != "Quick?File:Access*PC")
							{
								QFルートフォルダlist[i] = string.Empty;
								列list[0].Items[i] = フルパスよりアイテムを取得(string.Empty, 0, true);
							}
						}
					}
					else
					{
						for (int i = 0; i < QFルートフォルダlist.Count; i++)
						{
							QFルートフォルダlist[i] = string.Empty;
							列list[0].Items[i] = フルパスよりアイテムを取得(string.Empty, 0, true);
						}
					}
					複数列判定(0);
					右の列をクリア(1);
				}
			}
            catch
            {

            }			
		}
		//-------------------------

		private void ここに空欄を挿入_Click(Object sender, EventArgs e)
		{
            try
            {
				// Roots from the clicked row onward move down one row in both the list and the
				// ListBox.
				QFルートフォルダlist.Insert(マウスの押された行idx, string.Empty);
				列list[0].Items.Insert(マウスの押された行idx, フルパスよりアイテムを取得(string.Empty, 0, true));
            }
            catch
            {

            }
		}
		//-------------------------

		private void 設定画面を表示_Click(Object sender, EventArgs e)
		{
			設定dialogを表示();
		}
		//-------------------------

		private void このファイルを実行_Click(Object sender, EventArgs e)
		{
			共通関数.アプリを起動(実行フルパス, "", 2, -1, -1, -1, -1, false, false, false);
		}
		//-------------------------

		private void このファイルを管理者として実行_Click(Object sender, EventArgs e)
		{
			// Same launch as the plain run entry except for the ninth argument, which is true
			// here.
			共通関数.アプリを起動(実行フルパス, "", 2, -1, -1, -1, -1, false, true, false);
		}
		//-------------------------

		private void ファイルの場所を開く_Click(Object sender, EventArgs e)
		{
			// explorer.exe with /select opens the containing folder with the file highlighted.
			Process.Start("explorer.exe", @"/select,""" + 実行フルパス + @"""");
		}
		//-------------------------

		private void 一つ上の階層へ_Click(Object sender, EventArgs e)
		{
			一つ上の階層へ();
		}
		//-------------------------

		private void 現在のルートフォルダの下に挿入_Click(Object sender, EventArgs e)
		{
			// Inserts below the selected root; with nothing selected SelectedIndex is -1, so the
			// insert lands at row 0.
			int 挿入開始行 = 列list[0].SelectedIndex + 1;
			if (挿入開始行 < 列list[0].Items.Count && 右クリックフルパスlist != null)
			{
				ルートフォルダを追加(右クリックフルパスlist, 挿入開始行);
			}
		}
		//-------------------------

		private void ルートフォルダの一番下に追加_Click(Object sender, EventArgs e)
		{
			// Appends after the last root.
			int 挿入開始行 = QFルートフォルダlist.Count;
			if (右クリックフルパスlist != null)
			{
				ルートフォルダを追加(右クリックフルパスlist, 挿入開始行);
			}
		}
		//-------------------------
		#endregion
		//<<<<<<<<<<<<<<<<<<<<<<<<<<<<< 右クリックメニューイベント群 <<<<<<<<<<<<<<<<<<<<<<<<<<<<<

		//********************************* Iniファイルの書き込み *********************************
		private void Iniファイルの書き込み()
		{
            try
            {
				//○もし、ディレクトリがない場合は ディレクトリを作成する
				String directory = Path.GetDirectoryName(Iniファイルのパス);
				if (directory != null)
				{
					if (!Directory.Exists(directory))
					{
						Directory.CreateDirectory(directory);
					}
				}

				// FileMode.Create truncates the old file; the reader expects exactly the same line
				// order, so any new value must be added at the same place in both methods.
				ファイル書込ストリーム = new FileStream(Iniファイルのパス, FileMode.Create, FileAccess.Write);
				ストリームライタ = new StreamWriter(ファイル書込ストリーム, ShiftJISエンコーディング);

				//暗号化キー保存
				QF暗号化キー = System.DateTime.Now.Minute / 3;
				ストリームライタ.WriteLine(QF暗号化キー);

				//保存する値
				ストリームライタ.WriteLine(QFメインformX);
				ストリームライタ.WriteLine(QFメインformY);
				ストリームライタ.WriteLine(QFメインformW);
				ストリームライタ.WriteLine(QFメインformH);
				ストリームライタ.WriteLine(QF最前面表示);
				ストリームライタ.WriteLine(QF最大化);
				ストリームライタ.WriteLine(QFクリックで最小化);
				ストリームライタ.WriteLine(QF列数idx);
				// QF列数idx + 1 splitter distances come from the live containers, which must still
				// exist at this point.
				for (int i = 0; i < (QF列数idx + 2 - 1); i++)
				{
					ストリームライタ.WriteLine(コンテナlist[i].SplitterDistance);
				}
				ストリームライタ.WriteLine(QF行の高さidx);
				ストリームライタ.WriteLine(QF文字サイズidx);
				ストリームライタ.WriteLine(QF並び順idx);
				ストリームライタ.WriteLine(QFフルパス表示);
				ストリームライタ.WriteLine(QFPC表示);
				ストリームライタ.WriteLine(QFアイコン表示);
				ストリームライタ.WriteLine(QFフォルダ色);
				ストリームライタ.WriteLine(QFスクロールバーを常に表示);
				ストリームライタ.WriteLine(QF複数列);
				ストリームライタ.WriteLine(QFツールチップ表示);
				ストリームライタ.WriteLine(QFチップ秒数idx);
				ストリームライタ.WriteLine(QF拡張子非表示);
				ストリームライタ.WriteLine(QF隠ファイル非表示);
				ストリームライタ.WriteLine(QFシステムファイル非表示);
				ストリームライタ.WriteLine(QF文字数制限);
				ストリームライタ.WriteLine(QF最大文字数idx);
				ストリームライタ.WriteLine(QF省略位置idx);
				ストリームライタ.WriteLine(QFフォルダ自動選択);
				ストリームライタ.WriteLine(QF選択判定idx);
				ストリームライタ.WriteLine(QF一つ上idx);
				// Each rule is written as the encrypted phrase and three numbers; 通番 is not stored
				// and is reassigned from the position on load.
				ストリームライタ.WriteLine(QFまとめlist.Count);
				for (int i = 0; i < QFまとめlist.Count; i++)
				{
					ストリームライタ.WriteLine(共通関数.暗号化(QFまとめlist[i].語句));
					ストリームライタ.WriteLine(QFまとめlist[i].位置idx);
					ストリームライタ.WriteLine(QFまとめlist[i].適用idx);
					ストリームライタ.WriteLine(QFまとめlist[i].最低数idx);
				}
				ストリームライタ.WriteLine(QFルートフォルダlist.Count);
				for (int i = 0; i < QFルートフォルダlist.Count; i++)
				{
					ストリームライタ.WriteLine(共通関数.暗号化(QFルートフォルダlist[i]));
				}
				//ドライブのラベルは「(C:)」までを保存する
				ストリームライタ.WriteLine(Ex直前のラベルlist.Count);
				for (int i = 0; i < Ex直前のラベルlist.Count; i++)
				{
					string label = Ex直前のラベルlist[i];
					if (label == null)
					{
						label = "";
                    }
                    else
                    {
						// Labels are cut after the drive letter's closing parenthesis, so a label
						// with text after (D:) is saved ending at (D:).
						int 閉じ位置 = label.IndexOf(":)");
						if(0 <= 閉じ位置)
                        {
							label = label.Substring(0, 閉じ位置+2);
						}
					}
					ストリームライタ.WriteLine(共通関数.暗号化(label));
				}

				// An encrypted end marker closes the file; the reader decodes it without comparing
				// its value.
				ストリームライタ.WriteLine(共通関数.暗号化("読込終了"));
			}
            catch (Exception ex)
            {
				エラーメッセージdialogを表示(this, ex, "メ04");
			}
            finally
            {
				ストリームライタ?.Close();
				ファイル書込ストリーム?.Close();
			}
		}
		//*****************************************************************************************

		//********************************* Iniファイルの読み込み *********************************
		private void Iniファイルの読み込み()
		{
            try
            {
				// Existence is checked before the folder is created, so a first run with no folder
				// starts on defaults silently, and the missing-file message appears only when the
				// folder existed without the file.
				bool iniフォルダが存在しているか = Directory.Exists(Iniフォルダのパス);
				if (!iniフォルダが存在しているか)
				{
					Directory.CreateDirectory(Iniフォルダのパス);
				}
				if (!(File.Exists(Iniファイルのパス)))
				{
					if (iniフォルダが存在しているか)
					{
						共通関数.メッセージボックスを表示("iniファイルが見つかりません。\r\n初期設定で起動します。", プログラム.アプリ名, MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					//初期化
					Iniファイルに書き込む変数の初期化();
					return;
				}

				ファイル読込ストリーム = new FileStream(Iniファイルのパス, FileMode.Open, FileAccess.Read);
				ストリームリーダ = new StreamReader(ファイル読込ストリーム, ShiftJISエンコーディング);

				//暗号化キー
				QF暗号化キー = Int32.Parse(ストリームリーダ.ReadLine());

				QFメインformX = int.Parse(ストリームリーダ.ReadLine());
				QFメインformY = int.Parse(ストリームリーダ.ReadLine());
				QFメインformW = int.Parse(ストリームリーダ.ReadLine());
				QFメインformH = int.Parse(ストリームリーダ.ReadLine());
				QF最前面表示 = bool.Parse(ストリームリーダ.ReadLine());
				QF最大化 = bool.Parse(ストリームリーダ.ReadLine());
				QFクリックで最小化 = bool.Parse(ストリームリーダ.ReadLine());
				QF列数idx = int.Parse(ストリームリーダ.ReadLine());
				// The number of widths depends on the column count read just before.
				QF列幅list = new List<int>();
				for (int i = 0; i < QF列数idx + 2 - 1; i++)
				{
					QF列幅list.Add(int.Parse(ストリームリーダ.ReadLine()));
				}
				QF行の高さidx = int.Parse(ストリームリーダ.ReadLine());
				QF文字サイズidx = int.Parse(ストリームリーダ.ReadLine());
				QF並び順idx = int.Parse(ストリームリーダ.ReadLine());
				QFフルパス表示 = bool.Parse(ストリームリーダ.ReadLine());
				QFPC表示 = bool.Parse(ストリームリーダ.ReadLine());
				QFアイコン表示 = bool.Parse(ストリームリーダ.ReadLine());
				QFフォルダ色 = bool.Parse(ストリームリーダ.ReadLine());
				QFスクロールバーを常に表示 = bool.Parse(ストリームリーダ.ReadLine());
				QF複数列 = bool.Parse(ストリームリーダ.ReadLine());
				QFツールチップ表示 = bool.Parse(ストリームリーダ.ReadLine());
				QFチップ秒数idx = int.Parse(ストリームリーダ.ReadLine());
				QF拡張子非表示 = bool.Parse(ストリームリーダ.ReadLine());
				QF隠ファイル非表示 = bool.Parse(ストリームリーダ.ReadLine());
				QFシステムファイル非表示 = bool.Parse(ストリームリーダ.ReadLine());
				QF文字数制限 = bool.Parse(ストリームリーダ.ReadLine());
				QF最大文字数idx = int.Parse(ストリームリーダ.ReadLine());
				QF省略位置idx = int.Parse(ストリームリーダ.ReadLine());
				QFフォルダ自動選択 = bool.Parse(ストリームリーダ.ReadLine());
				QF選択判定idx = int.Parse(ストリームリーダ.ReadLine());
				QF一つ上idx = int.Parse(ストリームリーダ.ReadLine());
				QFまとめlist = new List<QFまとめ>();
				int まとめの数 = int.Parse(ストリームリーダ.ReadLine());
				for (int i = 0; i < まとめの数; i++)
				{
					// 通番 is the rule's position in the file.
					QFまとめlist.Add(new QFまとめ { 語句 = 共通関数.復号(ストリームリーダ.ReadLine()), 位置idx = int.Parse(ストリームリーダ.ReadLine()), 適用idx = int.Parse(ストリームリーダ.ReadLine()), 最低数idx = int.Parse(ストリームリーダ.ReadLine()), 通番 = i });
				}
				int ルートフォルダの数 = int.Parse(ストリームリーダ.ReadLine());
				QFルートフォルダlist.Clear();
				for (int i = 0; i < ルートフォルダの数; i++)
				{
					QFルートフォルダlist.Add(共通関数.復号(ストリームリーダ.ReadLine()));
				}
				// Trailing blank roots are dropped: A, blank, B, blank, blank becomes A, blank, B,
				// while inner blanks keep their rows.
				for (int i = QFルートフォルダlist.Count - 1; 0 <= i; i--)
				{
					if (!(string.IsNullOrEmpty(QFルートフォルダlist[i])))
					{
						break;
					}
					else
					{
						QFルートフォルダlist.RemoveAt(i);
					}
				}
				//ドライブのラベル
				int Exラベルの数 = int.Parse(ストリームリーダ.ReadLine());
				// Labels are appended to whatever the fallback list already holds.
				for (int i = 0; i < Exラベルの数; i++)
				{
					Ex直前のラベルlist.Add(共通関数.復号(ストリームリーダ.ReadLine()));

				}

				//終了行
				共通関数.復号(ストリームリーダ.ReadLine());
			}
            catch (Exception ex)
            {
				// On any read or parse failure the scalar settings go back to defaults; the rule,
				// root and width lists keep what was read before the failure.
				エラーメッセージdialogを表示(this, ex, "メ05");
				Iniファイルに書き込む変数の初期化();
			}
            finally
            {
				ストリームリーダ?.Close();
				ファイル読込ストリーム?.Close();
			}
		}
        //***************************************************************************************

        //********************************* Iniファイルに書き込む変数の初期化 *********************************
        //------------------------ Iniファイルに書き込む変数の初期化 静的メソッド ------------------------
        private static void Iniファイルに書き込む変数の初期化()
        {
            try
            {
				// -1000 for both coordinates makes Load center the window.
				QFメインformX = -1000;
				QFメインformY = -1000;
				QFメインformW = 800;
				QFメインformH = 500;
				QF最前面表示 = false;
				QF最大化 = false;
				QFクリックで最小化 = false;
				// Default of 3 gives five columns; with the row height and font size indices of 10
				// rows are 20 px and text is 9 pt.
				QF列数idx = 3;
				QF行の高さidx = 10;
				QF文字サイズidx = 10;
				QF並び順idx = 0;
				QFフルパス表示 = false;
				QFPC表示 = true;
				QFアイコン表示 = true;
				QFフォルダ色 = false;
				QFスクロールバーを常に表示 = true;
				QF複数列 = true;
				QFツールチップ表示 = true;
				QFチップ秒数idx = 1;
				QF拡張子非表示 = true;
				QF隠ファイル非表示 = true;
				QFシステムファイル非表示 = true;
				QF文字数制限 = false;
				QF最大文字数idx = 10;
				QF省略位置idx = 0;
				QFフォルダ自動選択 = true;
				// Default delay of 3 ticks, about 600 ms of hover before a folder expands.
				QF選択判定idx = 3;
				QF一つ上idx = 0;
			}
			catch
            {

            }
		}
		//------------------------------------------------------------------------------------------------
		//*****************************************************************************************************
		#endregion
	}
}
