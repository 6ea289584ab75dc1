/*
 * Covers the settings dialog that Ctrl+S opens: OK applies the edits and Cancel leaves every QF
 * static as it was; the table of grouping rules (まとめ) can be edited and reset; settings written to
 * the INI at shutdown are read back on the next launch; and an unreadable INI falls back to
 * defaults. QF値 takes a snapshot of all non-readonly static QF fields as text through reflection,
 * so an entire settings state can be compared in a single assertion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using static QuickFileAccess.Tests.画面;

namespace QuickFileAccess.Tests
{
    public class 設定テスト
    {
        /// <summary>Every QF field the INI keeps, as text.</summary>
        private static Dictionary<string, string> QF値() => typeof(クイックファイルアクセスForm)
            .GetFields(BindingFlags.Static | BindingFlags.NonPublic)
            .Where(f => f.Name.StartsWith("QF") && !f.IsInitOnly && f.Name != "QF列幅list")
            .ToDictionary(f => f.Name, f => 文字(f.GetValue(null)));

        /// <summary>
        /// Reduces a value to text that can be compared: a QFまとめ becomes its five fields joined by
        /// commas, for example "ab,0,1,8,0"; any non-string sequence becomes its elements, each
        /// passed through this method again and joined by "|"; anything else goes through
        /// Convert.ToString.
        /// </summary>
        private static string 文字(object 値) => 値 is クイックファイルアクセスForm.QFまとめ m ? m.語句 + "," + m.位置idx + "," + m.適用idx + "," + m.最低数idx + "," + m.通番
            : 値 is IEnumerable e && !(値 is string) ? string.Join("|", e.Cast<object>().Select(文字)) : Convert.ToString(値);

        private static T 部品<T>(Form f, string 名前) => (T)画面.部品(f, 名前);

        /// <summary>
        /// The handler is queued first because the KeyDown handler opens the dialog modally and
        /// returns only after 操作 has closed it.
        /// </summary>
        private static void 設定画面で(クイックファイルアクセスForm フォーム, Action<設定Dialog> 操作)
        {
            応答(操作);
            呼ぶ(フォーム, "クイックファイルアクセスForm_KeyDown", フォーム, new KeyEventArgs(Keys.Control | Keys.S));
        }

        [Fact]
        public void CtrlSの設定画面でOKを押すと反映される()
        {
            実行(() =>
            {
                using (クイックファイルアクセスForm フォーム = 開く())
                {
                    設定画面で(フォーム, d =>
                    {
                        // Index 0 gives two columns on the form, and the default index 3 gives
                        // five, as the INI test shows; columns are counted as ListBoxes whose Tag
                        // is an int.
                        部品<ComboBox>(d, "QF列数comboBox").SelectedIndex = 0;
                        部品<CheckBox>(d, "QFPC表示checkBox").Checked = false;
                        // Typing a term into the first grid row creates one rule whose other
                        // fields take their defaults: position 0, apply 1, minimum 8, sequence 0.
                        部品<DataGridView>(d, "QF一覧dgv")[0, 0].Value = "ab";
                        ボタン押下(d, "OK");
                    });
                    Assert.Equal(0, クイックファイルアクセスForm.QF列数idx);
                    Assert.Equal(2, 全ての部品(フォーム).OfType<ListBox>().Count(l => l.Tag is int));
                    Assert.Empty(行(0));
                    Assert.Equal("ab,0,1,8,0", 文字(クイックファイルアクセスForm.QFまとめlist.Single()));
                }
            });
        }

        [Fact]
        public void キャンセルは全ての設定をそのままにする()
        {
            実行(() =>
            {
                using (クイックファイルアクセスForm フォーム = 開く())
                {
                    Dictionary<string, string> 前 = QF値();
                    設定画面で(フォーム, d =>
                    {
                        // Every combo box is moved to a different index (1 goes to 2, all others
                        // go to 1) and every check box is flipped, so all settings have changed
                        // before Cancel is pressed.
                        foreach (ComboBox c in 全ての部品(d).OfType<ComboBox>()) c.SelectedIndex = c.SelectedIndex == 1 ? 2 : 1;
                        foreach (CheckBox c in 全ての部品(d).OfType<CheckBox>()) c.Checked = !c.Checked;
                        部品<DataGridView>(d, "QF一覧dgv")[0, 0].Value = "ab";
                        ボタン押下(d, "キャンセル");
                    });
                    Assert.Equal(前, QF値());
                }
            });
        }

        [Fact]
        public void まとめの表の上へ下へ削除と初期化()
        {
            実行(() =>
            {
                using (クイックファイルアクセスForm フォーム = 開く())
                {
                    設定画面で(フォーム, d =>
                    {
                        DataGridView 表 = 部品<DataGridView>(d, "QF一覧dgv");
                        表[0, 0].Value = "aa"; 表[0, 1].Value = "bb"; 表[0, 2].Value = "cc";
                        // The cell texts of the third row become indices in the rule: "を含む"
                        // becomes position 2, "フォルダやファイルが" becomes apply 2, and "5" becomes
                        // minimum index 3, as the assertion below shows.
                        表[1, 2].Value = "を含む"; 表[2, 2].Value = "フォルダやファイルが"; 表[3, 2].Value = "5";
                        // ClearSelection comes first so that exactly one row is selected when the
                        // button is clicked.
                        void 押す(int 行, string ボタン) { 表.ClearSelection(); 表.Rows[行].Selected = true; 部品<Button>(d, ボタン).PerformClick(); }
                        // Up on row 1 gives bb, aa, cc; down on row 1 gives bb, cc, aa; deleting
                        // row 0 leaves cc, aa, and the sequence numbers are renumbered 0 and 1 by
                        // the final order.
                        押す(1, "QF一つ上button");
                        押す(1, "QF一つ下button");
                        押す(0, "QF削除button");
                        ボタン押下(d, "OK");
                    });
                    Assert.Equal("cc,2,2,3,0|aa,0,1,8,1", 文字(クイックファイルアクセスForm.QFまとめlist));

                    // The statics are reset to their defaults and recorded, five settings are then
                    // changed, and the 初期化 button must bring every one of them back.
                    呼ぶ(null, "Iniファイルに書き込む変数の初期化");
                    Dictionary<string, string> 既定 = QF値();
                    クイックファイルアクセスForm.QF列数idx = 1;
                    クイックファイルアクセスForm.QF行の高さidx = 2;
                    クイックファイルアクセスForm.QF隠ファイル非表示 = false;
                    クイックファイルアクセスForm.QF文字数制限 = true;
                    クイックファイルアクセスForm.QF一つ上idx = 2;
                    設定画面で(フォーム, d =>
                    {
                        ボタン押下(d, "初期化");
                        ボタン押下(d, "OK");
                    });
                    // After 初期化 the rules list is expected to be empty; the window position keys
                    // and QF最大化 are left out of the comparison.
                    既定["QFまとめlist"] = "";
                    Assert.Equal(既定.Where(p => !p.Key.StartsWith("QFメインform") && p.Key != "QF最大化"), QF値().Where(p => !p.Key.StartsWith("QFメインform") && p.Key != "QF最大化"));
                }
            });
        }

        [Fact]
        public void 終了時にIniへ書いた値を次の起動で読み戻す()
        {
            実行(() =>
            {
                string r = 新しいフォルダ();
                List<int> 列幅;
                using (クイックファイルアクセスForm フォーム = 開く())
                {
                    // The name includes a surrogate pair, so writing and reading the INI must keep
                    // such text intact.
                    落とす(フォーム, 1, new DataObject(DataFormats.FileDrop, new[] { r + "/写真𠮷" }));
                    クイックファイルアクセスForm.QFまとめlist.Add(new クイックファイルアクセスForm.QFまとめ { 語句 = "語句𠮷", 位置idx = 2, 適用idx = 0, 最低数idx = 5, 通番 = 0 });
                    クイックファイルアクセスForm.QF並び順idx = 7;
                    クイックファイルアクセスForm.QF拡張子非表示 = false;
                    クイックファイルアクセスForm.QF選択判定idx = 9;
                    クイックファイルアクセスForm.QF一つ上idx = 1;
                    // The splitter distances are taken before the form is disposed, because the
                    // INI is written when the form shuts down.
                    列幅 = ((List<SplitContainer>)値("コンテナlist", フォーム)).Select(c => c.SplitterDistance).ToList();
                }
                Dictionary<string, string> 保存 = QF値();
                // The statics are reset, so values that match after the reopen can only have come
                // from the INI.
                呼ぶ(null, "Iniファイルに書き込む変数の初期化");
                using (クイックファイルアクセスForm フォーム = 開く(Iniを消す: false))
                {
                    Assert.Equal(保存, QF値());
                    Assert.Equal(列幅, (List<int>)値("QF列幅list"));
                    Assert.Contains(r + "/写真𠮷", クイックファイルアクセスForm.QFルートフォルダlist);
                }
            });
        }

        [Fact]
        public void 読めないIniはエラーを出して既定で起動する()
        {
            実行(() =>
            {
                using (開く()) { }
                // The second line is not a number, so reading fails; setting QF列数idx to 0
                // beforehand means that seeing 3 afterwards proves the defaults were loaded.
                File.WriteAllText(Ini, "0\nnot a number\n");
                クイックファイルアクセスForm.QF列数idx = 0;
                List<string> 文面 = 応答<エラーメッセージDialog>(d => ボタン押下(d, "閉じる"));
                using (クイックファイルアクセスForm フォーム = 開く(Iniを消す: false))
                {
                    Assert.Contains(文面, t => t.Contains("メ05"));
                    Assert.Equal(3, クイックファイルアクセスForm.QF列数idx);
                    Assert.Equal(5, 全ての部品(フォーム).OfType<ListBox>().Count(l => l.Tag is int));
                }
            });
        }
    }
}
