/*
 * Covers how root folders are registered and rearranged in column 0, checking the static
 * QFルートフォルダlist after each step, where list index equals row index. Folders come in from the
 * context menu through a folder browser, from file drops on a row, from dragging a subfolder out
 * of column 1, and, on an administrator launch, from a method registered with a message filter.
 * Row 0 holds the "Quick?File:Access*PC" entry in every case, and deleted rows turn into empty
 * strings rather than being removed.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using static QuickFileAccess.Tests.画面;

namespace QuickFileAccess.Tests
{
    public class ルートフォルダテスト
    {
        /// <summary>
        /// The list is static, so each assertion reads exactly what the open form left in it.
        /// </summary>
        private static System.Collections.ObjectModel.ObservableCollection<string> ルート => クイックファイルアクセスForm.QFルートフォルダlist;

        [Fact]
        public void メニューとドロップと他の列からのドラッグで登録する()
        {
            実行(() =>
            {
                string a = 新しいフォルダ("sub/"), b = 新しいフォルダ();
                using (クイックファイルアクセスForm フォーム = 開く())
                {
                    応答<Form>(f =>
                    {
                        // The folder browser is hosted by a form whose non-public instance field
                        // "owner" holds the FolderBrowserDialog; reflection reaches it so
                        // SelectedPath can be set before OK is pressed.
                        FolderBrowserDialog d = (FolderBrowserDialog)f.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
                        d.SelectedPath = a;
                        ボタン押下(f, "OK");
                    });
                    メニュー(フォーム, 0, 1, "ここにルートフォルダを追加");
                    Assert.Equal(new[] { "Quick?File:Access*PC", a }, ルート);
                    // The description label hides as soon as the first root folder is registered.
                    Assert.False(((Label)値("説明label", フォーム)).Visible);

                    // Dropping on row 2 puts b at index 2, since list positions follow the rows
                    // dropped on.
                    落とす(フォーム, 2, new DataObject(DataFormats.FileDrop, new[] { b }));
                    Assert.Equal(b, ルート[2]);

                    開く(フォーム, 0, System.IO.Path.GetFileName(a));
                    // Pressing without releasing begins a drag of the "sub" item in column 1;
                    // dropping its item data on row 3 registers a + "/sub" there.
                    押す(フォーム, 1, 0, MouseButtons.Left, 離す: false);
                    落とす(フォーム, 3, new DataObject(列(1).Items[0]));
                    Assert.Equal(new[] { "Quick?File:Access*PC", a, b, a + "/sub" }, ルート);
                }
            });
        }

        [Fact]
        public void 管理者として起動したときはメッセージフィルタに登録したメソッドがドロップを受ける()
        {
            実行(() =>
            {
                string a = 新しいフォルダ();
                using (クイックファイルアクセスForm フォーム = 開く())
                {
                    // The rest runs only when the process is an administrator; otherwise the test
                    // ends here and passes.
                    if (!クイックファイルアクセスForm.管理者として起動) return;
                    Assert.False(列(0).AllowDrop);
                    クイックファイルアクセスForm.管理者DD登録情報クラス 登録 = クイックファイルアクセスForm.管理者DD登録情報list.Last();
                    Assert.Equal(列(0).Handle, 登録.ハンドル);
                    クイックファイルアクセスForm.管理者DDファイルリスト = new System.Collections.Generic.List<string> { a };
                    // The cursor is moved over row 1 before the registered method runs, and the
                    // folder then lands at index 1; afterwards the cursor is moved back to the
                    // corner.
                    Cursor.Position = 列(0).PointToScreen(new System.Drawing.Point(5, 列(0).GetItemRectangle(1).Y + 2));
                    登録.管理者DDメソッド();
                    Cursor.Position = new System.Drawing.Point(0, 0);
                    Assert.Equal(new[] { "Quick?File:Access*PC", a }, ルート);
                }
            });
        }

        [Fact]
        public void 他の列からの挿入と追加_登録済みなら確認する()
        {
            実行(() =>
            {
                string a = 新しいフォルダ("x/", "y/"), b = 新しいフォルダ();
                using (クイックファイルアクセスForm フォーム = 開く())
                {
                    落とす(フォーム, 1, new DataObject(DataFormats.FileDrop, new[] { a }));
                    落とす(フォーム, 2, new DataObject(DataFormats.FileDrop, new[] { b }));
                    開く(フォーム, 0, System.IO.Path.GetFileName(a));
                    // "Insert under current root" places a/x directly below a (index 2) and pushes
                    // b to 3; "append" then places a/y at the end (index 4).
                    メニュー(フォーム, 1, 行番号(1, "x"), "現在のルートフォルダの下に挿入");
                    メニュー(フォーム, 1, 行番号(1, "y"), "ルートフォルダの一番下に追加");
                    Assert.Equal(new[] { "Quick?File:Access*PC", a, a + "/x", b, a + "/y" }, ルート);

                    // Dropping a folder that is already registered asks for confirmation; with
                    // "いいえ" nothing is added, so the non-empty count stays at 5 (PC, a, a/x, b,
                    // a/y).
                    System.Collections.Generic.List<string> 文面 = 答える("いいえ");
                    落とす(フォーム, 5, new DataObject(DataFormats.FileDrop, new[] { b }));
                    Assert.Contains(文面, t => t.Contains(b + " は すでに登録済みです。") && t.Contains("このまま 登録しますか？"));
                    Assert.Equal(5, ルート.Count(p => p.Length > 0));
                    答える("はい");
                    落とす(フォーム, 5, new DataObject(DataFormats.FileDrop, new[] { b }));
                    Assert.Equal(b, ルート[5]);
                }
            });
        }

        [Fact]
        public void 上へ下へ削除空欄挿入すべて削除とドラッグで並べ替える()
        {
            実行(() =>
            {
                string a = 新しいフォルダ(), b = 新しいフォルダ(), c = 新しいフォルダ();
                using (クイックファイルアクセスForm フォーム = 開く())
                {
                    落とす(フォーム, 1, new DataObject(DataFormats.FileDrop, new[] { a, b, c }));
                    Assert.Equal(new[] { "Quick?File:Access*PC", a, b, c }, ルート);
                    // Moving row 3 up swaps c with b; moving row 1 down then swaps a with c.
                    メニュー(フォーム, 0, 3, "このルートフォルダを一つ上へ");
                    Assert.Equal(new[] { "Quick?File:Access*PC", a, c, b }, ルート);
                    メニュー(フォーム, 0, 1, "このルートフォルダを一つ下へ");
                    Assert.Equal(new[] { "Quick?File:Access*PC", c, a, b }, ルート);
                    メニュー(フォーム, 0, 2, "ここに空欄を挿入");
                    Assert.Equal(new[] { "Quick?File:Access*PC", c, "", a, b }, ルート);

                    // Dragging row 4 (b) onto row 1 shifts the rows below only as far as the first
                    // blank, which takes up the shift: [PC, c, "", a, b] becomes [PC, b, c, a,
                    // ""], and b's old slot is left blank.
                    押す(フォーム, 0, 4, MouseButtons.Left, 離す: false);
                    落とす(フォーム, 1, new DataObject(列(0).Items[4]));
                    Assert.Equal(new[] { "Quick?File:Access*PC", b, c, a, "" }, ルート);

                    答える("はい");
                    // Deleting, after a "はい" confirmation, blanks the slot instead of removing it,
                    // and "delete all" blanks every row but PC, so the count stays at five.
                    メニュー(フォーム, 0, 2, "このルートフォルダを削除");
                    Assert.Equal(new[] { "Quick?File:Access*PC", b, "", a, "" }, ルート);
                    答える("はい");
                    メニュー(フォーム, 0, 1, "すべてのルートフォルダを削除");
                    Assert.Equal(new[] { "Quick?File:Access*PC", "", "", "", "" }, ルート);
                }
            });
        }
    }
}
