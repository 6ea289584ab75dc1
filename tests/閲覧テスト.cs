/*
 * Covers browsing: clicking a folder lists its subfolders and then its files in the next column,
 * under several sort orders, with hidden files and unreadable folders, and with multi-column lists
 * for large folders. Also covered are opening on hover, shortening of long names, grouping rules
 * (まとめ) that gather names into virtual folders, the rightmost column replacing its contents and
 * going back up a level, shortcut files, and the drives on the PC row. リンク writes minimal .lnk
 * bytes so that shortcut handling can be exercised on files made in the test.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;
using static QuickFileAccess.Tests.画面;

namespace QuickFileAccess.Tests
{
    public class 閲覧テスト
    {
        [Fact]
        public void フォルダをクリックするとサブフォルダとファイルが名前順で次の列に出る()
        {
            実行(() =>
            {
                // Folders come before files, digits compare as numbers (b2 before b10), case is
                // ignored (A before file2), extensions are hidden, and the dotfile stays hidden by
                // default.
                string r = 新しいフォルダ("b10/", "b2/", "file10.txt", "file2.txt", "A.txt", ".hidden");
                using (クイックファイルアクセスForm フォーム = ルートを登録して開く(r))
                {
                    開く(フォーム, 0, Path.GetFileName(r));
                    Assert.Equal(new[] { "b2", "b10", "A", "file2", "file10" }, 行(1));
                    開く(フォーム, 1, "b10");
                    Assert.Empty(行(2));
                }
            });
        }

        [Fact]
        public void 並び順_隠しファイル_読めないフォルダ_複数列()
        {
            実行(() =>
            {
                // The names, sizes and times are chosen so that each sort order gives a different
                // result.
                string r = 新しいフォルダ("d1.b/", "d2.a/", "x.c", "y.a", "z.b", ".h.a");
                File.WriteAllText(Path.Combine(r, "x.c"), "longest content");
                File.WriteAllText(Path.Combine(r, "z.b"), "");
                File.SetLastWriteTime(Path.Combine(r, "z.b"), DateTime.Now.AddDays(-3));
                File.SetLastWriteTime(Path.Combine(r, "x.c"), DateTime.Now.AddDays(-2));
                File.SetLastWriteTime(Path.Combine(r, "y.a"), DateTime.Now.AddDays(-1));
                Directory.SetLastWriteTime(Path.Combine(r, "d2.a"), DateTime.Now.AddDays(-1));
                // This root is deleted later to reach the unreadable-folder message; the next one
                // holds 60 files, f10 to f69, so its column switches to MultiColumn.
                string 消える = 新しいフォルダ();
                string 多い = 新しいフォルダ(Enumerable.Range(10, 60).Select(i => "f" + i).ToArray());
                using (クイックファイルアクセスForm フォーム = ルートを登録して開く(r, 消える, 多い))
                {
                    (int 並び順, string[] 期待)[] 場合 =
                    {
                        (1, new[] { "d2.a", "d1.b", "z", "y", "x" }),
                        (2, new[] { "d2.a", "d1.b", "z", "x", "y" }),
                        (5, new[] { "d1.b", "d2.a", "x", "z", "y" }),
                        (6, new[] { "d1.b", "d2.a", "z", "y", "x" }),
                    };
                    foreach ((int 並び順, string[] 期待) in 場合)
                    {
                        クイックファイルアクセスForm.QF並び順idx = 並び順;
                        開く(フォーム, 0, Path.GetFileName(r));
                        Assert.Equal(期待, 行(1));
                    }
                    クイックファイルアクセスForm.QF隠ファイル非表示 = false;
                    開く(フォーム, 0, Path.GetFileName(r));
                    // With hidden files shown, ".h.a" appears as ".h" because its extension is
                    // still hidden.
                    Assert.Contains(".h", 行(1));

                    Directory.Delete(消える);
                    開く(フォーム, 0, Path.GetFileName(消える));
                    Assert.EndsWith("アクセスできません。", 行(1).Single());

                    開く(フォーム, 0, Path.GetFileName(多い));
                    Assert.Equal(60, 行(1).Count);
                    Assert.True(列(1).MultiColumn);
                }
            });
        }

        [Fact]
        public void マウスホバーで選んだ時間の後にフォルダを開く()
        {
            実行(() =>
            {
                string r = 新しいフォルダ("sub/");
                using (クイックファイルアクセスForm フォーム = ルートを登録して開く(r))
                {
                    System.Drawing.Rectangle 行の枠 = 列(0).GetItemRectangle(1);
                    Cursor.Position = 列(0).PointToScreen(new System.Drawing.Point(行の枠.X + 10, 行の枠.Y + 5));
                    // After 100 ms of message pumping nothing has opened yet; the folder opens
                    // only after the hover delay, which gets up to 5 s here.
                    回す(100);
                    Assert.Empty(行(1));
                    Assert.True(待つ(() => 行(1).Count == 1, 5000));
                    // The cursor is moved away so that the hover does not carry into later tests.
                    Cursor.Position = new System.Drawing.Point(0, 0);
                }
            });
        }

        [Fact]
        public void 名前の省略と拡張子とルートのフルパス()
        {
            実行(() =>
            {
                string r = 新しいフォルダ("abcdefghijklmnop.txt");
                using (クイックファイルアクセスForm フォーム = ルートを登録して開く(r))
                {
                    クイックファイルアクセスForm.QF文字数制限 = true;
                    // The 16-character name shortens to 10 visible characters in each of the three
                    // positions: head 9 + "…", "…" + tail 9, and head 5 + "…" + tail 4.
                    クイックファイルアクセスForm.QF最大文字数idx = 0;
                    string[] 期待 = { "abcdefghi…", "…hijklmnop", "abcde…mnop" };
                    for (int 位置 = 0; 位置 < 3; 位置++)
                    {
                        クイックファイルアクセスForm.QF省略位置idx = 位置;
                        // 反映 applies the changed settings to the form before the folder is
                        // reopened.
                        反映(フォーム);
                        開く(フォーム, 0, Path.GetFileName(r));
                        Assert.Equal(期待[位置], 行(1).Single());
                    }
                    クイックファイルアクセスForm.QF文字数制限 = false;
                    クイックファイルアクセスForm.QF拡張子非表示 = false;
                    クイックファイルアクセスForm.QFフルパス表示 = true;
                    反映(フォーム);
                    Assert.Equal(r, 行(0)[1]);
                    // With full paths shown, the root row reads as r and can be opened by that
                    // text, and the extension stays visible.
                    開く(フォーム, 0, r);
                    Assert.Equal("abcdefghijklmnop.txt", 行(1).Single());
                }
            });
        }

        [Fact]
        public void まとめの規則に合う名前を仮想フォルダにまとめる()
        {
            実行(() =>
            {
                string r = 新しいフォルダ("ab1.txt", "ab2.txt", "c.txt");
                using (クイックファイルアクセスForm フォーム = ルートを登録して開く(r))
                {
                    // The matching names ab1 and ab2 are gathered into one virtual row listed
                    // before c; opening that row shows the members.
                    クイックファイルアクセスForm.QFまとめlist.Add(new クイックファイルアクセスForm.QFまとめ { 語句 = "ab", 位置idx = 0, 適用idx = 1, 最低数idx = 0, 通番 = 0 });
                    開く(フォーム, 0, Path.GetFileName(r));
                    Assert.Equal(new[] { "ab で始まるファイル", "c" }, 行(1));
                    開く(フォーム, 1, "ab で始まるファイル");
                    Assert.Equal(new[] { "ab1", "ab2" }, 行(2));
                }
            });
        }

        [Fact]
        public void まとめは最低数に達したときだけ_位置と適用の別に従う()
        {
            実行(() =>
            {
                string r = 新しいフォルダ("x_end/", "y_end/", "z_end.txt", "mid_q_1.txt", "mid_q_2/", "pre1.txt", "pre2/");
                using (クイックファイルアクセスForm フォーム = ルートを登録して開く(r))
                {
                    // With minimum index 0, the two folders ending in _end are grouped but the
                    // file z_end.txt is not; _q_ groups both a file and a folder; pre, with
                    // minimum index 1, leaves its two matches ungrouped, so pre2 (a folder) and
                    // pre1 stay as separate rows.
                    クイックファイルアクセスForm.QFまとめlist.Add(new クイックファイルアクセスForm.QFまとめ { 語句 = "_end", 位置idx = 1, 適用idx = 0, 最低数idx = 0, 通番 = 0 });
                    クイックファイルアクセスForm.QFまとめlist.Add(new クイックファイルアクセスForm.QFまとめ { 語句 = "_q_", 位置idx = 2, 適用idx = 2, 最低数idx = 0, 通番 = 1 });
                    クイックファイルアクセスForm.QFまとめlist.Add(new クイックファイルアクセスForm.QFまとめ { 語句 = "pre", 位置idx = 0, 適用idx = 2, 最低数idx = 1, 通番 = 2 });
                    開く(フォーム, 0, Path.GetFileName(r));
                    Assert.Equal(new[] { "_end で終わるフォルダ", "_q_ を含むフォルダやファイル", "pre2", "pre1", "z_end" }, 行(1));
                }
            });
        }

        /// <summary>A tree a/b/c/d/e/f opened from the left column until d stands in the rightmost column.</summary>
        private static クイックファイルアクセスForm 右端の列まで開く()
        {
            string r = 新しいフォルダ("a/", "a/b/", "a/b/c/", "a/b/c/d/", "a/b/c/d/e/", "a/b/c/d/e/f/");
            クイックファイルアクセスForm フォーム = ルートを登録して開く(r);
            開く(フォーム, 0, Path.GetFileName(r));
            // After c is opened in column 3, d stands in column 4, the rightmost of the five.
            開く(フォーム, 1, "a");
            開く(フォーム, 2, "b");
            開く(フォーム, 3, "c");
            return フォーム;
        }

        [Fact]
        public void 右端の列は置き換わり_一つ上の階層へで戻る()
        {
            実行(() =>
            {
                using (クイックファイルアクセスForm フォーム = 右端の列まで開く())
                {
                    // Opening in the rightmost column replaces its contents with d's instead of
                    // adding a column.
                    開く(フォーム, 4, "d");
                    Assert.Equal(new[] { "e" }, 行(4));
                    // ProcessDialogKey returns false for Alt+Up, leaving the key to the KeyDown
                    // handler, which goes back up to list [d] again.
                    Assert.False((bool)呼ぶ(フォーム, "ProcessDialogKey", Keys.Up | Keys.Alt));
                    呼ぶ(フォーム, "クイックファイルアクセスForm_KeyDown", フォーム, new KeyEventArgs(Keys.Up | Keys.Alt));
                    Assert.Equal(new[] { "d" }, 行(4));
                }
            });
        }

        [Fact]
        public void 一つ上の階層へは選んだキーと右クリックの項目で戻る()
        {
            実行(() =>
            {
                using (クイックファイルアクセスForm フォーム = 右端の列まで開く())
                {
                    開く(フォーム, 4, "d");
                    開く(フォーム, 4, "e");
                    Assert.Equal(new[] { "f" }, 行(4));
                    // Index 1 ignores Alt+Up and goes up on Ctrl+B; index 2 goes up on Backspace.
                    クイックファイルアクセスForm.QF一つ上idx = 1;
                    呼ぶ(フォーム, "クイックファイルアクセスForm_KeyDown", フォーム, new KeyEventArgs(Keys.Up | Keys.Alt));
                    Assert.Equal(new[] { "f" }, 行(4));
                    呼ぶ(フォーム, "クイックファイルアクセスForm_KeyDown", フォーム, new KeyEventArgs(Keys.B | Keys.Control));
                    Assert.Equal(new[] { "e" }, 行(4));
                    クイックファイルアクセスForm.QF一つ上idx = 2;
                    呼ぶ(フォーム, "クイックファイルアクセスForm_KeyDown", フォーム, new KeyEventArgs(Keys.Back));
                    Assert.Equal(new[] { "d" }, 行(4));
                    開く(フォーム, 4, "d");
                    メニュー(フォーム, 4, 0, "一つ上の階層へ  (Backspace)");
                    Assert.Equal(new[] { "d" }, 行(4));
                    // Once column 4 again shows c's contents, which column 3 opened, the up-level
                    // menu item is disabled.
                    押す(フォーム, 4, 0, MouseButtons.Right);
                    Assert.False(((ContextMenuStrip)値("右クリックメニュー", フォーム)).Items.Cast<ToolStripItem>().First(i => i.Text.StartsWith("一つ上の階層へ")).Enabled);
                }
            });
        }

        [Fact]
        public void ショートカットはリンク先のフォルダを開き_ファイルなら起動する()
        {
            実行(() =>
            {
                string 先 = 新しいフォルダ("inside.txt");
                string r = 新しいフォルダ("target.txt");
                // folder.lnk points to 先 by an absolute path; file.lnk points to a relative path
                // and carries arguments.
                File.WriteAllBytes(Path.Combine(r, "folder.lnk"), リンク(先, null, null));
                File.WriteAllBytes(Path.Combine(r, "file.lnk"), リンク(null, @".\target.txt", "-x 1"));
                // The relative target is resolved against the folder that holds the link, and the
                // result is returned together with the arguments.
                Assert.Equal(new[] { Path.Combine(r, "target.txt"), "-x 1" }, NativeMethods.ショートカットファイルのリンク先パスとオプションを取得(Path.Combine(r, "file.lnk")));
                File.Delete(xdg記録);
                using (クイックファイルアクセスForm フォーム = ルートを登録して開く(r))
                {
                    開く(フォーム, 0, Path.GetFileName(r));
                    開く(フォーム, 1, "folder.lnk");
                    Assert.Equal(new[] { "inside" }, 行(2));
                    開く(フォーム, 1, "file");
                    // GetFullPath normalises the recorded path before it is compared.
                    Assert.Equal(Path.Combine(r, "target.txt"), Path.GetFullPath(記録を待つ(xdg記録).Trim()));
                }
            });
        }

        [Fact]
        public void PCの行はドライブを並べ_ドライブの確認でラベルを読み込む()
        {
            実行(() =>
            {
                using (クイックファイルアクセスForm フォーム = 開く())
                {
                    開く(フォーム, 0, "PC");
                    Assert.Equal(Environment.GetLogicalDrives(), 列(1).Items.Cast<クイックファイルアクセスForm.アイテム>().Select(a => a.フルパス));
                    // The first child control of "Ex" holds one item per drive; its labels load
                    // later, so the test waits up to 12 s for Exラベルlist to match.
                    ListBox 項目ビュー = (ListBox)((Control)値("Ex")).Controls[0];
                    Assert.Equal(DriveInfo.GetDrives().Length, 項目ビュー.Items.Count);
                    Assert.True(待つ(() => ((System.Collections.Generic.List<string>)値("Exラベルlist")).Count == 項目ビュー.Items.Count, 12000));
                    Assert.Equal(項目ビュー.Items.Cast<string>().Select(s => s.Trim()), (System.Collections.Generic.List<string>)値("Exラベルlist"));
                }
            });
        }

        /// <summary>A Shell Link (.lnk): the target as LinkInfo's LocalBasePath, or as a relative path in Unicode StringData.</summary>
        internal static byte[] リンク(string 絶対パス, string 相対パス, string 引数)
        {
            MemoryStream m = new MemoryStream();
            BinaryWriter w = new BinaryWriter(m);
            // The flag bits follow the Shell Link format: HasLinkInfo 0x2, HasRelativePath 0x8
            // with IsUnicode 0x80, and HasArguments 0x20.
            int フラグ = (絶対パス != null ? 0x2 : 0) | (相対パス != null ? 0x8 | 0x80 : 0) | (引数 != null ? 0x20 : 0);
            // HeaderSize 0x4C, then the LinkCLSID.
            w.Write(0x4C);
            w.Write(new Guid("00021401-0000-0000-C000-000000000046").ToByteArray());
            w.Write(フラグ);
            // 4 + 16 + 4 = 0x18 bytes have been written, so the rest of the 0x4C header is
            // zero-filled.
            w.Write(new byte[0x4C - 0x18]);
            if (絶対パス != null)
            {
                byte[] 基底 = Encoding.UTF8.GetBytes(絶対パス + "\0");
                // LinkInfoSize: a 0x1C-byte header, a 17-byte VolumeID, the base path, and one
                // byte for an empty common path suffix.
                w.Write(0x1C + 17 + 基底.Length + 1);
                // The rest of the LinkInfo header (header size, flags, VolumeID offset, base path
                // offset, no network part, suffix offset), followed by the VolumeID: size 17,
                // drive type, serial 0, label offset 0x10.
                foreach (int 値 in new[] { 0x1C, 1, 0x1C, 0x1C + 17, 0, 0x1C + 17 + 基底.Length, 17, 3, 0, 0x10 }) w.Write(値);
                w.Write((byte)0);
                w.Write(基底);
                w.Write((byte)0);
            }
            // Relative path before arguments, in StringData order; each count is string.Length in
            // UTF-16 units, matching the bytes written.
            foreach (string 文字列 in new[] { 相対パス, 引数 }.Where(s => s != null))
            {
                w.Write((ushort)文字列.Length);
                w.Write(Encoding.Unicode.GetBytes(文字列));
            }
            return m.ToArray();
        }
    }
}
