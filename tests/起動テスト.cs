using System.Linq;
using System.IO;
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
                    Assert.Equal(5, 全ての部品(フォーム).OfType<ListBox>().Count(l => l.Tag is int));
                    Assert.Equal("Quick?File:Access*PC", ((クイックファイルアクセスForm.アイテム)列(0).Items[0]).フルパス);
                    Assert.Equal(new[] { "PC" }, 行(0));
                    Assert.True(((Label)値("説明label", フォーム)).Visible);
                }
            });
        }
    }
}
