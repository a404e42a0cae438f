using System;
using System.IO;
using System.Windows.Forms;

namespace Ralrilor.Digest
{
	static class Program
	{
		/// <summary>
		/// Days the program runs before it must be activated.
		/// </summary>
		const int TrialDays = 30;

		/// <summary>
		/// Which temporary files are removed at start, beside the exe.
		/// </summary>
		const string TimeoutFileEraserSettings = "TimeoutFileEraser.xml";

		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			UserMessages.InitTranslater();
			DigestSettingsHtmlFormer.InitLanguageChange();
			if (!ActivationDlg.CanRunProgram(null, TrialDays))
				return;
			TimeoutFileEraser.LoadFromXml(Path.Combine(IOSync.ExeDirectory, TimeoutFileEraserSettings)).Erase();
			Application.Run(new MainForm(args));
		}
	}
}
