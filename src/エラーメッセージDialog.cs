/*
 * Shows the error text held in 共通関数.エラーメッセージ in a fixed, topmost dialog with a copy button and a
 * close button, sized to the text and placed near the mouse cursor. The constructor builds the
 * controls and wires the events. Load fills the label, resizes the window and positions it, and
 * Shown repeats the activation. When the load-time thread check returns false, a 2-second timer
 * keeps re-activating the dialog whenever the window behind クイックファイルアクセスForm.親フォームのハンドル reports as
 * topmost. Disposing clears that handle and クイックファイルアクセスForm.エラーメッセージdialog, and that is how the
 * close button ends the dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuickFileAccess
{
    internal class エラーメッセージDialog : Form
    {
        /// <summary>
        /// AutoSize with a MaximumSize width of 412 wraps long text at 412 pixels and lets the
        /// label grow downward; Load sizes the window from the resulting label height.
        /// </summary>
        private readonly Label エラーメッセージlabel;
        private readonly Button 文面をコピーbutton;
        private readonly Button OKbutton;
        /// <summary>
        /// Created with a 2000 ms interval but started only from Load; Dispose unhooks and disposes
        /// it.
        /// </summary>
        private readonly Timer 最前面化タイマー = new() { Interval = 2000 };

        internal エラーメッセージDialog()
        {
            SuspendLayout();
            //
            // エラーメッセージlabel
            //
            エラーメッセージlabel = new()
            {
                Location = new Point(12, 9),
                MaximumSize = new Size(412, 0),
                AutoSize = true,
                TabIndex = 0
            };
            Controls.Add(エラーメッセージlabel);
            //
            // 文面をコピーbutton
            //
            文面をコピーbutton = new()
            {
                Anchor = AnchorStyles.Bottom | AnchorStyles.Right,
                Location = new Point(178, 186),
                Size = new Size(120, 30),
                TabIndex = 101,
                Text = "文面をコピー"
            };
            Controls.Add(文面をコピーbutton);
            //
            // OKbutton
            //
            OKbutton = new()
            {
                Anchor = AnchorStyles.Bottom | AnchorStyles.Right,
                Location = new Point(304, 186),
                Size = new Size(120, 30),
                TabIndex = 100,
                Text = "閉じる"
            };
            Controls.Add(OKbutton);
            //
            // 最前面化タイマー
            //
            最前面化タイマー.Tick += 最前面化タイマー_Tick;
            //
            // エラーメッセージDialog
            //
            TopMost = true;
            // Enter and Esc both click the close button, so either key disposes the dialog through
            // OKbutton_Click.
            AcceptButton = OKbutton;
            CancelButton = OKbutton;
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(436, 228);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Icon = SystemIcons.Error;
            Text = プログラム.アプリ名 + " のエラー";
            文面をコピーbutton.Click += 文面をコピーbutton_Click;
            OKbutton.Click += OKbutton_Click;
            Load += エラーメッセージDialog_Load;
            Shown += エラーメッセージDialog_Shown;
            ResumeLayout(false);
        }

        /// <summary>
        /// 破棄 オブジェクトを破棄
        /// </summary>
        /// <param name="disposing">マネージド オブジェクトを破棄する場合は true、しない場合は false</param>
        protected override void Dispose(bool disposing)
        {
            // Any exception during teardown is swallowed, so disposal never throws back into its
            // caller.
            try
            {
                // Clears the shared parent handle as the dialog is disposed. The timer in this
                // form does nothing while that handle is zero. The shared field is cleared too, so
                // the next error opens a new dialog.
                クイックファイルアクセスForm.親フォームのハンドル = IntPtr.Zero;
                クイックファイルアクセスForm.エラーメッセージdialog = null;
                最前面化タイマー.Tick -= 最前面化タイマー_Tick;
                最前面化タイマー.Dispose();
                文面をコピーbutton.Click -= 文面をコピーbutton_Click;
                OKbutton.Click -= OKbutton_Click;
                // Walks the collection from the end because disposing a child control removes it
                // from Controls; counting upward would skip every other control.
                for (int i = Controls.Count - 1; 0 <= i; i--)
                {
                    Controls[i]?.Dispose();
                }
                base.Dispose(disposing);
            }
            catch
            {
            }
        }

        private void エラーメッセージDialog_Load(object sender, EventArgs e)
        {
            System.Media.SystemSounds.Hand.Play();
            try
            {
                // The re-raise timer is started only when this thread check returns false;
                // otherwise it stays stopped for the life of the dialog.
                if (共通関数.メインスレッドかどうか判定() == false)
                {
                    最前面化タイマー.Start();
                }
                エラーメッセージlabel.Text = 共通関数.エラーメッセージ;

                NativeMethods.ウィンドウのアクティブ化(Handle, false, 1);
                NativeMethods.ウィンドウの最前面化(Handle);
                // Height follows the wrapped label: a 40-pixel label gives a 145-pixel client
                // area, and the buttons then sit at y 145 - 30 - 15 = 100.
                ClientSize = new Size(ClientSize.Width, エラーメッセージlabel.Height + 105);
                int y = ClientSize.Height - 文面をコピーbutton.Height - 15;
                文面をコピーbutton.Location = new Point(178, y);
                OKbutton.Location = new Point(304, y);
                // The requested point puts the window's right edge 150 pixels right of the cursor
                // and its bottom 50 pixels above it, before 共通関数.フォームの調整位置を取得 adjusts it for this
                // form.
                Location = 共通関数.フォームの調整位置を取得(Cursor.Position.X - Width + 150, Cursor.Position.Y - Height - 50, this);
            }
            catch
            {
            }
        }

        private void エラーメッセージDialog_Shown(object sender, EventArgs e)
        {
            // Repeats the Load-time activation once the window is actually visible.
            NativeMethods.ウィンドウのアクティブ化(Handle, false, 1);
            NativeMethods.ウィンドウの最前面化(Handle);
        }

        private void 文面をコピーbutton_Click(object sender, EventArgs e)
        {
            try
            {
                // Null or whitespace-only text leaves the clipboard untouched; otherwise the
                // trimmed text is copied.
                if (共通関数.エラーメッセージ != null && 0 < 共通関数.エラーメッセージ.Trim().Length)
                {
                    NativeMethods.クリップボードにテキストをセット(共通関数.エラーメッセージ.Trim());
                }
            }
            catch
            {
            }
        }

        private void OKbutton_Click(object sender, EventArgs e)
        {
            // Disposing instead of closing runs Dispose directly, which resets the shared handle
            // and dialog field.
            Dispose();
        }

        private void 最前面化タイマー_Tick(object sender, EventArgs e)
        {
            try
            {
                if (クイックファイルアクセスForm.親フォームのハンドル != IntPtr.Zero)
                {
                    // Only when the query on the parent window returns true is this dialog
                    // re-activated and raised; the check repeats every 2 seconds while the timer
                    // runs.
                    if (NativeMethods.ウィンドウが最前面化されているかを取得(クイックファイルアクセスForm.親フォームのハンドル))
                    {
                        NativeMethods.ウィンドウのアクティブ化(Handle, false, 1);
                        NativeMethods.ウィンドウの最前面化(Handle);
                    }
                }
            }
            catch
            {
            }
        }
    }
}
