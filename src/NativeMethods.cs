/*
 * Gathers the Windows services the main form uses: window activation and topmost state, clipboard
 * text, Explorer-style name sorting, reading .lnk targets, the program associated with a file,
 * icons as bitmaps, and file drops on an elevated window. Every icon getter ends in
 * アイコンをビットマップに変換, which copies an icon handle into a Bitmap and then destroys the handle. The drop
 * path needs two steps in order: a 管理者DDメッセージフィルタクラス must exist so its filter is installed, and
 * each window must go through 管理者DDを登録. The filter then fills the form's static drop list and drop
 * point before it calls that window's registered method.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace QuickFileAccess;

/// <summary>
/// What the program takes from Windows. Each Win32 call is caught inside its member, which then
/// gives its empty result (null, "", false), so the program goes on where user32 and shell32 are
/// not there. Where .NET itself does the same thing, .NET is used.
/// </summary>
internal static class NativeMethods
{
    #region Win32
    /// <summary>
    /// Laid out as the Win32 SHFILEINFO with its Unicode strings inline (260 and 80 characters), so
    /// Marshal.SizeOf gives the size SHGetFileInfo expects in cbFileInfo.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct SHFILEINFO
    {
        public IntPtr hIcon;
        public int iIcon;
        public uint dwAttributes;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szDisplayName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string szTypeName;
    }

    private const uint SHGFI_ICON = 0x100;
    /// <summary>
    /// SHGFI_LARGEICON is zero, so asking for a large icon just means leaving out SHGFI_SMALLICON.
    /// </summary>
    private const uint SHGFI_LARGEICON = 0x0;
    private const uint SHGFI_SMALLICON = 0x1;
    private const uint SHGFI_PIDL = 0x8;
    private const uint SHGFI_ADDOVERLAYS = 0x20;
    private const int CSIDL_DRIVES = 0x11;
    private const int WM_DROPFILES = 0x233;
    private const int WM_COPYDATA = 0x4A;
    private const int WM_COPYGLOBALDATA = 0x49;
    private const uint MSGFLT_ALLOW = 1;

    [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
    private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

    [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
    private static extern IntPtr SHGetFileInfo(IntPtr pidl, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

    [DllImport("shell32.dll")]
    private static extern int SHGetSpecialFolderLocation(IntPtr hwndOwner, int nFolder, out IntPtr ppidl);

    [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
    private static extern uint ExtractIconEx(string lpszFile, int nIconIndex, IntPtr[] phiconLarge, IntPtr[] phiconSmall, uint nIcons);

    [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
    private static extern IntPtr FindExecutable(string lpFile, string lpDirectory, StringBuilder lpResult);

    [DllImport("shell32.dll")]
    private static extern void DragAcceptFiles(IntPtr hWnd, bool fAccept);

    [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
    private static extern uint DragQueryFile(IntPtr hDrop, uint iFile, StringBuilder lpszFile, int cch);

    [DllImport("shell32.dll")]
    private static extern bool DragQueryPoint(IntPtr hDrop, out 管理者DDメッセージフィルタクラス.管理者DD_POINT lppt);

    [DllImport("shell32.dll")]
    private static extern void DragFinish(IntPtr hDrop);

    [DllImport("user32.dll")]
    private static extern bool ChangeWindowMessageFilterEx(IntPtr hWnd, int message, uint action, IntPtr pChangeFilterStruct);

    [DllImport("user32.dll")]
    private static extern bool DestroyIcon(IntPtr hIcon);
    #endregion

    /// <summary>
    /// Acts only on a Form of this process, since Control.FromHandle gives null for other windows.
    /// A minimized form is set back to Normal first only when 最小化なら元に戻す is true, and Activate runs
    /// 試行回数 times, so 0 or less activates nothing.
    /// </summary>
    internal static void ウィンドウのアクティブ化(IntPtr ハンドル, bool 最小化なら元に戻す, int 試行回数)
    {
        try
        {
            if (Control.FromHandle(ハンドル) is Form フォーム)
            {
                if (最小化なら元に戻す && フォーム.WindowState == FormWindowState.Minimized)
                {
                    フォーム.WindowState = FormWindowState.Normal;
                }
                for (int i = 0; i < 試行回数; i++)
                {
                    フォーム.Activate();
                }
            }
        }
        catch { }
    }

    internal static void ウィンドウの最前面化(IntPtr ハンドル)
    {
        try
        {
            if (Control.FromHandle(ハンドル) is Form フォーム)
            {
                フォーム.TopMost = true;
                フォーム.BringToFront();
            }
        }
        catch { }
    }

    internal static bool ウィンドウが最前面化されているかを取得(IntPtr ハンドル)
    {
        try
        {
            // False for any handle that is not a Form of this process, as well as for a form that
            // is not TopMost.
            return Control.FromHandle(ハンドル) is Form フォーム && フォーム.TopMost;
        }
        catch { return false; }
    }

    internal static void クリップボードにテキストをセット(string テキスト)
    {
        try
        {
            Clipboard.SetText(テキスト);
        }
        catch (ExternalException)
        {
            // Only ExternalException, which Clipboard.SetText raises when it cannot open the
            // clipboard, becomes this message; other exceptions reach the caller.
            共通関数.クリップボードアクセス違反メッセージdialogを表示(null, "ネ01");
        }
    }

    /// <summary>
    /// Explorer's name order: a run of digits compares by its number ("file2" before "file10"),
    /// the text between the runs without case.
    /// </summary>
    internal class LogicalStringComparer : IComparer<string>
    {
        /// <summary>
        /// Walks both strings one run at a time, a run being a maximal stretch of digits or of
        /// non-digits, and returns at the first pair of runs that differs. Example: "File2.txt"
        /// against "file10.txt" gives "File" equal to "file" without case, then "2" against "10"
        /// compares lengths 1 and 2, so the result is negative.
        /// </summary>
        public int Compare(string x, string y)
        {
            if (x == null || y == null) return string.Compare(x, y, StringComparison.Ordinal);
            int ix = 0, iy = 0;
            while (ix < x.Length && iy < y.Length)
            {
                bool 数字x = char.IsDigit(x[ix]), 数字y = char.IsDigit(y[iy]);
                int 終端x = 区切りまで(x, ix, 数字x), 終端y = 区切りまで(y, iy, 数字y);
                string 部分x = x.Substring(ix, 終端x - ix), 部分y = y.Substring(iy, 終端y - iy);
                int 結果;
                if (数字x && 数字y)
                {
                    // Leading zeros are dropped; the longer number is the larger one.
                    string 値x = 部分x.TrimStart('0'), 値y = 部分y.TrimStart('0');
                    // After trimming, "000" becomes "" and equals "0". Numbers of equal length
                    // compare digit by digit, which is numeric order without parsing, so runs of
                    // any length cannot overflow.
                    結果 = 値x.Length != 値y.Length ? 値x.Length.CompareTo(値y.Length) : string.CompareOrdinal(値x, 値y);
                }
                else if (数字x != 数字y)
                {
                    // A number comes before text.
                    結果 = 数字x ? -1 : 1;
                }
                else
                {
                    結果 = string.Compare(部分x, 部分y, StringComparison.CurrentCultureIgnoreCase);
                }
                if (結果 != 0) return 結果;
                ix = 終端x;
                iy = 終端y;
            }
            // All runs so far were equal and at least one string has ended, so the one with
            // characters left is larger: "a" comes before "a1", while "a07" and "a7" give 0.
            return (x.Length - ix).CompareTo(y.Length - iy);
        }

        private static int 区切りまで(string 文字列, int 開始, bool 数字)
        {
            int idx = 開始;
            while (idx < 文字列.Length && char.IsDigit(文字列[idx]) == 数字) idx++;
            return idx;
        }
    }

    /// <summary>
    /// Reads the .lnk file itself by the Shell Link binary format: { target path, arguments }, or
    /// { "", "" } for a file that cannot be read as a link.
    /// </summary>
    internal static string[] ショートカットファイルのリンク先パスとオプションを取得(string ショートカットのパス)
    {
        // Any read past the end of the array throws, and the catch turns it, like a missing file,
        // into the empty pair.
        try
        {
            byte[] b = File.ReadAllBytes(ショートカットのパス);
            if (b.Length < 0x4C || BitConverter.ToInt32(b, 0) != 0x4C) return new string[] { "", "" };
            // LinkFlags at 0x14 say which optional parts follow the header. Bit 0x80 (IsUnicode)
            // makes the StringData parts two bytes per character.
            int フラグ = BitConverter.ToInt32(b, 0x14);
            bool ユニコード = (フラグ & 0x80) != 0;
            int 位置 = 0x4C;
            //LinkTargetIDList
            if ((フラグ & 0x1) != 0)
            {
                // The ID list starts with a two-byte size that does not count itself, hence the
                // extra 2. With a size of 0x14, the position moves from 0x4C to 0x62.
                位置 += 2 + BitConverter.ToUInt16(b, 位置);
            }
            //LinkInfo
            string リンク先 = "";
            if ((フラグ & 0x2) != 0)
            {
                int 情報サイズ = BitConverter.ToInt32(b, 位置);
                int ヘッダサイズ = BitConverter.ToInt32(b, 位置 + 4);
                // Bit 0x1 of LinkInfoFlags means a local base path is present. Without it, リンク先
                // stays empty and the relative path below may supply it.
                if ((BitConverter.ToInt32(b, 位置 + 8) & 0x1) != 0)
                {
                    // A LinkInfo header of 0x24 bytes or more has the offsets of the Unicode base
                    // path and suffix at 0x1C and 0x20. A shorter header has only the ANSI offsets
                    // at 0x10 and 0x18. Offsets count from the start of LinkInfo.
                    if (0x24 <= ヘッダサイズ)
                    {
                        リンク先 = 終端までの文字列(b, 位置 + BitConverter.ToInt32(b, 位置 + 0x1C), true)
                            + 終端までの文字列(b, 位置 + BitConverter.ToInt32(b, 位置 + 0x20), true);
                    }
                    else
                    {
                        リンク先 = 終端までの文字列(b, 位置 + BitConverter.ToInt32(b, 位置 + 0x10), false)
                            + 終端までの文字列(b, 位置 + BitConverter.ToInt32(b, 位置 + 0x18), false);
                    }
                }
                // LinkInfoSize covers the whole block, so this lands on the first StringData part
                // whether or not a path was read.
                位置 += 情報サイズ;
            }
            //StringData: NAME, RELATIVE_PATH, WORKING_DIR, COMMAND_LINE_ARGUMENTS
            string[] 文字列データ = new string[4];
            // The flags are checked in the order the parts appear, so a missing part leaves its
            // slot "" without moving 位置. Each part is a two-byte character count with no
            // terminator.
            int[] 有無 = { 0x4, 0x8, 0x10, 0x20 };
            for (int i = 0; i < 有無.Length; i++)
            {
                文字列データ[i] = "";
                if ((フラグ & 有無[i]) != 0)
                {
                    int 文字数 = BitConverter.ToUInt16(b, 位置);
                    int バイト数 = ユニコード ? 文字数 * 2 : 文字数;
                    文字列データ[i] = (ユニコード ? Encoding.Unicode : Encoding.Default).GetString(b, 位置 + 2, バイト数);
                    位置 += 2 + バイト数;
                }
            }
            // When LinkInfo gave no path, the relative path is resolved against the .lnk's folder,
            // with backslashes turned into the platform separator.
            if (リンク先.Length == 0 && 0 < 文字列データ[1].Length)
            {
                string フォルダ = Path.GetDirectoryName(Path.GetFullPath(ショートカットのパス));
                リンク先 = Path.GetFullPath(Path.Combine(フォルダ ?? "", 文字列データ[1].Replace('\\', Path.DirectorySeparatorChar)));
            }
            return new string[] { リンク先, 文字列データ[3] };
        }
        catch { return new string[] { "", "" }; }
    }

    /// <summary>
    /// Reads up to a zero terminator, which for Unicode is a zero byte pair checked every two bytes
    /// from 開始. With no terminator, it reads to the end of the array.
    /// </summary>
    private static string 終端までの文字列(byte[] b, int 開始, bool ユニコード)
    {
        int 終端 = 開始;
        if (ユニコード)
        {
            while (終端 + 1 < b.Length && (b[終端] != 0 || b[終端 + 1] != 0)) 終端 += 2;
            return Encoding.Unicode.GetString(b, 開始, 終端 - 開始);
        }
        while (終端 < b.Length && b[終端] != 0) 終端++;
        return Encoding.Default.GetString(b, 開始, 終端 - 開始);
    }

    internal static string ファイル名から関連付けられた実行ファイルのパスを取得(string パス)
    {
        try
        {
            StringBuilder 実行ファイル = new StringBuilder(260);
            // By the Win32 convention for this call, a return of 32 or less is an error code, so
            // only a larger value means the buffer holds a path.
            if (32 < FindExecutable(パス, null, 実行ファイル).ToInt64())
            {
                return 実行ファイル.ToString();
            }
        }
        catch { }
        return "";
    }

    internal static Bitmap 関連付けられたアイコンイメージを取得(string パス, bool 大きいアイコン, bool オーバーレイ)
    {
        try
        {
            SHFILEINFO 情報 = new SHFILEINFO();
            uint フラグ = SHGFI_ICON | (大きいアイコン ? SHGFI_LARGEICON : SHGFI_SMALLICON) | (オーバーレイ ? SHGFI_ADDOVERLAYS : 0);
            // The return value is not checked: on failure hIcon stays zero and the converter gives
            // null.
            SHGetFileInfo(パス, 0, ref 情報, (uint)Marshal.SizeOf(情報), フラグ);
            return アイコンをビットマップに変換(情報.hIcon);
        }
        catch { return null; }
    }

    internal static Bitmap PCのアイコンを取得()
    {
        IntPtr pidl = IntPtr.Zero;
        try
        {
            // A non-zero HRESULT means no ID list was made, so pidl stays zero and the finally
            // frees nothing.
            if (SHGetSpecialFolderLocation(IntPtr.Zero, CSIDL_DRIVES, out pidl) != 0) return null;
            SHFILEINFO 情報 = new SHFILEINFO();
            SHGetFileInfo(pidl, 0, ref 情報, (uint)Marshal.SizeOf(情報), SHGFI_PIDL | SHGFI_ICON | SHGFI_SMALLICON);
            return アイコンをビットマップに変換(情報.hIcon);
        }
        catch { return null; }
        finally
        {
            // The shell allocates the ID list with the COM task allocator, so it is freed here on
            // every path after SHGetFileInfo has used it.
            if (pidl != IntPtr.Zero) Marshal.FreeCoTaskMem(pidl);
        }
    }

    internal static Bitmap アイコンイメージを取得(クイックファイルアクセスForm.ICON アイコン情報, bool 大きいアイコン)
    {
        try
        {
            IntPtr[] 大 = new IntPtr[1], 小 = new IntPtr[1];
            // ExtractIconEx fills one large and one small handle for index idx. The one not
            // returned is destroyed here, and the other is destroyed by the converter.
            ExtractIconEx(Environment.ExpandEnvironmentVariables(アイコン情報.パス), アイコン情報.idx, 大, 小, 1);
            if (大きいアイコン)
            {
                if (小[0] != IntPtr.Zero) DestroyIcon(小[0]);
                return アイコンをビットマップに変換(大[0]);
            }
            if (大[0] != IntPtr.Zero) DestroyIcon(大[0]);
            return アイコンをビットマップに変換(小[0]);
        }
        catch { return null; }
    }

    private static Bitmap アイコンをビットマップに変換(IntPtr アイコンハンドル)
    {
        if (アイコンハンドル == IntPtr.Zero) return null;
        try
        {
            // An Icon made by FromHandle does not own the handle, so ToBitmap copies the image and
            // the finally destroys the handle even if the copy fails. Callers must not use the
            // handle afterwards.
            using (Icon アイコン = Icon.FromHandle(アイコンハンドル))
            {
                return アイコン.ToBitmap();
            }
        }
        finally { DestroyIcon(アイコンハンドル); }
    }

    /// <summary>
    /// The drop path for an elevated window, which Windows (UIPI) keeps from taking OLE drops from
    /// a normal Explorer: the window takes WM_DROPFILES instead, and this filter hands the files to
    /// the registered method.
    /// </summary>
    internal class 管理者DDメッセージフィルタクラス : IMessageFilter
    {
        [StructLayout(LayoutKind.Sequential)]
        internal struct 管理者DD_POINT
        {
            public int X;
            public int Y;
        }

        internal 管理者DDメッセージフィルタクラス()
        {
            // Installs the filter on the creating thread's message loop, so an instance must exist
            // before any drop can arrive.
            Application.AddMessageFilter(this);
        }

        internal static void 管理者DDを登録(クイックファイルアクセスForm.管理者DD登録情報クラス 登録情報)
        {
            クイックファイルアクセスForm.管理者DD登録情報list.Add(登録情報);
            try
            {
                DragAcceptFiles(登録情報.ハンドル, true);
                // DragAcceptFiles makes the window receive WM_DROPFILES, and the filter changes
                // let these messages in from processes of lower integrity.
                ChangeWindowMessageFilterEx(登録情報.ハンドル, WM_DROPFILES, MSGFLT_ALLOW, IntPtr.Zero);
                ChangeWindowMessageFilterEx(登録情報.ハンドル, WM_COPYDATA, MSGFLT_ALLOW, IntPtr.Zero);
                ChangeWindowMessageFilterEx(登録情報.ハンドル, WM_COPYGLOBALDATA, MSGFLT_ALLOW, IntPtr.Zero);
            }
            catch { }
        }

        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg != WM_DROPFILES) return false;
            IntPtr ハンドル = m.HWnd;
            クイックファイルアクセスForm.管理者DD登録情報クラス 登録情報 = クイックファイルアクセスForm.管理者DD登録情報list.Find(登録 => 登録.ハンドル == ハンドル);
            // Drops on a window that was never registered pass on untouched.
            if (登録情報 == null) return false;
            try
            {
                IntPtr hDrop = m.WParam;
                List<string> ファイルリスト = new List<string>();
                // Index 0xFFFFFFFF asks for the file count. With a null buffer, DragQueryFile
                // returns a path's length without its terminator, hence the +1.
                uint 個数 = DragQueryFile(hDrop, 0xFFFFFFFF, null, 0);
                for (uint i = 0; i < 個数; i++)
                {
                    StringBuilder パス = new StringBuilder((int)DragQueryFile(hDrop, i, null, 0) + 1);
                    DragQueryFile(hDrop, i, パス, パス.Capacity);
                    ファイルリスト.Add(パス.ToString());
                }
                // The point and the list go into the form's static fields before the method runs,
                // because the registered method takes no arguments. DragFinish releases hDrop, so
                // it must come after every query.
                DragQueryPoint(hDrop, out クイックファイルアクセスForm.管理者DDドロップ先位置);
                DragFinish(hDrop);
                クイックファイルアクセスForm.管理者DDファイルリスト = ファイルリスト;
                登録情報.管理者DDメソッド?.Invoke();
            }
            catch { }
            // The message is consumed even when reading the drop failed.
            return true;
        }
    }
}
