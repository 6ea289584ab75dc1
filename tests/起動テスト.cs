/*
 * Covers startup: the default five columns with the PC row and the description label, the
 * single-instance check that reports and exits, a missing INI file inside an existing INI folder
 * (a notice, then a start with defaults), and the description label hiding on root registration
 * even after an INI has been read.
 */
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static QuickFileAccess.Tests.画面;

namespace QuickFileAccess.Tests
{
    public class 起動テスト
    {
        [Fact]
        public void 既定の列とPCの行と説明が出る()
        {
            実行(() =>
            {
                using (クイックファイルアクセスForm フォーム = 開く())
                {
                    Assert.True(フォーム.Visible);
                    // Column lists are the ListBoxes whose Tag is an int.
                    Assert.Equal(5, 全ての部品(フォーム).OfType<ListBox>().Count(l => l.Tag is int));
                    Assert.Equal("Quick?File:Access*PC", ((クイックファイルアクセスForm.アイテム)列(0).Items[0]).フルパス);
                    Assert.Equal(new[] { "PC" }, 行(0));
                    Assert.True(((Label)値("説明label", フォーム)).Visible);
                }
            });
        }

        [Fact]
        public void 二つ目の起動は知らせて終わる()
        {
            実行(() =>
            {
                // Holding the named mutex makes Main find an instance already running, so it shows
                // the notice and returns without opening a main form; Main is private and is
                // invoked through reflection.
                using (Mutex 一つ目 = new Mutex(true, @"Quick?File:Access*", out bool 作成))
                {
                    List<string> 文面 = 答える("OK");
                    typeof(プログラム).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                    Assert.Contains("多重起動は できません。", 文面);
                    Assert.Empty(Application.OpenForms.OfType<クイックファイルアクセスForm>());
                }
            });
        }

        [Fact]
        public void Iniのフォルダだけあるときは知らせて既定で起動する()
        {
            実行(() =>
            {
                // The first launch creates the INI folder and file; only the file is deleted, so
                // the folder alone remains.
                using (開く()) { }
                File.Delete(Ini);
                // Set to 0 so that reading 3 afterwards shows the defaults were applied.
                クイックファイルアクセスForm.QF列数idx = 0;
                List<string> 文面 = 答える("OK");
                using (開く(Iniを消す: false))
                {
                    Assert.Contains("iniファイルが見つかりません。\r\n初期設定で起動します。", 文面);
                    Assert.Equal(3, クイックファイルアクセスForm.QF列数idx);
                }
            });
        }

        [Fact]
        public void Iniを読んだ後もルートフォルダの登録で説明が消える()
        {
            実行(() =>
            {
                using (開く()) { }
                // The INI written by the first launch has no roots, so the label still shows until
                // a folder is dropped.
                using (クイックファイルアクセスForm フォーム = 開く(Iniを消す: false))
                {
                    Assert.True(((Label)値("説明label", フォーム)).Visible);
                    落とす(フォーム, 1, new DataObject(DataFormats.FileDrop, new[] { 新しいフォルダ() }));
                    Assert.False(((Label)値("説明label", フォーム)).Visible);
                }
            });
        }
    }
}
