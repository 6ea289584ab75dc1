using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using QuickFileAccess;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuickFileAccess.Tests
{
    /// <summary>
    /// Runs every test body on one UI thread, with HOME and XDG_CONFIG_HOME in a temporary folder
    /// (so no INI of the machine is touched), stubs/ on PATH, and an xdg-open that only records its
    /// argument.
    /// </summary>
    internal static class 画面
    {
        internal static readonly string 一時フォルダ = Path.Combine(Path.GetTempPath(), "qfa-tests-" + Guid.NewGuid().ToString("N"));
        internal static readonly string xdg記録 = Path.Combine(一時フォルダ, "xdg-open.log");
        private static readonly BlockingCollection<Action> 仕事 = new BlockingCollection<Action>();
        private const BindingFlags 全部 = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

        static 画面()
        {
            string bin = Path.Combine(一時フォルダ, "bin");
            Directory.CreateDirectory(bin);
            Environment.SetEnvironmentVariable("HOME", 一時フォルダ);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(一時フォルダ, ".config"));
            string 最上位 = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(最上位, "stubs"))) 最上位 = Path.GetDirectoryName(最上位.TrimEnd('/'));
            Environment.SetEnvironmentVariable("PATH", Path.Combine(最上位, "stubs") + ":" + bin + ":" + Environment.GetEnvironmentVariable("PATH"));
            スクリプトを作成(Path.Combine(bin, "xdg-open"), "echo \"$1\" >> '" + xdg記録 + "'");
            // The dialogs' system sounds: without a sound device Mono's player spins on a pool thread, the null ALSA device takes them.
            File.WriteAllText(Path.Combine(一時フォルダ, ".asoundrc"), "pcm.!default { type null }\n");
            Thread スレッド = new Thread(() => { foreach (Action a in 仕事.GetConsumingEnumerable()) a(); }) { IsBackground = true };
            スレッド.SetApartmentState(ApartmentState.STA);
            スレッド.Start();
        }

        internal static void 実行(Action 本体)
        {
            Exception 例外 = null;
            using (ManualResetEventSlim 完了 = new ManualResetEventSlim())
            {
                仕事.Add(() =>
                {
                    // A dialog the test did not answer is closed after a few seconds and fails the test.
                    List<string> 残ったダイアログ = new List<string>();
                    System.Windows.Forms.Timer 見張り = new System.Windows.Forms.Timer { Interval = 5000 };
                    見張り.Tick += (s, e) =>
                    {
                        foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
                        {
                            残ったダイアログ.Add(string.Join(" | ", 全ての文字(f)));
                            f.Close();
                        }
                    };
                    見張り.Start();
                    try
                    {
                        本体();
                        if (0 < 残ったダイアログ.Count) throw new Xunit.Sdk.XunitException("unanswered dialog: " + string.Join("; ", 残ったダイアログ));
                    }
                    catch (Exception e) { 例外 = e; }
                    finally { 見張り.Dispose(); 完了.Set(); }
                });
                if (!完了.Wait(TimeSpan.FromMinutes(1))) throw new TimeoutException("UI thread did not finish");
            }
            if (例外 != null) ExceptionDispatchInfo.Capture(例外).Throw();
        }

        internal static void スクリプトを作成(string パス, string 本文)
        {
            File.WriteAllText(パス, "#!/bin/sh\n" + 本文 + "\n");
            Process.Start("chmod", "+x '" + パス + "'").WaitForExit();
        }

        internal static string 新しいフォルダ(params string[] 中身)
        {
            string フォルダ = Path.Combine(一時フォルダ, Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(フォルダ);
            foreach (string 名前 in 中身)
            {
                string パス = Path.Combine(フォルダ, 名前.TrimEnd('/'));
                if (名前.EndsWith("/")) Directory.CreateDirectory(パス); else File.WriteAllText(パス, 名前);
            }
            return フォルダ;
        }

        //---------------- the form's own fields and methods ----------------
        internal static object 値(string 名前, object 対象 = null)
        {
            return typeof(クイックファイルアクセスForm).GetField(名前, 全部).GetValue(対象);
        }

        internal static void 設定(string 名前, object 値, object 対象 = null)
        {
            typeof(クイックファイルアクセスForm).GetField(名前, 全部).SetValue(対象, 値);
        }

        internal static object 呼ぶ(object 対象, string 名前, params object[] 引数)
        {
            try
            {
                return (対象?.GetType() ?? typeof(クイックファイルアクセスForm)).GetMethod(名前, 全部).Invoke(対象, 引数);
            }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        internal static object 部品(Form フォーム, string 名前)
        {
            return フォーム.GetType().GetField(名前, 全部).GetValue(フォーム);
        }

        internal static string Ini => Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/EvmeLor/QuickFileAccess/QuickFileAccess.ini";

        /// <summary>Opens the main form as the program does, after one start's worth of static state is reset.</summary>
        internal static クイックファイルアクセスForm 開く(bool Iniを消す = true)
        {
            if (Iniを消す && Directory.Exists(Path.GetDirectoryName(Ini))) Directory.Delete(Path.GetDirectoryName(Ini), true);
            設定("設定変更前の列数idx", -1);
            設定("設定変更前の並び順idx", -1);
            設定("Load中", true);
            設定("選択中列idx", 0);
            設定("直前のドライブ情報list", new List<string>());
            設定("Exラベルlist", new List<string>());
            設定("Ex直前のラベルlist", new List<string>());
            クイックファイルアクセスForm.QFルートフォルダlist.Clear();
            クイックファイルアクセスForm.QFまとめlist = new List<クイックファイルアクセスForm.QFまとめ>();
            クイックファイルアクセスForm.エラーメッセージdialog = null;
            Cursor.Position = new Point(0, 0);
            クイックファイルアクセスForm フォーム = new クイックファイルアクセスForm();
            フォーム.Show();
            回す(100);
            return フォーム;
        }

        /// <summary>Opens the main form and drops these folders on its first empty row as root folders.</summary>
        internal static クイックファイルアクセスForm ルートを登録して開く(params string[] フォルダ)
        {
            クイックファイルアクセスForm フォーム = 開く();
            落とす(フォーム, 1, new DataObject(DataFormats.FileDrop, フォルダ));
            return フォーム;
        }

        internal static ListBox 列(int idx) => ((List<ListBox>)値("列list"))[idx];

        internal static List<string> 行(int 列idx) => 列(列idx).Items.Cast<クイックファイルアクセスForm.アイテム>().Where(a => a.フルパス.Length > 0).Select(a => a.描画パス).ToList();

        internal static void 反映(クイックファイルアクセスForm フォーム) => 呼ぶ(フォーム, "設定の反映");

        /// <summary>A press and release of a mouse button on a row, through the column's own handlers.</summary>
        internal static void 押す(クイックファイルアクセスForm フォーム, int 列idx, int 行idx, MouseButtons ボタン = MouseButtons.Left, bool 離す = true)
        {
            ListBox l = 列(列idx);
            Rectangle r = l.GetItemRectangle(行idx);
            MouseEventArgs e = new MouseEventArgs(ボタン, 1, r.X + 5, r.Y + r.Height / 2, 0);
            if (ボタン == MouseButtons.Left) l.SelectedIndex = 行idx;
            呼ぶ(フォーム, "列list_MouseDown", l, e);
            if (離す) 呼ぶ(フォーム, "列list_MouseUp", l, e);
        }

        /// <summary>A drop on a row of the left column, through its own DragDrop handler, with the cursor over that row.</summary>
        internal static void 落とす(クイックファイルアクセスForm フォーム, int 行idx, IDataObject データ)
        {
            ListBox l = 列(0);
            Rectangle r = l.GetItemRectangle(行idx);
            Cursor.Position = l.PointToScreen(new Point(r.X + 5, r.Y + r.Height / 2));
            呼ぶ(フォーム, "列list_DragDrop", l, new DragEventArgs(データ, 0, Cursor.Position.X, Cursor.Position.Y, DragDropEffects.All, DragDropEffects.Link));
            Cursor.Position = new Point(0, 0);
        }

        internal static int 行番号(int 列idx, string 描画パス) => 列(列idx).Items.Cast<クイックファイルアクセスForm.アイテム>().ToList().FindIndex(a => a.描画パス == 描画パス);

        internal static void 開く(クイックファイルアクセスForm フォーム, int 列idx, string 描画パス) => 押す(フォーム, 列idx, 行番号(列idx, 描画パス));

        /// <summary>Right-clicks a row and clicks the item of the menu the form builds.</summary>
        internal static void メニュー(クイックファイルアクセスForm フォーム, int 列idx, int 行idx, string 項目)
        {
            押す(フォーム, 列idx, 行idx, MouseButtons.Right);
            ContextMenuStrip メニュー = (ContextMenuStrip)値("右クリックメニュー", フォーム);
            メニュー.Items.Cast<ToolStripItem>().First(i => i.Text.StartsWith(項目)).PerformClick();
        }

        internal static void 回す(int ミリ秒)
        {
            Stopwatch w = Stopwatch.StartNew();
            do { Application.DoEvents(); Thread.Sleep(10); } while (w.ElapsedMilliseconds < ミリ秒);
        }

        internal static bool 待つ(Func<bool> 条件, int ミリ秒 = 15000)
        {
            Stopwatch w = Stopwatch.StartNew();
            while (!条件() && w.ElapsedMilliseconds < ミリ秒) { Application.DoEvents(); Thread.Sleep(20); }
            return 条件();
        }

        /// <summary>
        /// Arms a timer that, once a modal form of type T is open, hands it to 操作 (which closes it),
        /// so that the test never waits on a dialog. Returns the texts that were shown in it.
        /// </summary>
        internal static List<string> 応答<T>(Action<T> 操作) where T : Form
        {
            List<string> 文面 = new List<string>();
            System.Windows.Forms.Timer タイマー = new System.Windows.Forms.Timer { Interval = 50 };
            タイマー.Tick += (s, e) =>
            {
                T ダイアログ = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && f.Modal);
                if (ダイアログ == null) return;
                タイマー.Stop();
                文面.AddRange(全ての文字(ダイアログ));
                操作(ダイアログ);
                タイマー.Dispose();
            };
            タイマー.Start();
            return 文面;
        }

        /// <summary>Answers the next message box with the button that shows this text.</summary>
        internal static List<string> 答える(string ボタン) => 応答<Form>(f => ボタン押下(f, ボタン));

        internal static void ボタン押下(Form f, string ボタン) => 全ての部品(f).OfType<Button>().First(b => b.Text == ボタン && b.Visible).PerformClick();

        internal static IEnumerable<Control> 全ての部品(Control 親) => 親.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(全ての部品(c)));

        private static IEnumerable<string> 全ての文字(Form f) => new[] { f.Text }.Concat(全ての部品(f).Select(c => c.Text));

        internal static string 記録を待つ(string パス, int ミリ秒 = 15000)
        {
            待つ(() => File.Exists(パス) && new FileInfo(パス).Length > 0, ミリ秒);
            return File.Exists(パス) ? File.ReadAllText(パス) : "";
        }
    }
}
