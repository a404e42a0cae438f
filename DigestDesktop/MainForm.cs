using System.Windows.Forms;

namespace Ralrilor.Digest
{
	/// <summary>
	/// The main window of the desktop.
	/// </summary>
	public class MainForm : Form
	{
		public MainForm()
		{
			Name = "MainForm";
			Text = "Digest Desktop";
		}
	}
}
