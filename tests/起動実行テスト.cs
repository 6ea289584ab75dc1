/*
 * Checks each way of launching a file against a run.sh that appends "ran" to a mark file with a
 * unique name; reading that mark confirms a run happened. The routes covered are a click, the
 * context menu items for run, run as administrator and open file location, and 共通関数.アプリを起動 called
 * with a missing file, with a URL, and with the administrator flag flipped. The open-location and
 * URL cases are checked through the text that appears in xdg記録.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;
using static QuickFileAccess.Tests.画面;

namespace QuickFileAccess.Tests
{
    public class 起動実行テスト
    {
        private static (string フォルダ, string 印) 印を書くスクリプト()
        {
            // A GUID name keeps each test's mark file separate from the others.
            string 印 = Path.Combine(一時フォルダ, Guid.NewGuid().ToString("N") + ".mark");
            string r = 新しいフォルダ();
            // The mark path is single-quoted in the script line, so spaces in it stay intact.
            スクリプトを作成(Path.Combine(r, "run.sh"), "echo ran >> '" + 印 + "'");
            return (r, 印);
        }

        [Fact]
        public void ファイルをクリックすると起動する()
        {
            実行(() =>
            {
                (string r, string 印) = 印を書くスクリプト();
                using (クイックファイルアクセスForm フォーム = ルートを登録して開く(r))
                {
                    開く(フォーム, 0, Path.GetFileName(r));
                    開く(フォーム, 1, "run");
                    // ">>" appends, so one run leaves exactly "ran\n"; the mark is deleted between
                    // runs so that each run is checked alone.
                    Assert.Equal("ran\n", 記録を待つ(印));
                }
            });
        }

        [Fact]
        public void 右クリックの実行と管理者として実行とファイルの場所を開く()
        {
            実行(() =>
            {
                (string r, string 印) = 印を書くスクリプト();
                using (クイックファイルアクセスForm フォーム = ルートを登録して開く(r))
                {
                    開く(フォーム, 0, Path.GetFileName(r));
                    メニュー(フォーム, 1, 0, "このファイルを実行");
                    Assert.Equal("ran\n", 記録を待つ(印));
                    File.Delete(印);
                    メニュー(フォーム, 1, 0, "このファイルを管理者として実行");
                    Assert.Equal("ran\n", 記録を待つ(印));
                    // Cleared so that only this call's output is read.
                    File.Delete(xdg記録);
                    メニュー(フォーム, 1, 0, "ファイルの場所を開く");
                    Assert.Equal(r + "\n", 記録を待つ(xdg記録));
                }
            });
        }

        [Fact]
        public void アプリを起動_無いファイルは知らせ_URLは通し_管理者でなければシェルで起動する()
        {
            実行(() =>
            {
                (string r, string 印) = 印を書くスクリプト();
                using (クイックファイルアクセスForm フォーム = 開く())
                {
                    var 文面 = 答える("OK");
                    共通関数.アプリを起動(r + "/none.txt", "", 2, -1, -1, -1, -1, false, false, false);
                    Assert.Contains(r + "/none.txt が見つかりません。", 文面);

                    File.Delete(xdg記録);
                    共通関数.アプリを起動("https://example.invalid/a", "", 2, -1, -1, -1, -1, false, false, false);
                    Assert.Equal("https://example.invalid/a\n", 記録を待つ(xdg記録));

                    bool 管理者 = クイックファイルアクセスForm.管理者として起動;
                    try
                    {
                        // The static flag is flipped to take the other branch and is restored in
                        // finally, so later tests see the original value.
                        クイックファイルアクセスForm.管理者として起動 = !管理者;
                        共通関数.アプリを起動(Path.Combine(r, "run.sh"), "", 2, -1, -1, -1, -1, false, false, false);
                        Assert.Equal("ran\n", 記録を待つ(印));
                    }
                    finally { クイックファイルアクセスForm.管理者として起動 = 管理者; }
                }
            });
        }
    }
}
