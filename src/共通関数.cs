/*
 * Shared static helpers for the application's forms: grid setup and row-number painting, window
 * placement, launching files and URLs, a digit-based text encoding and its inverse, and the
 * message and error dialogs. They share state through static members of クイックファイルアクセスForm, such as
 * the elevation flag, the encoding key, the display size, the main-thread id, and the single
 * message-box flag and error-dialog slot. Most helpers catch their own exceptions and fall back to
 * a default, so callers rarely see a failure. アプリを起動 and Unicode文字列からShift_JIS文字列に変換 send their
 * failures to the error dialog instead. 暗号化 and 復号 only round-trip while both use the same key.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Security.Principal;
using System.Security;
using System.Text.RegularExpressions;
using System.Linq;

namespace QuickFileAccess;

internal static class 共通関数
{
    /// <summary>
    /// Turns off header-click sorting on every column; an exception part-way is swallowed and
    /// leaves the earlier columns already changed.
    /// </summary>
    internal static void DataGridViewのソート不可(DataGridView dgv)
    {
        try
        {
            foreach (DataGridViewColumn カラム in dgv.Columns)
            {
                カラム.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Replaces each null cell value with an empty string, so later reads of Value get a string;
    /// any exception silently stops the walk and leaves the remaining cells as they were.
    /// </summary>
    internal static void DataGridViewのnullを置換(DataGridView dgv)
    {
        try
        {
            foreach (DataGridViewRow 行 in dgv.Rows)
            {
                foreach (DataGridViewCell セル in 行.Cells)
                {
                    if (セル.Value == null)
                    {
                        セル.Value = "";
                    }
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Round-trips the text through the shared Shift_JIS encoding, so characters it cannot
    /// represent come back as that encoding's fallback characters; on failure the error dialog is
    /// shown and the input is returned unchanged.
    /// </summary>
    internal static string Unicode文字列からShift_JIS文字列に変換(string Unicode文字列)
    {
        try
        {
            Encoding UnicodeEnc = Encoding.Unicode;
            byte[] ucsStr = UnicodeEnc.GetBytes(Unicode文字列);
            // Encoding.Convert decodes the UTF-16 bytes and re-encodes them as Shift_JIS in one
            // step.
            byte[] sjisStr = Encoding.Convert(UnicodeEnc, クイックファイルアクセスForm.ShiftJISエンコーディング, ucsStr);
            char[] sjisChar = new char[クイックファイルアクセスForm.ShiftJISエンコーディング.GetCharCount(sjisStr, 0, sjisStr.Length)];
            クイックファイルアクセスForm.ShiftJISエンコーディング.GetChars(sjisStr, 0, sjisStr.Length, sjisChar, 0);
            return new string(sjisChar);
        }
        catch (Exception Ex)
        {
            エラーメッセージdialogを表示(null, Ex, "共01");
        }
        return Unicode文字列;
    }

    /// <summary>
    /// Launches a file or URL without blocking the UI; being async void, nothing can be returned to
    /// the caller, so every failure is handled by the catch at the end.
    /// </summary>
    internal static async void アプリを起動(string パス
        , string オプション
        , int ウィンドウスタイルidx
        , int ウィンドウ幅
        , int ウィンドウ高さ
        , int ウィンドウ位置X
        , int ウィンドウ位置Y
        , bool 最前面に表示
        , bool 管理者として実行
        , bool 多重起動禁止)
    {
        try
        {
            // A value matching the http/https URL pattern, optionally prefixed by s, skips the
            // file check; anything else must exist as a file, so a missing file or a folder path
            // stops here with a message.
            if (!Regex.IsMatch(パス, @"\As?https?://[-_.!~*'()a-zA-Z0-9;/?:@&=+$,%#]+\z")
                    && File.Exists(パス) == false)
            {
                メッセージボックスを表示(パス + " が見つかりません。"
                    , "QuickFileAccess"
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Error);
                return;
            }
            // Looked up before branching; used only when running as administrator and the file
            // type itself offers no runas verb.
            string 実行ファイルのパス = NativeMethods.ファイル名から関連付けられた実行ファイルのパスを取得(パス);
            string 起動するアプリ名 = Path.GetFileName(パス);

            // ウィンドウスタイルidx indexes this array: 0 maximized, 1 minimized, 2 normal; any other value
            // throws and ends in the generic error dialog.
            ProcessWindowStyle[] winStyles = { ProcessWindowStyle.Maximized, ProcessWindowStyle.Minimized, ProcessWindowStyle.Normal };
            IntPtr 起動したアプリのhWnd = IntPtr.Zero;
            Process? プロセス = null;
            // When this app runs elevated and the target should not, the path is handed to
            // explorer.exe rather than started directly; the option and window arguments are not
            // applied on this route.
            if (クイックファイルアクセスForm.管理者として起動 && 管理者として実行 == false)
            {
                プロセス = Process.Start("explorer.exe", "\"" + パス + "\"");
                if (プロセス != null)
                {
                    // Polls at most 100 times with 200 ms waits, about 20 seconds, stopping early
                    // once the process exits or a main window handle appears; Refresh makes
                    // MainWindowHandle be re-read on the next pass.
                    for (int Cnt = 0; Cnt < 100; Cnt++)
                    {
                        if (プロセス.HasExited || 起動したアプリのhWnd != IntPtr.Zero)
                        { break; }
                        try
                        {
                            起動したアプリのhWnd = プロセス.MainWindowHandle;
                            プロセス.Refresh();
                            await Task.Delay(200);
                        }
                        catch { return; }
                    }
                }
            }
            else
            {
                ProcessStartInfo psInfo = new ProcessStartInfo
                {
                    UseShellExecute = true,
                    FileName = パス,
                    Arguments = オプション,
                    WindowStyle = winStyles[ウィンドウスタイルidx]
                };

                // Starting this program itself keeps its current elevation, so a relaunch matches
                // the running instance.
                if (起動するアプリ名 == "QuickFileAccess.exe")
                { 管理者として実行 = クイックファイルアクセスForm.管理者として起動; }
                if (クイックファイルアクセスForm.管理者として起動 && 管理者として実行 == false)
                {
                    using (ユーザー名とパスワード入力Dialog dlg = new ユーザー名とパスワード入力Dialog())
                    {
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            psInfo.UserName = クイックファイルアクセスForm.入力されたユーザー名;
                            string 平文 = クイックファイルアクセスForm.入力されたパスワード;
                            SecureString 安全な文字列 = new SecureString();
                            foreach (char 文字 in 平文) { 安全な文字列.AppendChar(文字); }
                            psInfo.Password = 安全な文字列;
                            psInfo.Domain = null;
                            psInfo.WorkingDirectory = "C:";

                            psInfo.UseShellExecute = false;
                        }
                        else
                        { return; }
                    }
                }
                // Verbs lists the shell verbs registered for the file's type; runas is used
                // directly when the file itself offers it.
                if (管理者として実行)
                {
                    for (int idx = 0; idx < psInfo.Verbs.Length; idx++)
                    {
                        if (psInfo.Verbs[idx].ToLower() == "runas")
                        {
                            psInfo.Verb = "RunAs";
                            break;
                        }
                    }
                    // Otherwise the associated executable is tried: it becomes FileName, with the
                    // quoted document path replacing オプション as its argument, and is started
                    // elevated if it has runas.
                    if (psInfo.Verb != "RunAs" && 0 < 実行ファイルのパス.Length)
                    {
                        psInfo.FileName = 実行ファイルのパス;
                        for (int idx = 0; idx < psInfo.Verbs.Length; idx++)
                        {
                            if (psInfo.Verbs[idx].ToLower() == "runas")
                            {
                                psInfo.Arguments = "\"" + パス + "\"";
                                psInfo.Verb = "RunAs";
                                break;
                            }
                        }
                    }
                    // With no runas found anywhere, the original path is restored and started
                    // without elevation, keeping オプション as its arguments.
                    if (psInfo.Verb != "RunAs")
                    {
                        psInfo.FileName = パス;
                    }
                }
                プロセス = Process.Start(psInfo);
            }
        }
        catch (Exception Ex)
        {
            // Exceptions are sorted by their localized message text: a user cancellation, a
            // modified collection and an already exited process are dropped silently.
            if (Ex.ToString().Contains("この操作はユーザーによって") == false
                   && Ex.ToString().Contains("Collection was modified") == false
                   && Ex.ToString().Contains("プロセスは終了している") == false)
            {
                // Bad credentials and a missing file association get their own messages;
                // everything else goes to the error dialog with location code P023.
                if (Ex.ToString().Contains("ユーザー名またはパスワード"))
                {
                    メッセージボックスを表示("ユーザー名またはパスワードが正しくありません。"
                        , "ACツールズ"
                        , MessageBoxButtons.OK
                        , MessageBoxIcon.Error);
                    return;
                }
                if (Ex.ToString().Contains("関連付けられていません"))
                {
                    メッセージボックスを表示("このファイルには アプリケーションが関連付けられていません。"
                        , "ACツールズ"
                        , MessageBoxButtons.OK
                        , MessageBoxIcon.Information);
                    return;
                }
                エラーメッセージdialogを表示(null, Ex, "P023");
            }
        }
    }

    /// <summary>
    /// Writes the UTF-16LE bytes of the text as hex digits, then each hex character's code plus
    /// QF暗号化キー. Example: "A" gives bytes 41 00, hex "4100", and the codes 52, 49, 48, 48, each
    /// shifted by the key. Failure returns "9999".
    /// </summary>
    internal static string 暗号化(string 文字列)
    {
        try
        {
            string 文字列uni = BitConverter.ToString(Encoding.Unicode.GetBytes(文字列)).Replace("-", "");
            StringBuilder sb = new StringBuilder();
            for (int idx = 0; idx < 文字列uni.Length; idx++)
            {
                // char plus int is an int, so Append writes the sum as decimal digits, not a
                // character; 復号 reads these back two digits at a time, which only works while
                // every sum has exactly two digits.
                sb.Append(文字列uni[idx] + クイックファイルアクセスForm.QF暗号化キー);
            }
            return sb.ToString();
        }
        catch { return "9999"; }
    }

    /// <summary>
    /// CellPainting handler that writes 1-based row numbers into the row header cells, so RowIndex
    /// 0 shows "1".
    /// </summary>
    internal static void 行番号を描写_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
    {
        try
        {
            if (e.ColumnIndex < 0 && 0 <= e.RowIndex && e.Graphics != null && e.CellStyle != null)
            {
                // Default painting runs first so the background and borders remain, then the
                // number is drawn over it, inset by 2 pixels; Handled stops the grid from painting
                // the cell again.
                e.Paint(e.ClipBounds, DataGridViewPaintParts.All);
                Rectangle indexRect = e.CellBounds;
                indexRect.Inflate(-2, -2);
                TextRenderer.DrawText(e.Graphics, (e.RowIndex + 1).ToString(), e.CellStyle.Font, indexRect, e.CellStyle.ForeColor, TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
                e.Handled = true;
            }
        }
        catch { }
    }

    /// <summary>
    /// Checks whether the current process's Windows identity is in the built-in Administrators
    /// role.
    /// </summary>
    internal static bool 自分自身が管理者権限で起動()
    {
        WindowsIdentity identity = WindowsIdentity.GetCurrent();
        WindowsPrincipal principal = new WindowsPrincipal(identity);
        return principal.IsInRole(WindowsBuiltInRole.Administrator);
    }

    /// <summary>
    /// Reverses 暗号化 in two passes: pairs of decimal digits minus the key give hex characters, then
    /// each group of four hex characters gives two bytes, one UTF-16 code unit. Null gives "", and
    /// odd-length or malformed input throws and returns "9999".
    /// </summary>
    internal static string 復号(string 暗号)
    {
        try
        {
            if (暗号 == null) return "";
            StringBuilder sbDecode = new StringBuilder();
            for (int idx = 0; idx < 暗号.Length; idx += 2)
            {
                // Each two-digit pair is parsed as one decimal number, and subtracting the key
                // recovers one hex character.
                int 整数値 = Int32.Parse(暗号[idx] + 暗号[idx + 1].ToString()) - クイックファイルアクセスForm.QF暗号化キー;
                sbDecode.Append((char)整数値);
            }
            string 文字列uni = sbDecode.ToString();
            int エラー置換文字の個数 = 0;
            var buff = new byte[2];
            var buff4 = new byte[4];
            sbDecode = new StringBuilder();
            // Integer division drops trailing hex characters that do not fill a group of four.
            for (int idx = 0; idx < 文字列uni.Length / 4; idx++)
            {
                buff[0] = Convert.ToByte(文字列uni[idx * 4] + 文字列uni[idx * 4 + 1].ToString(), 16);
                buff[1] = Convert.ToByte(文字列uni[idx * 4 + 2] + 文字列uni[idx * 4 + 3].ToString(), 16);
                string sTmp = Encoding.Unicode.GetString(buff);
                // A lone surrogate half decodes to the replacement character, so the first such
                // unit is held in buff4 and joined with the next to decode the pair together.
                // Example: a character outside the BMP arrives as two units and is appended once,
                // as a pair.
                if (sTmp == "�")
                {
                    if (エラー置換文字の個数 == 0)
                    {
                        エラー置換文字の個数 = 1;
                        buff4[0] = buff[0];
                        buff4[1] = buff[1];
                    }
                    else
                    {
                        エラー置換文字の個数 = 0;
                        buff4[2] = buff[0];
                        buff4[3] = buff[1];
                        sbDecode.Append(Encoding.Unicode.GetString(buff4));
                    }
                }
                else
                {
                    sbDecode.Append(sTmp);
                }
            }
            return sbDecode.ToString();
        }
        catch { return "9999"; }
    }


    /// <summary>
    /// Shown handler: only a form whose TopMost is set is activated and raised through
    /// NativeMethods; a sender that is not a Form throws and the exception is swallowed.
    /// </summary>
    internal static void 表示時にアクティブ化と最前面化(object sender, EventArgs e)
    {
        if (sender != null)
        {
            try
            {
                Form 表示したフォーム = (Form)sender;
                if (表示したフォーム.TopMost)
                {
                    NativeMethods.ウィンドウのアクティブ化(表示したフォーム.Handle, false, 1);
                    NativeMethods.ウィンドウの最前面化(表示したフォーム.Handle);
                }
            }
            catch
            { }
        }
    }

    /// <summary>
    /// Clamps a requested position into the working area of the display containing (X, Y); if
    /// anything fails, a point 200 pixels up and left of the starting display's centre is returned.
    /// </summary>
    internal static Point フォームの調整位置を取得(int X, int Y, Form フォーム)
    {
        Point 調整位置 = new Point(クイックファイルアクセスForm.起動したディスプレイのサイズ.Width / 2 - 200, クイックファイルアクセスForm.起動したディスプレイのサイズ.Height / 2 - 200);
        try
        {
            // The working area is that of the display holding (X, Y), with its own origin, so a
            // position on a display to the right of the primary one stays there.
            Rectangle 作業領域;
            try
            {
                作業領域 = Screen.GetWorkingArea(new Point(X, Y));
            }
            catch { 作業領域 = new Rectangle(Point.Empty, クイックファイルアクセスForm.起動したディスプレイのサイズ); }

            int フォームの幅 = フォーム.Width;
            int フォームの高さ = フォーム.Height;
            // A maximized or minimized form is measured by its restore size, the size it has when
            // shown normally.
            if (フォーム.WindowState != FormWindowState.Normal)
            {
                フォームの幅 = フォーム.RestoreBounds.Width;
                フォームの高さ = フォーム.RestoreBounds.Height;
            }
            if (X < 作業領域.Left)
            { X = 作業領域.Left; }
            // A 10-pixel overhang is tolerated. Example: with Right 1920 and width 400, X 1530
            // ends at 1930 and stays; X 1540 ends at 1940 and becomes 1520.
            if (作業領域.Right + 10 < X + フォームの幅)
            {
                X = 作業領域.Right - フォームの幅;
                // A form wider than the area is pinned to the left edge instead of going past it.
                if (X < 作業領域.Left) { X = 作業領域.Left; }
            }
            if (Y < 作業領域.Top)
            { Y = 作業領域.Top; }
            if (作業領域.Bottom + 10 < Y + フォームの高さ)
            {
                Y = 作業領域.Bottom - フォームの高さ;
                if (Y < 作業領域.Top) { Y = 作業領域.Top; }
            }
            調整位置 = new Point(X, Y);
        }
        catch { }
        return 調整位置;
    }

    internal static void フォームを画面中央に表示(Form フォーム)
    {
        try
        {
            // The form is centred within the working area, from that area's own origin, so a
            // display to the right of or below the primary one keeps the form.
            Rectangle 作業領域 = Screen.GetWorkingArea(フォーム);
            // Example: an area at X 1920 with width 1920 and a form 800 wide gives X = 1920 + 560
            // = 2480.
            フォーム.Location = new Point(
                作業領域.X + (作業領域.Width - フォーム.Width) / 2

                , 作業領域.Y + (作業領域.Height - フォーム.Height) / 2
                );
        }
        catch { }
    }

    /// <summary>
    /// Compares the current managed thread id with the id saved in クイックファイルアクセスForm.メインスレッドID; if
    /// that throws, it reports true.
    /// </summary>
    internal static bool メインスレッドかどうか判定()
    {
        try
        {
            return Environment.CurrentManagedThreadId == クイックファイルアクセスForm.メインスレッドID;
        }
        catch { return true; }
    }

    /// <summary>
    /// The shorter overloads pass empty strings for the missing button texts and checkbox title.
    /// </summary>
    internal static DialogResult メッセージボックスを表示(string メッセージ
        , string タイトル
        , MessageBoxButtons ボタン
        , MessageBoxIcon アイコン)
    {
        return メッセージボックスを表示(メッセージ, タイトル, ボタン, アイコン, "", "", "");
    }

    internal static DialogResult メッセージボックスを表示(string メッセージ
        , string タイトル
        , MessageBoxButtons ボタン
        , MessageBoxIcon アイコン
        , string ボタンテキスト1
        , string ボタンテキスト2
        , string ボタンテキスト3)
    {
        return メッセージボックスを表示(メッセージ, タイトル, ボタン, アイコン, ボタンテキスト1, ボタンテキスト2, ボタンテキスト3, "");
    }

    /// <summary>
    /// Shows the custom message dialog only when the shared flag says none is open. A call made
    /// while one is open returns DialogResult.None without showing anything, so callers must treat
    /// None as not answered.
    /// </summary>
    internal static DialogResult メッセージボックスを表示(string メッセージ
        , string タイトル
        , MessageBoxButtons ボタン
        , MessageBoxIcon アイコン
        , string ボタンテキスト1
        , string ボタンテキスト2
        , string ボタンテキスト3
        , string チェックボックスのタイトル)
    {
        DialogResult 応答 = DialogResult.None;
        bool 表示した = false;
        try
        {
            if (クイックファイルアクセスForm.メッセージボックスを表示中 == false)
            {
                クイックファイルアクセスForm.メッセージボックスを表示中 = true;
                表示した = true;
                メッセージボックスDialog メッセージdialog = new メッセージボックスDialog();
                using (メッセージdialog)
                {
                    メッセージdialog.メッセージ = メッセージ;
                    メッセージdialog.タイトル = タイトル;
                    メッセージdialog.チェックボックスのタイトル = チェックボックスのタイトル;
                    メッセージdialog.ボタン = ボタン;
                    メッセージdialog.アイコン = アイコン;
                    メッセージdialog.ボタンテキスト1 = ボタンテキスト1;
                    メッセージdialog.ボタンテキスト2 = ボタンテキスト2;
                    メッセージdialog.ボタンテキスト3 = ボタンテキスト3;
                    応答 = メッセージdialog.ShowDialog();
                }
            }
        }
        catch (Exception Ex)
        {
            エラーメッセージdialogを表示(null, Ex, "共03");
        }
        finally
        {
            // Only the call that showed the box clears the flag; a call skipped because a box was
            // already open leaves it set.
            if (表示した) { クイックファイルアクセスForm.メッセージボックスを表示中 = false; }
        }
        return 応答;
    }

    /// <summary>
    /// Same as the overload below, with no Japanese lead message.
    /// </summary>
    internal static void エラーメッセージdialogを表示(Form? 親フォーム, Exception? 例外, string 場所)
    {
        エラーメッセージdialogを表示(親フォーム, "", 例外, 場所);
    }

    //アクセス違反対応
    internal static void エラーメッセージdialogを表示(Form? 親フォーム, string 日本語メッセージ, Exception? 例外, string 場所)
    {
        // Builds the shared エラーメッセージ text: a short note for access violations, the denied path for
        // unauthorized access, otherwise the full exception text. The location code and version
        // follow, with an optional Japanese lead line first.
        エラーメッセージ = "";
        if (例外 != null)
        {
            if (例外.ToString().Contains("AccessViolation"))
            {
                エラーメッセージ = "メモリーアクセス違反が起きました。\r\n" + "不調が続くときは、" + プログラム.アプリ名 + @"を再起動してください。" + "\r\n";
            }
            else if (例外.ToString().Contains("UnauthorizedAccessException"))
            {
                // The path is cut from between "Exception: パス" and "へのアクセスが" in the localized
                // exception text; without those markers, the message holds only the location and
                // version.
                string[] separator = new string[] { @"Exception: パス", "へのアクセスが" };
                string[] items = 例外.ToString().Split(separator, StringSplitOptions.None);
                if (1 < items.Length) //ファイルにアクセスできない場合
                {
                    エラーメッセージ = items[1] + "にアクセスできません。\r\n処理を中止します。\r\n";
                }
            }
            else
            {
                エラーメッセージ = 例外.ToString() + "\r\n";
            }
        }
        エラーメッセージ += 場所 + "（" + クイックファイルアクセスForm.バージョン番号.ToString() + "）";
        if (0 < 日本語メッセージ.Length)
        { エラーメッセージ = 日本語メッセージ + "\r\n" + エラーメッセージ; }

        // After the Shift_JIS pass every question mark is removed, including any the encoding's
        // fallback produced.
        エラーメッセージ = Unicode文字列からShift_JIS文字列に変換(エラーメッセージ).Replace("?", "");
        // A dialog is created only when the shared slot is empty. The using block puts the new
        // dialog in that slot and disposes it once it closes. If showing it with an owner throws,
        // it is shown without one.
        if (クイックファイルアクセスForm.エラーメッセージdialog == null)
        {
            using (クイックファイルアクセスForm.エラーメッセージdialog = new エラーメッセージDialog())
            {
                if (親フォーム != null)
                {
                    try
                    {
                        クイックファイルアクセスForm.エラーメッセージdialog.ShowDialog(親フォーム);
                    }
                    catch { クイックファイルアクセスForm.エラーメッセージdialog.ShowDialog(); }
                }
                else
                {
                    クイックファイルアクセスForm.エラーメッセージdialog.ShowDialog();
                }
            }
        }
    }

    /// <summary>
    /// Shared message text for the error dialogs; each overload overwrites it before opening the
    /// dialog.
    /// </summary>
    internal static string エラーメッセージ = "";
    internal static void エラーメッセージdialogを表示(Form? 親フォーム, string メッセージ)
    {
        // For an already written message: the version follows a full-width space, with no
        // Shift_JIS pass.
        エラーメッセージ = メッセージ + "　（" + クイックファイルアクセスForm.バージョン番号.ToString() + "）";
        if (クイックファイルアクセスForm.エラーメッセージdialog == null)
        {
            using (クイックファイルアクセスForm.エラーメッセージdialog = new エラーメッセージDialog())
            {
                if (親フォーム != null)
                {
                    try
                    {
                        クイックファイルアクセスForm.エラーメッセージdialog.ShowDialog(親フォーム);
                    }
                    catch { クイックファイルアクセスForm.エラーメッセージdialog.ShowDialog(); }
                }
                else
                {
                    クイックファイルアクセスForm.エラーメッセージdialog.ShowDialog();
                }
            }
        }
    }

    internal static void クリップボードアクセス違反メッセージdialogを表示(Form? 親フォーム, string 場所)
    {
        // Fixed text for clipboard errors, followed by the location and version; the dialog opens
        // the same way as in the other overloads.
        エラーメッセージ = "クリップボード関連のエラーが起きました。\r\n不調が続くときは、" + プログラム.アプリ名 + " を再起動してください。\r\n";
        エラーメッセージ += 場所 + "（" + クイックファイルアクセスForm.バージョン番号.ToString() + "）";
        if (クイックファイルアクセスForm.エラーメッセージdialog == null)
        {
            using (クイックファイルアクセスForm.エラーメッセージdialog = new エラーメッセージDialog())
            {
                if (親フォーム != null)
                {
                    try
                    {
                        クイックファイルアクセスForm.エラーメッセージdialog.ShowDialog(親フォーム);
                    }
                    catch { クイックファイルアクセスForm.エラーメッセージdialog.ShowDialog(); }
                }
                else
                {
                    クイックファイルアクセスForm.エラーメッセージdialog.ShowDialog();
                }
            }
        }
    }


}
