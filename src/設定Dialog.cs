/*
 * Builds a fixed-size settings dialog in code, loads each control's starting value from the static
 * fields of クイックファイルアクセスForm, and writes them back only when OK is clicked. The constructor places
 * controls top-to-bottom in a left and a right column, then a grid of grouping rules and the
 * buttons. Load fills the grid from QFまとめlist, padded to at least 99 rows. The row buttons swap or
 * shift cell values without adding or removing rows. 初期化 resets only the controls, so the statics
 * stay unchanged until OK copies everything and rebuilds QFまとめlist.
 */
using System.Linq;
using System.Windows.Forms;

namespace QuickFileAccess
{
    class 設定Dialog : Form
    {
        ComboBox QF列数comboBox, QF行の高さcomboBox, QF文字サイズcomboBox, QF並び順comboBox;
        CheckBox QFフルパス表示checkBox, QFPC表示checkBox, QFアイコン表示checkBox, QFフォルダ色checkBox, QFスクロールバーを常に表示checkBox, QF複数列checkBox;
        CheckBox QFツールチップ表示checkBox;
        ComboBox QFチップ秒数comboBox;
        CheckBox QF拡張子非表示checkBox, QF隠ファイル非表示checkBox, QFシステムファイル非表示checkBox;
        CheckBox QF文字数制限checkBox;
        ComboBox QF最大文字数comboBox;
        ComboBox QF省略位置comboBox;
        CheckBox QFフォルダ自動選択checkBox;
        ComboBox QF選択判定comboBox;
        ComboBox QF一つ上comboBox;
        CheckBox QF最前面表示checkBox, QFクリックで最小化checkBox;
        /// <summary>
        /// Display strings for the rule grid's position and target combo columns; OK maps a chosen
        /// string back to its index by searching these arrays, so their order must match the stored
        /// 位置idx and 適用idx values.
        /// </summary>
        readonly string[] 位置選択肢 = new string[] { "から始まる", "で終わる", "を含む" };
        readonly string[] 適用選択肢 = new string[] { "フォルダが", "ファイルが", "フォルダやファイルが" };
        /// <summary>
        /// Filled in Load with "2" to "100" (index i holds i+2); OK relies on this offset to turn a
        /// cell's text back into 最低数idx by subtracting 2.
        /// </summary>
        readonly string[] 最低数選択肢 = new string[99];
        DataGridView QF一覧dgv;
        Button QF一つ上button, QF一つ下button, QF削除button;
        Button 初期化button, OKbutton, キャンセルbutton;
        /// <summary>
        /// Holds the grid's scroll position across one button handler, so a move or delete can
        /// restore the view after the cell values change.
        /// </summary>
        static int 表示中の最初の行idx;

        /// <summary>
        /// Builds every control by hand and wires the events; the layout must be complete before
        /// ResumeLayout at the end.
        /// </summary>
        internal 設定Dialog()
        {
            // 画面分割 --- 左右
            // 左画面 --- 上下, 右画面 --- 上下
            // やり方 :
            // ResumeLayoutの直前に基準をきめるとpxの値が明確になり汎用性・柔軟性が増す。
            // デザインは毎回の決め打ち方式ではなく 左上からの順序で。
            // 後から挿入する関係で位置指定が面倒くさくなるので、位置指定は左上からとする。

            SuspendLayout();
            #region 左上画面

            // X is the label column and X2 the combo column 170 px to its right; each row advances
            // Y by Y行幅, and a group gap adds half a row more (22 + 11 = 33 px).
            int X = 20, X2 = X + 170;
            int Y = 12, Y行幅 = 22;
            int TabIndex = 0, comboBoxW = 110;
            var buttonSize = new System.Drawing.Size(120, 35);

            Controls.Add(new Label() { AutoSize = true, Location = new System.Drawing.Point(X, Y), Text = "表示する列数" });
            // Combos are placed 4 px above their label's Y so the text lines up vertically.
            QF列数comboBox = new ComboBox() { Location = new System.Drawing.Point(X2, Y - 4), Size = new System.Drawing.Size(comboBoxW, 20), DropDownStyle = ComboBoxStyle.DropDownList, TabIndex = TabIndex };
            // The stored value is an index, not a count: item i sits at index i-2, so QF列数idx 3
            // shows 5 columns.
            for (int i = 2; i <= 20; i++) { QF列数comboBox.Items.Add(i); }
            QF列数comboBox.SelectedIndex = クイックファイルアクセスForm.QF列数idx;
            Controls.Add(QF列数comboBox);
            Y += Y行幅; TabIndex++;

            Controls.Add(new Label() { AutoSize = true, Location = new System.Drawing.Point(X, Y), Text = "行の高さ（ピクセル）" });
            QF行の高さcomboBox = new ComboBox() { Location = new System.Drawing.Point(X2, Y - 4), Size = new System.Drawing.Size(comboBoxW, 20), DropDownStyle = ComboBoxStyle.DropDownList, TabIndex = TabIndex };
            // Index = height - 10, so index 10 shows 20 px.
            for (int i = 10; i <= 50; i++) { QF行の高さcomboBox.Items.Add(i); }
            QF行の高さcomboBox.SelectedIndex = クイックファイルアクセスForm.QF行の高さidx;
            Controls.Add(QF行の高さcomboBox);
            Y += Y行幅; TabIndex++;

            Controls.Add(new Label() { AutoSize = true, Location = new System.Drawing.Point(X, Y), Text = "文字サイズ（ポイント）" });
            QF文字サイズcomboBox = new ComboBox() { Location = new System.Drawing.Point(X2, Y - 4), Size = new System.Drawing.Size(comboBoxW, 20), DropDownStyle = ComboBoxStyle.DropDownList, TabIndex = TabIndex };
            // Steps of 0.5 from 4.0 give index = (size - 4) × 2; index 10 shows 9.0 pt.
            for (decimal j = 4.0M; j <= 30.0M; j += 0.5M) { QF文字サイズcomboBox.Items.Add(j); }
            QF文字サイズcomboBox.SelectedIndex = クイックファイルアクセスForm.QF文字サイズidx;
            Controls.Add(QF文字サイズcomboBox);
            Y += Y行幅; TabIndex++;

            Controls.Add(new Label() { AutoSize = true, Location = new System.Drawing.Point(X, Y), Text = "並び順" });
            QF並び順comboBox = new ComboBox() { Location = new System.Drawing.Point(X2, Y - 4), Size = new System.Drawing.Size(comboBoxW, 20), DropDownStyle = ComboBoxStyle.DropDownList, TabIndex = TabIndex };
            QF並び順comboBox.Items.AddRange(new object[] {
                "名前(昇順)", "名前(降順)",
                "更新日時(昇順)", "更新日時(降順)",
                "拡張子(昇順)", "拡張子(降順)",
                "サイズ(昇順)", "サイズ(降順)",
                "作成日時(昇順)", "作成日時(降順)"
            });
            QF並び順comboBox.SelectedIndex = クイックファイルアクセスForm.QF並び順idx;
            Controls.Add(QF並び順comboBox);
            // The extra half row separates the combo group from the checkbox group below.
            Y += Y行幅 + Y行幅 / 2; TabIndex++;

            QFフルパス表示checkBox = new CheckBox() { Location = new System.Drawing.Point(X, Y), AutoSize = true, Text = "ルートフォルダをフルパスで表示する", Checked = クイックファイルアクセスForm.QFフルパス表示, TabIndex = TabIndex };
            Controls.Add(QFフルパス表示checkBox);
            Y += Y行幅; TabIndex++;

            QFPC表示checkBox = new CheckBox() { Location = new System.Drawing.Point(X, Y), AutoSize = true, Text = "ルートフォルダにPCを表示する", Checked = クイックファイルアクセスForm.QFPC表示, TabIndex = TabIndex };
            Controls.Add(QFPC表示checkBox);
            Y += Y行幅; TabIndex++;

            QFアイコン表示checkBox = new CheckBox() { Location = new System.Drawing.Point(X, Y), AutoSize = true, Text = "アイコンを表示する", Checked = クイックファイルアクセスForm.QFアイコン表示, TabIndex = TabIndex };
            Controls.Add(QFアイコン表示checkBox);
            Y += Y行幅; TabIndex++;

            QFフォルダ色checkBox = new CheckBox() { Location = new System.Drawing.Point(X, Y), AutoSize = true, Text = "フォルダの行には背景色をつける", Checked = クイックファイルアクセスForm.QFフォルダ色, TabIndex = TabIndex };
            Controls.Add(QFフォルダ色checkBox);
            Y += Y行幅; TabIndex++;

            QFスクロールバーを常に表示checkBox = new CheckBox() { Location = new System.Drawing.Point(X, Y), AutoSize = true, Text = "スクロールバーを常に表示する", Checked = クイックファイルアクセスForm.QFスクロールバーを常に表示, TabIndex = TabIndex };
            Controls.Add(QFスクロールバーを常に表示checkBox);
            Y += Y行幅; TabIndex++;

            QF複数列checkBox = new CheckBox() { Location = new System.Drawing.Point(X, Y), AutoSize = true, Text = "可能なら複数列で一覧表示する", Checked = クイックファイルアクセスForm.QF複数列, TabIndex = TabIndex };
            Controls.Add(QF複数列checkBox);
            Y += Y行幅 + Y行幅 / 2; TabIndex++;

            QFツールチップ表示checkBox = new CheckBox() { Location = new System.Drawing.Point(X, Y), AutoSize = true, Text = "列幅からはみ出すとき ツールチップで補足する", Checked = クイックファイルアクセスForm.QFツールチップ表示, TabIndex = TabIndex };
            Controls.Add(QFツールチップ表示checkBox);
            // Subscribed after Checked is set in the initializer, so no event fires here; the
            // explicit calls near the end of the constructor sync the enabled state instead.
            QFツールチップ表示checkBox.CheckedChanged += QFツールチップ表示checkBox_CheckedChanged;
            Y += Y行幅; TabIndex++;

            Controls.Add(new Label() { AutoSize = true, Location = new System.Drawing.Point(X, Y), Text = "ツールチップ表示時間（秒）" });
            QFチップ秒数comboBox = new ComboBox() { Location = new System.Drawing.Point(X2, Y - 4), Size = new System.Drawing.Size(comboBoxW, 20), DropDownStyle = ComboBoxStyle.DropDownList, TabIndex = TabIndex };
            for (int i = 1; i <= 10; i++) { QFチップ秒数comboBox.Items.Add(i); }
            QFチップ秒数comboBox.SelectedIndex = クイックファイルアクセスForm.QFチップ秒数idx;
            Controls.Add(QFチップ秒数comboBox);

            #endregion
            #region 右上画面

            // The right column starts 400 px to the right and back near the top, reusing the same
            // X/X2 offset pattern.
            X += 400; X2 = X + 170;
            Y = 20;
            TabIndex ++;

            QF拡張子非表示checkBox = new CheckBox() { Location = new System.Drawing.Point(X, Y), AutoSize = true, Text = "登録されている拡張子は表示しない", Checked = クイックファイルアクセスForm.QF拡張子非表示, TabIndex = TabIndex };
            Controls.Add(QF拡張子非表示checkBox);
            Y += Y行幅; TabIndex++;

            QF隠ファイル非表示checkBox = new CheckBox() { Location = new System.Drawing.Point(X, Y), AutoSize = true, Text = "隠しファイルや隠しフォルダを表示しない", Checked = クイックファイルアクセスForm.QF隠ファイル非表示, TabIndex = TabIndex };
            Controls.Add(QF隠ファイル非表示checkBox);
            Y += Y行幅; TabIndex++;

            QFシステムファイル非表示checkBox = new CheckBox() { Location = new System.Drawing.Point(X, Y), AutoSize = true, Text = "システムファイルを表示しない", Checked = クイックファイルアクセスForm.QFシステムファイル非表示, TabIndex = TabIndex };
            Controls.Add(QFシステムファイル非表示checkBox);
            Y += Y行幅 + Y行幅 / 2; TabIndex++;

            QF文字数制限checkBox = new CheckBox() { Location = new System.Drawing.Point(X, Y), AutoSize = true, Text = "長いフォルダ名やファイル名は省略表示する", Checked = クイックファイルアクセスForm.QF文字数制限, TabIndex = TabIndex };
            Controls.Add(QF文字数制限checkBox);
            QF文字数制限checkBox.CheckedChanged += QF文字数制限checkBox_CheckedChanged;
            Y += Y行幅; TabIndex++;

            Controls.Add(new Label() { AutoSize = true, Location = new System.Drawing.Point(X, Y), Text = "次の文字数以上なら省略表示" });
            QF最大文字数comboBox = new ComboBox() { Location = new System.Drawing.Point(X2, Y - 4), Size = new System.Drawing.Size(comboBoxW, 20), DropDownStyle = ComboBoxStyle.DropDownList, TabIndex = TabIndex };
            // Index = count - 10, so index 10 shows 20 characters.
            for (int i = 10; i <= 50; i++) { QF最大文字数comboBox.Items.Add(i); }
            QF最大文字数comboBox.SelectedIndex = クイックファイルアクセスForm.QF最大文字数idx;
            Controls.Add(QF最大文字数comboBox);
            Y += Y行幅; TabIndex++;

            Controls.Add(new Label() { AutoSize = true, Location = new System.Drawing.Point(X, Y), Text = "省略位置" });
            QF省略位置comboBox = new ComboBox() { Location = new System.Drawing.Point(X2, Y - 4), Size = new System.Drawing.Size(comboBoxW, 20), DropDownStyle = ComboBoxStyle.DropDownList, TabIndex = TabIndex };
            QF省略位置comboBox.Items.AddRange(new object[] { "末尾部分", "先頭部分", "中間部分" });
            QF省略位置comboBox.SelectedIndex = クイックファイルアクセスForm.QF省略位置idx;
            Controls.Add(QF省略位置comboBox);
            Y += Y行幅 + Y行幅 / 2; TabIndex++;

            QFフォルダ自動選択checkBox = new CheckBox() { Location = new System.Drawing.Point(X, Y), AutoSize = true, Text = "マウスホバーでフォルダを選択する（再右端の列を除く）", Checked = クイックファイルアクセスForm.QFフォルダ自動選択, TabIndex = TabIndex };
            Controls.Add(QFフォルダ自動選択checkBox);
            QFフォルダ自動選択checkBox.CheckedChanged += QFフォルダ自動選択checkBox_CheckedChanged;
            Y += Y行幅; TabIndex++;

            Controls.Add(new Label() { AutoSize = true, Location = new System.Drawing.Point(X, Y), Text = "次の秒数以上のホバーで選択" });
            QF選択判定comboBox = new ComboBox() { Location = new System.Drawing.Point(X2, Y - 4), Size = new System.Drawing.Size(comboBoxW, 20), DropDownStyle = ComboBoxStyle.DropDownList, TabIndex = TabIndex };
            // Steps of 0.2 from 0.0 up to 3.0 give 16 items, so index 3 shows 0.6 seconds.
            for (decimal j = 0.0M; j <= 3.0M; j += 0.2M) { QF選択判定comboBox.Items.Add(j); }
            QF選択判定comboBox.SelectedIndex = クイックファイルアクセスForm.QF選択判定idx;
            Controls.Add(QF選択判定comboBox);
            Y += Y行幅 + Y行幅 / 2;

            Controls.Add(new Label() { AutoSize = true, Location = new System.Drawing.Point(X, Y), Text = "再右端の列で 一つ上の階層へ戻るためのショートカットキー" });
            Y += Y行幅;
            // TabIndex is advanced twice here because the label above takes no tab stop; the
            // numbers stay increasing, which is all tab order needs.
            TabIndex++;
            TabIndex++;

            QF一つ上comboBox = new ComboBox() { Location = new System.Drawing.Point(X2, Y - 4), Size = new System.Drawing.Size(comboBoxW, 20), DropDownStyle = ComboBoxStyle.DropDownList, TabIndex = TabIndex };
            // The items come from the main form's shared array, so QF一つ上idx is an index into that
            // same array.
            QF一つ上comboBox.Items.AddRange(クイックファイルアクセスForm.QF一つ上選択肢);
            QF一つ上comboBox.SelectedIndex = クイックファイルアクセスForm.QF一つ上idx;
            Controls.Add(QF一つ上comboBox);
            Y += Y行幅;
            TabIndex++;

            QFクリックで最小化checkBox = new CheckBox() { Location = new System.Drawing.Point(X, Y), AutoSize = true, Text = "ファイルをクリックしたら最小化する（長押し時を除く）", Checked = クイックファイルアクセスForm.QFクリックで最小化, TabIndex = TabIndex };
            Controls.Add(QFクリックで最小化checkBox);
            Y += Y行幅; TabIndex++;

            QF最前面表示checkBox = new CheckBox() { Location = new System.Drawing.Point(X, Y), AutoSize = true, Text = "最前面に表示する", Checked = クイックファイルアクセスForm.QF最前面表示, TabIndex = TabIndex };
            Controls.Add(QF最前面表示checkBox);

            #endregion
            #region 左下画面

            X = 20; X2 = X + 170;
            // The grid section is placed below the left column's last combo rather than at a fixed
            // Y, so rows added above push it down.
            Y = QFチップ秒数comboBox.Location.Y + Y行幅 + 25;
            TabIndex++;

            Controls.Add(new Label() { AutoSize = true, Location = new System.Drawing.Point(X, Y), Text = "下の設定に従って、似た名前のフォルダやファイルを仮想フォルダにまとめることができます" });
            Y += Y行幅 - 5;
            TabIndex++;

            // Columns and styling are added in Load, not here, so the grid is empty until the form
            // loads.
            QF一覧dgv = new DataGridView() { Location = new System.Drawing.Point(X, Y), Size = new System.Drawing.Size(590, 123) };
            Controls.Add(QF一覧dgv);

            QF一覧dgv.CellPainting += 共通関数.行番号を描写_CellPainting;
            QF一覧dgv.DefaultValuesNeeded += QF一覧dgv_DefaultValuesNeeded;
            QF一覧dgv.SelectionChanged += QF一覧dgv_SelectionChanged;
            // These three calls bring the dependent combos' Enabled state in line with the initial
            // checkbox values; sender and e are unused, so null is passed.
            QF文字数制限checkBox_CheckedChanged(null, null);
            QFツールチップ表示checkBox_CheckedChanged(null, null);
            QFフォルダ自動選択checkBox_CheckedChanged(null, null);
            TabIndex++;

            #endregion
            #region 画面幅の調整

            // ClientSize must be set before the buttons below, because their positions are
            // computed from Width and Height, which include the border and title bar.
            ClientSize = new System.Drawing.Size(750, 520);

            #endregion
            #region 左下画面ボタン・右下画面ボタン

            // The three row buttons stack 38 px apart at the right edge, beside the grid; the
            // bottom row of buttons sits 84 px above the outer bottom edge.
            QF一つ上button = new Button() { Location = new System.Drawing.Point(Width - 145, Height - 222), Size = buttonSize, Text = "選択した行を\r\n一つ上へ", TabIndex = TabIndex };
            QF一つ上button.Click += QF一つ上button_Click;
            Controls.Add(QF一つ上button);
            TabIndex++;

            QF一つ下button = new Button() { Location = new System.Drawing.Point(Width - 145, Height - 184), Size = buttonSize, Text = "選択した行を\r\n一つ下へ", TabIndex = TabIndex };
            QF一つ下button.Click += QF一つ下button_Click;
            Controls.Add(QF一つ下button);
            TabIndex++;

            QF削除button = new Button() { Location = new System.Drawing.Point(Width - 145, Height - 146), Size = buttonSize, Text = "選択した行を\r\n削除", TabIndex = TabIndex };
            QF削除button.Click += QF削除button_Click;
            Controls.Add(QF削除button);
            TabIndex++;

            初期化button = new Button() { Location = new System.Drawing.Point(Width - 430, Height - 84), Size = buttonSize, TabIndex = TabIndex, Text = "初期化" };
            Controls.Add(初期化button);
            TabIndex++;

            OKbutton = new Button() { Location = new System.Drawing.Point(Width - 270, Height - 84), Size = buttonSize, TabIndex = TabIndex, Text = "OK" };
            Controls.Add(OKbutton);
            TabIndex++;

            // DialogResult.Cancel lets this button close the dialog without any handler, leaving
            // the statics untouched.
            キャンセルbutton = new Button() { Location = new System.Drawing.Point(Width - 145, Height - 84), Size = buttonSize, DialogResult = DialogResult.Cancel, TabIndex = TabIndex, Text = "キャンセル" };
            Controls.Add(キャンセルbutton);

            #endregion

            // With these set, Enter triggers OKbutton_Click and Esc triggers the cancel button.
            AcceptButton = OKbutton;
            CancelButton = キャンセルbutton;

            AutoScaleMode = AutoScaleMode.Font;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            if (プログラム.アプリアイコン != null) { Icon = プログラム.アプリアイコン; }
            Text = " 設定";
            // The dialog follows the current topmost setting, not the unsaved checkbox.
            TopMost = クイックファイルアクセスForm.QF最前面表示;

            // These handlers are detached again in Dispose, so any handler added here must also be
            // removed there.
            初期化button.Click += 初期化button_Click;
            OKbutton.Click += OKbutton_Click;
            Load += 設定Dialog_Load;
            FormClosing += 設定Dialog_FormClosing;

            ResumeLayout(false);
        }
        /// <summary>
        /// Closing the form by any route disposes it, so the dialog cannot be shown again after it
        /// closes.
        /// </summary>
        private void 設定Dialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            Dispose();
        }
        /// <summary>
        /// Detaches the handlers, disposes the child controls, then calls the base Dispose; any
        /// exception is swallowed so closing still completes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                QF一覧dgv.CellPainting -= 共通関数.行番号を描写_CellPainting;
                QF一覧dgv.DefaultValuesNeeded -= QF一覧dgv_DefaultValuesNeeded;
                QF一覧dgv.SelectionChanged -= QF一覧dgv_SelectionChanged;

                QF一つ上button.Click -= QF一つ上button_Click;
                QF一つ下button.Click -= QF一つ下button_Click;
                QF削除button.Click -= QF削除button_Click;
                初期化button.Click -= 初期化button_Click;
                OKbutton.Click -= OKbutton_Click;
                Load -= 設定Dialog_Load;
                FormClosing -= 設定Dialog_FormClosing;

                // Walks backwards because disposing a child control removes it from Controls,
                // which would shift the indices in a forward loop.
                for (int i = Controls.Count - 1; 0 <= i; i--) { Controls[i]?.Dispose(); }
                base.Dispose(disposing);
            }
            catch { }
        }

        /// <summary>
        /// Configures the grid's five columns and styles, then fills it; both try blocks swallow
        /// errors, so a failure here leaves a partly built grid.
        /// </summary>
        private void 設定Dialog_Load(object sender, System.EventArgs e)
        {
            try
            {
                try
                {
                    QF一覧dgv.AllowUserToResizeColumns = false;
                    QF一覧dgv.AllowUserToResizeRows = false;
                    QF一覧dgv.BackgroundColor = System.Drawing.Color.WhiteSmoke;
                    QF一覧dgv.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
                    QF一覧dgv.ColumnHeadersVisible = false;
                    QF一覧dgv.EditMode = DataGridViewEditMode.EditOnEnter;
                    QF一覧dgv.EnableHeadersVisualStyles = false;
                    QF一覧dgv.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
                    QF一覧dgv.MultiSelect = false;

                    // Must run before まとめlistをdgvにセット, which reads 最低数選択肢[8] and indexes it with
                    // stored 最低数idx values.
                    for (int i = 0; i < 最低数選択肢.Length; i++) { 最低数選択肢[i] = (i + 2).ToString(); }

                    // Column 0 is the free-text phrase; columns 1 to 3 are combos bound to the
                    // option arrays, and column 4 is fixed read-only text, which is why the move
                    // buttons swap only the first four cells.
                    QF一覧dgv.Columns.Add(new DataGridViewTextBoxColumn() { Width = 204 });

                    var column = new DataGridViewComboBoxColumn() { Width = 76 };
                    column.Items.AddRange(位置選択肢);
                    QF一覧dgv.Columns.Add(column);

                    var column2 = new DataGridViewComboBoxColumn() { Width = 118 };
                    column2.Items.AddRange(適用選択肢);
                    QF一覧dgv.Columns.Add(column2);

                    // The combo cells accept only values in their Items list, so any value written
                    // into this column must be one of the 最低数選択肢 strings.
                    var column3 = new DataGridViewComboBoxColumn() { Width = 50 };
                    column3.Items.AddRange(最低数選択肢);
                    QF一覧dgv.Columns.Add(column3);

                    QF一覧dgv.Columns.Add(new DataGridViewTextBoxColumn() { Width = 80, ReadOnly = true });

                    QF一覧dgv.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    foreach (DataGridViewColumn col in QF一覧dgv.Columns) { col.DefaultCellStyle.BackColor = System.Drawing.Color.WhiteSmoke; }
                    QF一覧dgv.TopLeftHeaderCell.Value = "";
                    共通関数.DataGridViewのソート不可(QF一覧dgv);
                    共通関数.DataGridViewのnullを置換(QF一覧dgv);

                    QF一覧dgv.ColumnHeadersDefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
                    QF一覧dgv.ColumnHeadersDefaultCellStyle.SelectionBackColor = System.Drawing.ColorTranslator.FromHtml("#91caf2");
                    QF一覧dgv.RowHeadersDefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
                    QF一覧dgv.RowHeadersDefaultCellStyle.SelectionBackColor = System.Drawing.ColorTranslator.FromHtml("#91caf2");
                    QF一覧dgv.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
                    QF一覧dgv.DefaultCellStyle.SelectionBackColor = System.Drawing.ColorTranslator.FromHtml("#91caf2");

                    // false keeps the saved rules; 初期化 passes true for blank rows.
                    まとめlistをdgvにセット(false);
                }
                catch { }
            }
            catch { }
        }

        /// <summary>
        /// The seconds combo only matters when tooltips are on, so it is greyed out otherwise; 344
        /// and 349 do the same for their own dependent combos.
        /// </summary>
        private void QFツールチップ表示checkBox_CheckedChanged(object sender, System.EventArgs e)
        {
            QFチップ秒数comboBox.Enabled = QFツールチップ表示checkBox.Checked;
        }
        private void QF文字数制限checkBox_CheckedChanged(object sender, System.EventArgs e)
        {
            QF最大文字数comboBox.Enabled = QF文字数制限checkBox.Checked;
            QF省略位置comboBox.Enabled = QF文字数制限checkBox.Checked;
        }
        private void QFフォルダ自動選択checkBox_CheckedChanged(object sender, System.EventArgs e)
        {
            QF選択判定comboBox.Enabled = QFフォルダ自動選択checkBox.Checked;
        }
        /// <summary>
        /// Rebuilds every row with default values, then overwrites the first rows with saved rules
        /// unless 初期化 is true.
        /// </summary>
        private void まとめlistをdgvにセット(bool 初期化)
        {
            try
            {
                QF一覧dgv.Rows.Clear();
                // The grid always has at least 99 rows, or more if more rules were saved; for
                // example, 3 saved rules give 99 rows, and the first 3 are filled.
                int Count = System.Math.Max(99, クイックファイルアクセスForm.QFまとめlist.Count);
                if (初期化) { Count = 99; } // 初期化時は数の制限を解除して空行多数をdgvにセットする。

                System.Windows.Forms.DataGridViewRow[] rows = new System.Windows.Forms.DataGridViewRow[Count];
                for (int i = 0; i < Count; i++)
                {
                    // The defaults are an empty phrase, "から始まる", "ファイルが", "10", and the fixed
                    // suffix text; the delete handler and DefaultValuesNeeded use the same
                    // defaults.
                    object[] セルの値 = new object[] { "", 位置選択肢[0], 適用選択肢[1], 最低数選択肢[8], "個以上あるとき" };
                    var row = new System.Windows.Forms.DataGridViewRow() { Height = 20 };
                    // CreateCells uses the grid's column template, so the columns must already
                    // exist; this is why the grid is filled from Load.
                    row.CreateCells(QF一覧dgv);
                    row.SetValues(セルの値);
                    rows[i] = row;
                }
                QF一覧dgv.Rows.AddRange(rows);

                // Clearing the current cell and the selection leaves no row selected, so the
                // SelectionChanged call below disables all three row buttons.
                QF一覧dgv.CurrentCell = null;
                QF一覧dgv.ClearSelection();
                if (!初期化)
                {
                    for (int i = 0; i < クイックファイルアクセスForm.QFまとめlist.Count; i++)
                    {
                        QF一覧dgv[0, i].Value = クイックファイルアクセスForm.QFまとめlist[i].語句;
                        // Stored indices go straight into the option arrays; for example, 最低数idx 8
                        // shows "10".
                        QF一覧dgv[1, i].Value = 位置選択肢[クイックファイルアクセスForm.QFまとめlist[i].位置idx];
                        QF一覧dgv[2, i].Value = 適用選択肢[クイックファイルアクセスForm.QFまとめlist[i].適用idx];
                        QF一覧dgv[3, i].Value = 最低数選択肢[クイックファイルアクセスForm.QFまとめlist[i].最低数idx];
                    }
                }
                QF一覧dgv_SelectionChanged(null, null);
            }
            catch { }
        }
        /// <summary>
        /// Swaps the selected row's first four cells with the row above, then selects the row above
        /// so the selection moves with the data.
        /// </summary>
        private void QF一つ上button_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The scroll position is saved first because changing the values and the selection
                // can scroll the grid.
                表示中の最初の行idx = QF一覧dgv.FirstDisplayedScrollingRowIndex;
                int rowIndex = QF一覧dgv.SelectedRows[0].Index;
                // If the row above is off screen, the view is scrolled up one row so the moved
                // entry stays visible.
                if (!QF一覧dgv.Rows[rowIndex - 1].Displayed) { 表示中の最初の行idx--; } // ⭐ 移動して表示がずれるとき 一つ上の行が表示される方向へ。

                object[] 退避値 = new object[4];
                for (int i = 0; i < 4; i++)
                {
                    退避値[i] = QF一覧dgv[i, rowIndex - 1].Value;
                    QF一覧dgv[i, rowIndex - 1].Value = QF一覧dgv[i, rowIndex].Value;
                    QF一覧dgv[i, rowIndex].Value = 退避値[i];
                }
                // Selecting the row above fires SelectionChanged, which disables this button once
                // row 0 is reached.
                QF一覧dgv.Rows[rowIndex - 1].Selected = true;

                // Restores the view, possibly adjusted by one row, so the grid does not jump after
                // the swap.
                QF一覧dgv.FirstDisplayedScrollingRowIndex = 表示中の最初の行idx;
            }
            catch { }
        }
        /// <summary>
        /// Mirror of the move-up handler, swapping with the row below and scrolling down one row if
        /// that row is hidden.
        /// </summary>
        private void QF一つ下button_Click(object sender, System.EventArgs e)
        {
            try
            {
                表示中の最初の行idx = QF一覧dgv.FirstDisplayedScrollingRowIndex;
                int rowIndex = QF一覧dgv.SelectedRows[0].Index;
                if (!QF一覧dgv.Rows[rowIndex + 1].Displayed) { 表示中の最初の行idx++; } // ⭐ 移動して表示がずれるとき 一つ下の行が表示される方向へ。

                object[] 退避値 = new object[4];
                for (int i = 0; i < 4; i++)
                {
                    退避値[i] = QF一覧dgv[i, rowIndex + 1].Value;
                    QF一覧dgv[i, rowIndex + 1].Value = QF一覧dgv[i, rowIndex].Value;
                    QF一覧dgv[i, rowIndex].Value = 退避値[i];
                }
                QF一覧dgv.Rows[rowIndex + 1].Selected = true;

                QF一覧dgv.FirstDisplayedScrollingRowIndex = 表示中の最初の行idx;
            }
            catch { }
        }
        /// <summary>
        /// Deletes by shifting values rather than removing a row, so the row count stays fixed; for
        /// example, with rows A,B,C, deleting B puts C into row 1 and later rows up by one.
        /// </summary>
        private void QF削除button_Click(object sender, System.EventArgs e)
        {
            try
            {
                表示中の最初の行idx = QF一覧dgv.FirstDisplayedScrollingRowIndex;
                int rowIndex = QF一覧dgv.SelectedRows[0].Index;

                // Each row from the selected one to the next-to-last takes the values of the row
                // below it, so the entries keep their order.
                for (int j = rowIndex; j < (QF一覧dgv.RowCount - 1); j++)
                {
                    for (int i = 0; i < 4; i++) { QF一覧dgv[i, j].Value = QF一覧dgv[i, j + 1].Value; }
                }
                // The last row is then reset to the same defaults used when the grid is filled.
                QF一覧dgv[0, QF一覧dgv.RowCount - 1].Value = "";
                QF一覧dgv[1, QF一覧dgv.RowCount - 1].Value = 位置選択肢[0];
                QF一覧dgv[2, QF一覧dgv.RowCount - 1].Value = 適用選択肢[1];
                QF一覧dgv[3, QF一覧dgv.RowCount - 1].Value = 最低数選択肢[8];
                QF一覧dgv[4, QF一覧dgv.RowCount - 1].Value = "個以上あるとき";

                // The same index is selected again, so after the shift it now holds the next entry
                // and repeated deletes work on one spot.
                if (0 <= rowIndex)
                {
                    if (rowIndex < QF一覧dgv.RowCount)
                    { QF一覧dgv.Rows[rowIndex].Selected = true; }
                    else if (rowIndex - 1 < QF一覧dgv.RowCount)
                    { QF一覧dgv.Rows[rowIndex - 1].Selected = true; }
                }

                QF一覧dgv.FirstDisplayedScrollingRowIndex = 表示中の最初の行idx;
            }
            catch { }
        }
        /// <summary>
        /// Fills the cells the grid supplies when the user starts a new row, using the same
        /// defaults as the other rows.
        /// </summary>
        private void QF一覧dgv_DefaultValuesNeeded(object sender, System.Windows.Forms.DataGridViewRowEventArgs e)
        {
            try
            { // 最終行により補充される行をきれいにする。
                e.Row.Cells[0].Value = "";
                e.Row.Cells[1].Value = 位置選択肢[0];
                e.Row.Cells[2].Value = 適用選択肢[1];
                e.Row.Cells[3].Value = 最低数選択肢[8];
                e.Row.Cells[4].Value = "個以上あるとき";
            }
            catch { }
        }
        /// <summary>
        /// Move-up needs a row above (index &gt; 0), move-down needs a row below (index &lt;
        /// RowCount - 1), and delete needs any selected row.
        /// </summary>
        private void QF一覧dgv_SelectionChanged(object sender, System.EventArgs e)
        {
            try
            {
                QF一つ上button.Enabled = (0 < QF一覧dgv.SelectedRows.Count) && (0 < QF一覧dgv.SelectedRows[0].Index);
                QF一つ下button.Enabled = (0 < QF一覧dgv.SelectedRows.Count) && (QF一覧dgv.SelectedRows[0].Index < (QF一覧dgv.RowCount - 1));
                QF削除button.Enabled = 0 < QF一覧dgv.SelectedRows.Count;
            }
            catch { }
        }

        /// <summary>
        /// Resets only the controls; the shared settings change only if OK is then clicked. Setting
        /// Checked fires the CheckedChanged handlers, so the dependent combos' Enabled state
        /// follows.
        /// </summary>
        private void 初期化button_Click(object sender, System.EventArgs e)
        {
            try
            { // プロパティを既定値に戻す。
                // Indices, not values: 5 columns, 20 px rows, 9.0 pt text.
                QF列数comboBox.SelectedIndex = 3;
                QF行の高さcomboBox.SelectedIndex = 10;
                QF文字サイズcomboBox.SelectedIndex = 10;
                QF並び順comboBox.SelectedIndex = 0;

                QFフルパス表示checkBox.Checked = false;
                QFPC表示checkBox.Checked = true;
                QFアイコン表示checkBox.Checked = true;
                QFフォルダ色checkBox.Checked = false;
                QFスクロールバーを常に表示checkBox.Checked = true;
                QF複数列checkBox.Checked = true;

                QFツールチップ表示checkBox.Checked = true;
                // Index 1 is 2 seconds; below, index 10 is 20 characters and index 3 is 0.6
                // seconds.
                QFチップ秒数comboBox.SelectedIndex = 1;

                QF拡張子非表示checkBox.Checked = true;
                QF隠ファイル非表示checkBox.Checked = true;
                QFシステムファイル非表示checkBox.Checked = true;

                QF文字数制限checkBox.Checked = false;
                QF最大文字数comboBox.SelectedIndex = 10;
                QF省略位置comboBox.SelectedIndex = 0;
                QFフォルダ自動選択checkBox.Checked = true;
                QF選択判定comboBox.SelectedIndex = 3;

                QF最前面表示checkBox.Checked = false;
                QFクリックで最小化checkBox.Checked = false;

                QF一つ上comboBox.SelectedIndex = 0;

                // true gives exactly 99 blank rows and drops every grouping rule.
                まとめlistをdgvにセット(true);
            }
            catch { }
        }
        /// <summary>
        /// Copies every control back to the shared settings, rebuilds the rule list from the grid,
        /// and then sets DialogResult.
        /// </summary>
        private void OKbutton_Click(object sender, System.EventArgs e)
        {
            // Searches both option arrays, which share no strings, so one helper serves the
            // position and the target columns; for example, "ファイルが" gives 1 and any unknown text
            // gives 0.
            int 選択肢をidxに変換(string 選択肢)
            {
                try
                {
                    for (int i = 0; i < 位置選択肢.Length; i++) { if (選択肢 == 位置選択肢[i]) { return i; } }
                    for (int i = 0; i < 適用選択肢.Length; i++) { if (選択肢 == 適用選択肢[i]) { return i; } }
                }
                catch { }
                return 0;
            }

            // An exception partway through leaves the earlier settings already written, and
            // DialogResult is still set to OK after the catch.
            try
            {
                クイックファイルアクセスForm.QF列数idx = QF列数comboBox.SelectedIndex;
                クイックファイルアクセスForm.QF行の高さidx = QF行の高さcomboBox.SelectedIndex;
                クイックファイルアクセスForm.QF文字サイズidx = QF文字サイズcomboBox.SelectedIndex;
                クイックファイルアクセスForm.QF並び順idx = QF並び順comboBox.SelectedIndex;

                クイックファイルアクセスForm.QFフルパス表示 = QFフルパス表示checkBox.Checked;
                クイックファイルアクセスForm.QFPC表示 = QFPC表示checkBox.Checked;
                クイックファイルアクセスForm.QFアイコン表示 = QFアイコン表示checkBox.Checked;
                クイックファイルアクセスForm.QFフォルダ色 = QFフォルダ色checkBox.Checked;
                クイックファイルアクセスForm.QFスクロールバーを常に表示 = QFスクロールバーを常に表示checkBox.Checked;
                クイックファイルアクセスForm.QF複数列 = QF複数列checkBox.Checked;

                クイックファイルアクセスForm.QFツールチップ表示 = QFツールチップ表示checkBox.Checked;
                クイックファイルアクセスForm.QFチップ秒数idx = QFチップ秒数comboBox.SelectedIndex;

                クイックファイルアクセスForm.QF拡張子非表示 = QF拡張子非表示checkBox.Checked;
                クイックファイルアクセスForm.QF隠ファイル非表示 = QF隠ファイル非表示checkBox.Checked;
                クイックファイルアクセスForm.QFシステムファイル非表示 = QFシステムファイル非表示checkBox.Checked;

                クイックファイルアクセスForm.QF文字数制限 = QF文字数制限checkBox.Checked;
                クイックファイルアクセスForm.QF最大文字数idx = QF最大文字数comboBox.SelectedIndex;
                クイックファイルアクセスForm.QF省略位置idx = QF省略位置comboBox.SelectedIndex;
                クイックファイルアクセスForm.QFフォルダ自動選択 = QFフォルダ自動選択checkBox.Checked;
                クイックファイルアクセスForm.QF選択判定idx = QF選択判定comboBox.SelectedIndex;

                クイックファイルアクセスForm.QF一つ上idx = QF一つ上comboBox.SelectedIndex;

                クイックファイルアクセスForm.QF最前面表示 = QF最前面表示checkBox.Checked;
                クイックファイルアクセスForm.QFクリックで最小化 = QFクリックで最小化checkBox.Checked;

                // The list is replaced, not cleared, so any code holding the old list keeps its
                // old contents.
                クイックファイルアクセスForm.QFまとめlist = new System.Collections.Generic.List<クイックファイルアクセスForm.QFまとめ>();
                // 通番 counts only the rules actually added, so the entries are numbered 0, 1, 2...
                // with no gaps for blank rows.
                int 通番 = 0;
                string 語句, 方向, 適用;
                int 最低数idx;
                for (int i = 0; i < QF一覧dgv.Rows.Count; i++)
                {
                    if ((QF一覧dgv[0, i].Value != null) && (QF一覧dgv[0, i].Value.ToString() != null))
                    {
                        語句 = QF一覧dgv[0, i].Value.ToString();
                        方向 = QF一覧dgv[1, i].Value.ToString();
                        適用 = QF一覧dgv[2, i].Value.ToString();
                        // Reverses the "i+2" labels from Load; "10" gives 8.
                        最低数idx = (int.Parse(QF一覧dgv[3, i].Value.ToString()) - 2);

                        // Rows with an empty phrase are skipped; the blank padding rows are
                        // dropped this way.
                        if (0 < 語句.Length)
                        {
                            クイックファイルアクセスForm.QFまとめlist.Add(new クイックファイルアクセスForm.QFまとめ() { 語句 = 語句, 位置idx = 選択肢をidxに変換(方向), 適用idx = 選択肢をidxに変換(適用), 最低数idx = 最低数idx, 通番 = 通番 });
                            通番++;
                        }
                    }
                }
            }
            catch { }
            // The dialog closes only after the controls are stored: closing disposes them (and, on
            // Mono, setting DialogResult closes the dialog at once).
            DialogResult = DialogResult.OK;
        }
    }
}
