/*
 * Builds a message box whose icon, sound, button set, captions and optional check box are chosen
 * through properties set before it is shown. Load applies those properties. It registers the
 * window handle in a shared field, draws the icon onto a 32x32 bitmap and maps MessageBoxButtons
 * to up to three buttons with DialogResult values. It then calls ボタンの配置 to size the window and
 * place the buttons. FormClosing hands the check box state and window position back through static
 * fields on クイックファイルアクセスForm, clears the handle and disposes the form. A set 連続メッセージボックス flag
 * makes the next box reuse the stored position, and every close clears that flag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuickFileAccess
{
    internal class メッセージボックスDialog : Form
    {
        private readonly PictureBox アイコンpictureBox;
        /// <summary>
        /// Drawn on in Load and displayed by アイコンpictureBox; Dispose releases it after the
        /// controls.
        /// </summary>
        private readonly Bitmap ビットマップ;
        private readonly Label メッセージlabel;
        /// <summary>
        /// Hidden unless チェックボックスのタイトル is non-empty; its Checked state is copied out when the form
        /// closes.
        /// </summary>
        private readonly CheckBox チェックボックス;
        /// <summary>
        /// The three buttons fill from the right: one-button sets use only button3, two-button sets
        /// use button2 and button3, and three-button sets use all of them.
        /// </summary>
        private readonly Button button1;
        private readonly Button button2;
        private readonly Button button3;
        private readonly Timer 最前面化タイマー;

        /// <summary>
        /// These properties are read only in Load, so they must be set before the form loads;
        /// changes made afterwards do not reach the shown box.
        /// </summary>
        internal MessageBoxButtons ボタン { get; set; }
        internal MessageBoxIcon アイコン { get; set; }
        internal string メッセージ { get; set; } = "";
        internal string タイトル { get; set; } = "";
        /// <summary>
        /// An empty string keeps the check box hidden and makes the window 20 pixels shorter.
        /// </summary>
        internal string チェックボックスのタイトル { get; set; } = "";
        /// <summary>
        /// A non-empty value replaces the caption chosen from ボタン for the matching button; null or
        /// empty keeps the default caption.
        /// </summary>
        internal string ボタンテキスト1 { get; set; } = "";
        internal string ボタンテキスト2 { get; set; } = "";
        internal string ボタンテキスト3 { get; set; } = "";

        internal メッセージボックスDialog()
        {
            SuspendLayout();
            //
            // アイコンpictureBox
            //
            アイコンpictureBox = new()
            {
                Location = new Point(28, 28),
                Size = new Size(32, 32),
                TabIndex = 0
            };
            Controls.Add(アイコンpictureBox);
            ビットマップ = new(32, 32);
            //
            // メッセージlabel
            //
            メッセージlabel = new()
            {
                Location = new Point(84, 32),
                MaximumSize = new Size(280, 0),
                AutoSize = true,
                TabIndex = 1
            };
            Controls.Add(メッセージlabel);
            //
            // チェックボックス
            //
            チェックボックス = new()
            {
                AutoSize = true,
                Visible = false,
                TabIndex = 2
            };
            Controls.Add(チェックボックス);
            //
            // button1
            //
            button1 = new()
            {
                Size = new Size(110, 32),
                TabIndex = 101
            };
            Controls.Add(button1);
            //
            // button2
            //
            button2 = new()
            {
                Size = new Size(110, 32),
                TabIndex = 102
            };
            Controls.Add(button2);
            //
            // button3
            //
            button3 = new()
            {
                Size = new Size(110, 32),
                TabIndex = 103
            };
            Controls.Add(button3);
            //
            // 最前面化タイマー
            //
            最前面化タイマー = new() { Interval = 2000 };
            最前面化タイマー.Tick += 最前面化タイマー_Tick;
            //
            // メッセージボックスDialog
            //
            TopMost = true;
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(386, 178);
            // With no control box, the title bar shows no close button, so the visible buttons are
            // the normal way to close the box.
            ControlBox = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Text = プログラム.アプリ名 + " のメッセージ";
            Load += メッセージボックスDialog_Load;
            Shown += メッセージボックスDialog_Shown;
            FormClosing += メッセージボックスDialog_FormClosing;
            ResumeLayout(false);
        }

        /// <summary>
        /// 破棄 オブジェクトを破棄
        /// </summary>
        /// <param name="disposing">マネージド オブジェクトを破棄する場合は true、しない場合は false</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                最前面化タイマー.Tick -= 最前面化タイマー_Tick;
                最前面化タイマー.Dispose();
                // Children are disposed in reverse because disposing a child removes it from
                // Controls.
                for (int i = Controls.Count - 1; 0 <= i; i--) { Controls[i]?.Dispose(); }
                // The bitmap is released after the picture box that displays it.
                ビットマップ.Dispose();
                base.Dispose(disposing);
            }
            catch
            {
            }
        }

        private void メッセージボックスDialog_Load(object sender, EventArgs e)
        {
            try
            {
                // Holds this window's handle in a shared field while the box is open; FormClosing
                // resets it to zero.
                クイックファイルアクセスForm.メッセージボックスdialogのハンドル = Handle;
                メッセージlabel.Text = メッセージ;
                // A caption equal to the bare app name gets " のメッセージ" appended, matching the
                // constructor's default caption; any other caption is used as given.
                if (タイトル == プログラム.アプリ名)
                {
                    タイトル += " のメッセージ";
                }
                Text = タイトル;
                if (0 < チェックボックスのタイトル.Length)
                {
                    チェックボックス.Text = チェックボックスのタイトル;
                    チェックボックス.Visible = true;
                }
                using (Graphics g = Graphics.FromImage(ビットマップ))
                {
                    // MessageBoxIcon.Error, Hand and Stop share one value, as do Warning and
                    // Exclamation, and Asterisk and Information. The first matching branch in this
                    // chain therefore decides the drawn icon, the sound and the window icon.
                    if (アイコン == MessageBoxIcon.Asterisk)
                    {
                        g.DrawIcon(SystemIcons.Asterisk, 0, 0);
                        System.Media.SystemSounds.Asterisk.Play();
                        Icon = SystemIcons.Asterisk;
                    }
                    else if (アイコン == MessageBoxIcon.Error)
                    {
                        g.DrawIcon(SystemIcons.Error, 0, 0);
                        System.Media.SystemSounds.Hand.Play();
                        Icon = SystemIcons.Error;
                    }
                    else if (アイコン == MessageBoxIcon.Warning)
                    {
                        g.DrawIcon(SystemIcons.Exclamation, 0, 0);
                        System.Media.SystemSounds.Exclamation.Play();
                        Icon = SystemIcons.Exclamation;
                    }
                    else if (アイコン == MessageBoxIcon.Hand)
                    {
                        g.DrawIcon(SystemIcons.Hand, 0, 0);
                        System.Media.SystemSounds.Hand.Play();
                        Icon = SystemIcons.Hand;
                    }
                    else if (アイコン == MessageBoxIcon.Information)
                    {
                        g.DrawIcon(SystemIcons.Information, 0, 0);
                        System.Media.SystemSounds.Asterisk.Play();
                        Icon = SystemIcons.Information;
                    }
                    else if (アイコン == MessageBoxIcon.None)
                    {
                        // None draws nothing into the bitmap but still plays the asterisk sound
                        // and uses the asterisk window icon.
                        System.Media.SystemSounds.Asterisk.Play();
                        Icon = SystemIcons.Asterisk;
                    }
                    else if (アイコン == MessageBoxIcon.Question)
                    {
                        // Question draws its icon without playing any sound.
                        g.DrawIcon(SystemIcons.Question, 0, 0);
                        Icon = SystemIcons.Question;
                    }
                    else if (アイコン == MessageBoxIcon.Stop)
                    {
                        g.DrawIcon(SystemIcons.Hand, 0, 0);
                        System.Media.SystemSounds.Hand.Play();
                        Icon = SystemIcons.Hand;
                    }
                    else if (アイコン == MessageBoxIcon.Warning)
                    {
                        g.DrawIcon(SystemIcons.Warning, 0, 0);
                        System.Media.SystemSounds.Exclamation.Play();
                        Icon = SystemIcons.Warning;
                    }
                    アイコンpictureBox.Image = ビットマップ;
                }
                // Each button set writes all three captions and results. A DialogResult of None
                // marks a button that ボタンの配置 hides. When the form is shown modally, clicking a
                // button that carries a result closes the form with that result.
                if (ボタン == MessageBoxButtons.AbortRetryIgnore)
                {
                    button1.Text = "中止";
                    button2.Text = "再試行";
                    button3.Text = "無視";
                    button1.DialogResult = DialogResult.Abort;
                    button2.DialogResult = DialogResult.Retry;
                    button3.DialogResult = DialogResult.Ignore;
                    ボタンの配置(3);
                }
                else if (ボタン == MessageBoxButtons.OK)
                {
                    button1.Text = "";
                    button2.Text = "";
                    button3.Text = "OK";
                    button1.DialogResult = DialogResult.None;
                    button2.DialogResult = DialogResult.None;
                    button3.DialogResult = DialogResult.OK;
                    ボタンの配置(1);
                }
                else if (ボタン == MessageBoxButtons.OKCancel)
                {
                    button1.Text = "";
                    button2.Text = "OK";
                    button3.Text = "キャンセル";
                    button1.DialogResult = DialogResult.None;
                    button2.DialogResult = DialogResult.OK;
                    button3.DialogResult = DialogResult.Cancel;
                    ボタンの配置(2);
                }
                else if (ボタン == MessageBoxButtons.RetryCancel)
                {
                    button1.Text = "";
                    button2.Text = "再試行";
                    button3.Text = "キャンセル";
                    button1.DialogResult = DialogResult.None;
                    button2.DialogResult = DialogResult.Retry;
                    button3.DialogResult = DialogResult.Cancel;
                    ボタンの配置(2);
                }
                else if (ボタン == MessageBoxButtons.YesNo)
                {
                    button1.Text = "";
                    button2.Text = "はい";
                    button3.Text = "いいえ";
                    button1.DialogResult = DialogResult.None;
                    button2.DialogResult = DialogResult.Yes;
                    button3.DialogResult = DialogResult.No;
                    ボタンの配置(2);
                }
                else if (ボタン == MessageBoxButtons.YesNoCancel)
                {
                    button1.Text = "はい";
                    button2.Text = "いいえ";
                    button3.Text = "キャンセル";
                    button1.DialogResult = DialogResult.Yes;
                    button2.DialogResult = DialogResult.No;
                    button3.DialogResult = DialogResult.Cancel;
                    ボタンの配置(3);
                }
                // Custom captions are applied after the defaults so they take precedence; a
                // caption given for a hidden button still stays hidden.
                if (ボタンテキスト1 != null && 0 < ボタンテキスト1.Length)
                {
                    button1.Text = ボタンテキスト1;
                }
                if (ボタンテキスト2 != null && 0 < ボタンテキスト2.Length)
                {
                    button2.Text = ボタンテキスト2;
                }
                if (ボタンテキスト3 != null && 0 < ボタンテキスト3.Length)
                {
                    button3.Text = ボタンテキスト3;
                }

                // A set flag places this box at 前回メッセージボックス位置, which FormClosing records.
                // Otherwise it goes near the cursor, with its right edge 150 pixels right of the
                // cursor and its bottom 50 pixels above, adjusted by 共通関数.フォームの調整位置を取得.
                if (クイックファイルアクセスForm.連続メッセージボックス)
                {
                    Location = クイックファイルアクセスForm.前回メッセージボックス位置;
                }
                else
                {
                    Location = 共通関数.フォームの調整位置を取得(Cursor.Position.X - Width + 150, Cursor.Position.Y - Height - 50, this);
                }
                NativeMethods.ウィンドウのアクティブ化(Handle, false, 1);
                NativeMethods.ウィンドウの最前面化(Handle);
                // The 2-second re-raise timer runs only when the thread check returns false.
                if (共通関数.メインスレッドかどうか判定() == false)
                {
                    最前面化タイマー.Start();
                }
            }
            catch
            {
            }
        }

        private void メッセージボックスDialog_Shown(object sender, EventArgs e)
        {
            // Repeats the activation once the window is visible.
            NativeMethods.ウィンドウのアクティブ化(Handle, false, 1);
            NativeMethods.ウィンドウの最前面化(Handle);
        }

        private void メッセージボックスDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            クイックファイルアクセスForm.メッセージボックスdialogのハンドル = IntPtr.Zero;
            // The check box state and the position are copied out before Dispose, because the
            // controls are gone afterwards.
            クイックファイルアクセスForm.メッセージのチェックボックスのChecked = チェックボックス.Checked;
            クイックファイルアクセスForm.前回メッセージボックス位置 = Location;
            // The flag is cleared on every close, so reusing the position requires setting it
            // again before each box.
            クイックファイルアクセスForm.連続メッセージボックス = false;
            Dispose();
        }

        private void ボタンの配置(int ボタン数)
        {
            try
            {
                // Height is the wrapped label plus 105 pixels, or plus 125 when the check box is
                // shown. For example, a 24-pixel label with a check box gives a 149-pixel client
                // area, puts the check box at y 149 - 32 - 42 = 75 and the buttons at y 102.
                if (チェックボックスのタイトル.Length == 0)
                {
                    ClientSize = new(386, メッセージlabel.Height + 105);
                }
                else
                {
                    ClientSize = new(386, メッセージlabel.Height + 125);
                    チェックボックス.Location = new Point(45, ClientSize.Height - button1.Height - 42);
                }

                int y = ClientSize.Height - button1.Height - 15;
                int buttonの間隔 = 30;
                int buttonの横 = button1.Width;
                // The gap is (386 - 60 - 330) / 3, which integer division makes -1, so the buttons
                // are placed at x 30, 139 and 248 whatever the number of visible buttons.
                int buttonの隙間 = (ClientSize.Width - buttonの間隔 * 2 - buttonの横 * 3) / 3;
                int buttonの位置1 = buttonの間隔;
                int buttonの位置2 = buttonの間隔 + buttonの横 + buttonの隙間;
                int buttonの位置3 = buttonの間隔 + buttonの横 + buttonの隙間 + buttonの横 + buttonの隙間;
                button1.Location = new Point(buttonの位置1, y);
                button2.Location = new Point(buttonの位置2, y);
                button3.Location = new Point(buttonの位置3, y);

                // Hiding from the left keeps the remaining buttons right-aligned; only the
                // single-button layout binds Esc, to button3.
                if (ボタン数 == 1)
                {
                    button1.Visible = false;
                    button2.Visible = false;
                    CancelButton = button3;
                }
                else if (ボタン数 == 2)
                {
                    button1.Visible = false;
                }
            }
            catch
            {
            }
        }

        private void 最前面化タイマー_Tick(object sender, EventArgs e)
        {
            try
            {
                // Every 2 seconds, when the query on this window's own handle returns true, the
                // box is activated and raised again.
                if (NativeMethods.ウィンドウが最前面化されているかを取得(Handle))
                {
                    NativeMethods.ウィンドウのアクティブ化(Handle, false, 1);
                    NativeMethods.ウィンドウの最前面化(Handle);
                }
            }
            catch
            {
            }
        }
    }
}
