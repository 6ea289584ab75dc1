using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Drawing.Text;
using System.Threading;
using System.Windows.Forms;

namespace QuickFileAccess
{
	internal class プログラム
	{
		internal static string アプリ名 = "クイックファイルアクセス";

		internal static Icon? アプリアイコン;

		internal static string UIフォント名 = "", FNフォント名 = "";


		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main()
		{
			bool bln初回起動 = false;
			// The mutex is requested already owned; the flag is true only in the first process, so
			// only that process may release it in finally.
			Mutex 起動チェックMutex = new Mutex(true, @"Quick?File:Access*", out bln初回起動);

			try
			{
				using (var フォントコレクション = new InstalledFontCollection())
				{
					var フォントファミリーlist = フォントコレクション.Families;

					//UIフォント名 = フォントをその名前で検査し、FirstOrDefault(対象フォントがないとき、""が返る);
					string 最初にあるフォント名(string[] fontNames) => fontNames.FirstOrDefault(fontName => フォントファミリーlist.Any(フォントファミリー => フォントファミリー.Name.Equals(fontName, StringComparison.CurrentCultureIgnoreCase))) ?? "";
					// Each list is tried in order; if none of its fonts is installed, the name is
					// "" and the check below falls back to the system font.
					UIフォント名 = 最初にあるフォント名(new[] { "MS UI Gothic", "Meiryo UI", "Meiryo", "Yu Gothic UI" });
					FNフォント名 = 最初にあるフォント名(new[] { "Yu Gothic UI", "MS UI Gothic", "Meiryo UI", "Meiryo" });

					//使用可能か確認し、だめならシステム採用.
					try { new Font(UIフォント名, 8.25f).Dispose(); }
					catch (ArgumentException) { UIフォント名 = SystemFonts.DefaultFont.Name; };

					try { new Font(FNフォント名, 8.25f).Dispose(); }
					catch (ArgumentException) { FNフォント名 = SystemFonts.DefaultFont.Name; }
				}

				//多重起動はできない.
				if (!bln初回起動)
				{
					// The font names are picked before this check, so this box already has them
					// available.
					共通関数.メッセージボックスを表示("多重起動は できません。", アプリ名, MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}

				//Windowsフォームアプリケーションの新規設計.
				System.Windows.Forms.Application.EnableVisualStyles();
				// Must run before any window is created; WinForms throws if it is called
				// afterwards.
				System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
				// Charset 128 is the Shift-JIS charset so Japanese text renders in the default
				// font.
#if NET
				System.Windows.Forms.Application.SetDefaultFont(new Font(UIフォント名, 9.0F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128))));
				System.Windows.Forms.Application.SetHighDpiMode(HighDpiMode.SystemAware);
#endif
				// Registration lets Encoding.GetEncoding resolve legacy code pages such as
				// Shift-JIS, which .NET 8 lacks by default.
				Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
				//アイコン取得.
				string? filePath = Process.GetCurrentProcess().MainModule?.FileName;
				if (filePath != null)
					アプリアイコン = Icon.ExtractAssociatedIcon(filePath);

				//'メインIフォーム.
				System.Windows.Forms.Application.Run(new クイックファイルアクセスForm());
			}
			catch (Exception e) { 共通関数.エラーメッセージdialogを表示(null, e, "プ01"); }
			finally { if (bln初回起動) 起動チェックMutex.ReleaseMutex(); }
		}
	}
}
