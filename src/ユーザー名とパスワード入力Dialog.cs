/*
 * Asks for a user name and password in a fixed topmost dialog and, when OK is clicked, leaves the
 * entered values in static fields on クイックファイルアクセスForm. The user name box starts with
 * Environment.UserName. The password box is masked from Load onward and can be unmasked with the
 * check box. OK stays disabled until the password box contains text. OK and Cancel carry
 * DialogResult values, so a modal caller learns which was pressed from the result, while the
 * strings arrive through the shared fields.
 */
using System;
using System.Windows.Forms;

namespace QuickFileAccess
{
    internal class ユーザー名とパスワード入力Dialog : Form
    {
        private readonly Label 説明1label;
        private readonly Label ユーザー名label;
        private readonly Label パスワードlabel;
        private readonly TextBox ユーザー名textBox;
        private readonly TextBox パスワードtextBox;
        private readonly Label 説明2label;
        private readonly CheckBox パスワードを表示checkBox;
        private readonly Button OKbutton;
        private readonly Button キャンセルbutton;

        internal ユーザー名とパスワード入力Dialog()
        {
            説明1label = new Label
            {
                AutoSize = true,
                Location = new System.Drawing.Point(24, 21),
                Text = "続行するには ユーザー名とパスワードの入力が必要です。"
            };
            ユーザー名label = new Label
            {
                AutoSize = true,
                Location = new System.Drawing.Point(24, 57),
                Text = "ユーザー名"
            };
            パスワードlabel = new Label
            {
                AutoSize = true,
                Location = new System.Drawing.Point(24, 93),
                Text = "パスワード"
            };
            ユーザー名textBox = new TextBox
            {
                Location = new System.Drawing.Point(96, 53),
                Size = new System.Drawing.Size(274, 19),
                TabIndex = 0
            };
            パスワードtextBox = new TextBox
            {
                Location = new System.Drawing.Point(96, 89),
                Size = new System.Drawing.Size(274, 19),
                TabIndex = 1
            };
            説明2label = new Label
            {
                AutoSize = true,
                Location = new System.Drawing.Point(43, 159),
                Text = "※ パスワードを設定していないユーザーアカウントは 使用できません。"
            };
            パスワードを表示checkBox = new CheckBox
            {
                AutoSize = true,
                Location = new System.Drawing.Point(266, 124),
                Size = new System.Drawing.Size(104, 16),
                TabIndex = 2,
                Text = "パスワードを表示"
            };
            // Starts disabled; パスワードtextBox_TextChanged enables it only while the password is
            // non-empty, in line with the note that accounts without a password cannot be used.
            OKbutton = new Button
            {
                Anchor = AnchorStyles.Bottom | AnchorStyles.Right,
                DialogResult = System.Windows.Forms.DialogResult.OK,
                Enabled = false,
                Location = new System.Drawing.Point(140, 202),
                Size = new System.Drawing.Size(120, 30),
                TabIndex = 3,
                Text = "OK"
            };
            キャンセルbutton = new Button
            {
                Anchor = AnchorStyles.Bottom | AnchorStyles.Right,
                DialogResult = System.Windows.Forms.DialogResult.Cancel,
                Location = new System.Drawing.Point(266, 202),
                Size = new System.Drawing.Size(120, 30),
                TabIndex = 4,
                Text = "キャンセル"
            };
            SuspendLayout();
            AcceptButton = OKbutton;
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = キャンセルbutton;
            ClientSize = new System.Drawing.Size(398, 244);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            TopMost = true;
            Text = "ユーザー名とパスワードの入力";
            Controls.Add(説明1label);
            Controls.Add(ユーザー名label);
            Controls.Add(ユーザー名textBox);
            Controls.Add(パスワードlabel);
            Controls.Add(パスワードtextBox);
            Controls.Add(パスワードを表示checkBox);
            Controls.Add(説明2label);
            Controls.Add(OKbutton);
            Controls.Add(キャンセルbutton);
            パスワードtextBox.TextChanged += パスワードtextBox_TextChanged;
            パスワードを表示checkBox.CheckedChanged += パスワードを表示checkBox_CheckedChanged;
            OKbutton.Click += OKbutton_Click;
            キャンセルbutton.Click += キャンセルbutton_Click;
            FormClosing += ユーザー名とパスワード入力Dialog_FormClosing;
            Load += ユーザー名とパスワード入力Dialog_Load;
            // Activation and raising when the dialog is first shown are handled by a shared
            // handler in 共通関数.
            Shown += 共通関数.表示時にアクティブ化と最前面化;
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// 破棄 オブジェクトを破棄
        /// </summary>
        /// <param name="disposing">マネージド オブジェクトを破棄する場合は true、しない場合は false</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Each control is disposed through its field, then the base form; any exception is
                // swallowed, so Dispose never throws.
                説明1label.Dispose();
                ユーザー名label.Dispose();
                パスワードlabel.Dispose();
                ユーザー名textBox.Dispose();
                パスワードtextBox.Dispose();
                説明2label.Dispose();
                パスワードを表示checkBox.Dispose();
                OKbutton.Dispose();
                キャンセルbutton.Dispose();
                base.Dispose(disposing);
            }
            catch
            {
            }
        }

        private void ユーザー名とパスワード入力Dialog_Load(object sender, EventArgs e)
        {
            try
            {
                // Placed 20 pixels up and left of the cursor before 共通関数.フォームの調整位置を取得 adjusts the
                // point for this form.
                Location = 共通関数.フォームの調整位置を取得(Cursor.Position.X - 20, Cursor.Position.Y - 20, this);
                ユーザー名textBox.Text = Environment.UserName;
                // Masking is switched on here, not in the constructor; from then on the check box
                // toggles it.
                パスワードtextBox.UseSystemPasswordChar = true;
            }
            catch
            {
            }
        }

        private void パスワードを表示checkBox_CheckedChanged(object sender, EventArgs e)
        {
            // When checked, the password shows as plain text; when unchecked, it is masked again.
            パスワードtextBox.UseSystemPasswordChar = !
                パスワードを表示checkBox.Checked;
        }

        private void パスワードtextBox_TextChanged(object sender, EventArgs e)
        {
            // Any text change, including clearing the box, reruns this check, so an emptied
            // password disables OK again.
            OKbutton.Enabled = 0 < パスワードtextBox.Text.Length;
        }

        private void キャンセルbutton_Click(object? sender, EventArgs? e)
        {
        }

        private void ユーザー名とパスワード入力Dialog_FormClosing(object? sender, FormClosingEventArgs? e)
        {
            // Only closes the user starts are routed to the cancel handler; closes with any other
            // reason skip it.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                キャンセルbutton_Click(null, null);
            }
        }

        private void OKbutton_Click(object? sender, EventArgs? e)
        {
            // Both values are stored exactly as typed, without trimming, on every OK click; the
            // cancel path writes nothing to these fields.
            クイックファイルアクセスForm.入力されたユーザー名 = ユーザー名textBox.Text;
            クイックファイルアクセスForm.入力されたパスワード = パスワードtextBox.Text;
        }
    }
}
