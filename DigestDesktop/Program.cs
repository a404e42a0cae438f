using System;
using System.Windows.Forms;

namespace Ralrilor.Digest
{
	static class Program
	{
		/// <summary>
		/// Days the program runs before it must be activated.
		/// </summary>
		const int TrialDays = 30;

		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			if (!ActivationDlg.CanRunProgram(null, TrialDays))
				return;
			Application.Run(new MainForm());
		}
	}
}
