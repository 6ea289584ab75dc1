/*
 * Exercises the shared helpers in 共通関数 and NativeMethods: the error dialog text and its copy to
 * the clipboard, message boxes that never stack, the user name and password dialog, the encryption
 * round trip, clamping a form's position to the screen's working area, and name ordering. The UI
 * cases run inside 実行, and each modal dialog is scripted with 応答 before the call that shows it,
 * because ShowDialog blocks until the scripted handler presses a button.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;
using static QuickFileAccess.Tests.画面;

namespace QuickFileAccess.Tests
{
    public class メッセージテスト
    {
        [Fact]
        public void エラーの文面をコピーするとクリップボードに入る()
        {
            実行(() =>
            {
                // Cleared first so an error dialog reference left in the static field by an
                // earlier test does not carry into this one.
                クイックファイルアクセスForm.エラーメッセージdialog = null;
                応答<エラーメッセージDialog>(d => { ボタン押下(d, "文面をコピー"); ボタン押下(d, "閉じる"); });
                共通関数.エラーメッセージdialogを表示(null, new InvalidOperationException("読めません?😀"), "T01");
                // The copy button puts the trimmed message text on the clipboard, so the two
                // compare equal only after Trim.
                Assert.Equal(共通関数.エラーメッセージ.Trim(), Clipboard.GetText());
                Assert.StartsWith("System.InvalidOperationException: 読めません", 共通関数.エラーメッセージ);
                Assert.EndsWith("T01（1.01）", 共通関数.エラーメッセージ);
                // The message may keep neither the question mark nor the emoji from the exception
                // text, although it still starts with the type name and ends with the code T01 and
                // its suffix.
                Assert.DoesNotContain("?", 共通関数.エラーメッセージ);
                Assert.DoesNotContain("😀", 共通関数.エラーメッセージ);
            });
        }

        [Fact]
        public void メッセージは一度に一つ_エラーは閉じた後の次も出る()
        {
            実行(() =>
            {
                DialogResult 中の応答 = DialogResult.OK;
                // While the first box is open, its handler asks for a second box; that nested call
                // must return DialogResult.None (checked below), so only one message box is shown
                // at a time.
                応答<メッセージボックスDialog>(d => { 中の応答 = 共通関数.メッセージボックスを表示("二つ目", "t", MessageBoxButtons.OK, MessageBoxIcon.Information); ボタン押下(d, "はい"); });
                Assert.Equal(DialogResult.Yes, 共通関数.メッセージボックスを表示("一つ目", "t", MessageBoxButtons.YesNo, MessageBoxIcon.Question));
                Assert.Equal(DialogResult.None, 中の応答);

                クイックファイルアクセスForm.エラーメッセージdialog = null;
                // Two passes show that after one error dialog is closed, the next one still
                // appears; each pass checks for a full-width space before the suffix.
                for (int i = 0; i < 2; i++)
                {
                    List<string> 文面 = 応答<エラーメッセージDialog>(d => ボタン押下(d, "閉じる"));
                    共通関数.エラーメッセージdialogを表示(null, "エラー" + i);
                    Assert.Contains("エラー" + i + "　（1.01）", 文面);
                }
            });
        }

        [Fact]
        public void ユーザー名とパスワードはパスワードがあるときだけOKで保存する()
        {
            実行(() =>
            {
                bool 空のときOK = true;
                応答<ユーザー名とパスワード入力Dialog>(d =>
                {
                    // Read before any text is typed, so it records whether OK starts out disabled
                    // while the fields are empty.
                    空のときOK = ((Button)部品(d, "OKbutton")).Enabled;
                    ((TextBox)部品(d, "ユーザー名textBox")).Text = "someone";
                    ((TextBox)部品(d, "パスワードtextBox")).Text = "secret";
                    ボタン押下(d, "OK");
                });
                using (ユーザー名とパスワード入力Dialog ダイアログ = new ユーザー名とパスワード入力Dialog())
                {
                    Assert.Equal(DialogResult.OK, ダイアログ.ShowDialog());
                }
                Assert.False(空のときOK);
                // Pressing OK stores both entries in the form's static fields, where they outlive
                // the dialog.
                Assert.Equal("someone", クイックファイルアクセスForm.入力されたユーザー名);
                Assert.Equal("secret", クイックファイルアクセスForm.入力されたパスワード);
            });
        }

        [Fact]
        public void 暗号化と復号は往復し_奇数長は9999()
        {
            // Both key 0 and key 19 must round trip a path that includes a surrogate pair (𠮷) and
            // spaces.
            foreach (int キー in new[] { 0, 19 })
            {
                クイックファイルアクセスForm.QF暗号化キー = キー;
                string 元 = @"C:\写真\𠮷野家 A-1";
                Assert.Equal(元, 共通関数.復号(共通関数.暗号化(元)));
            }
            // A string of odd length cannot be decrypted, and the result is "9999".
            Assert.Equal("9999", 共通関数.復号("123"));
        }

        [Fact]
        public void 画面からはみ出す位置は戻し_0より小さくしない()
        {
            実行(() =>
            {
                using (Form フォーム = new Form { Size = new Size(300, 200) })
                {
                    Rectangle 画面 = Screen.GetWorkingArea(フォーム);
                    // A 300×200 form placed at the far corner (W, H) is pulled back to (W-300,
                    // H-200).
                    Assert.Equal(new Point(画面.Width - 300, 画面.Height - 200), 共通関数.フォームの調整位置を取得(画面.Width, 画面.Height, フォーム));
                    // An x only 5 pixels past that fitting point is kept as it is, while y = -50
                    // is raised to 0.
                    Assert.Equal(new Point(画面.Width - 300 + 5, 0), 共通関数.フォームの調整位置を取得(画面.Width - 300 + 5, -50, フォーム));
                    フォーム.Size = new Size(画面.Width + 100, 200);
                    // When the form is wider than the screen, the pulled-back x would be negative,
                    // so it becomes 0; y = 10 is kept.
                    Assert.Equal(new Point(0, 10), 共通関数.フォームの調整位置を取得(50, 10, フォーム));
                }
            });
        }

        [Fact]
        public void 名前の比較は数字を数として大文字小文字を区別しない()
        {
            List<string> 名前 = new List<string> { "file10", "File2", "file1b", "a", "B", "file02x" };
            名前.Sort(new NativeMethods.LogicalStringComparer());
            // Digits compare as numbers and case is ignored: "a" comes before "B", "file1b" before
            // "File2" (1 < 2), "file02x" after "File2" (2 = 2, and the shorter name goes first),
            // and "file10" comes last.
            Assert.Equal(new[] { "a", "B", "file1b", "File2", "file02x", "file10" }, 名前);
        }
    }
}
