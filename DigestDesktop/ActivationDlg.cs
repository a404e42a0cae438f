/*
 * Decides whether the program may start based on product activation and a trial period.
 * CanRunProgram shows this dialog only when the product is not yet activated. It then allows the
 * run if the product is activated or the trial has not run out, and refuses otherwise. The trial
 * is measured from a first-run timestamp kept in a file under the common application data folder,
 * with access to that file guarded by a named mutex. In the dialog the user enters a license
 * number, reads the installation code, may open an activation web page, and submits an activation
 * code that is compared with one computed locally before it is saved.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Diagnostics;

namespace Ralrilor.Digest
{
	public partial class ActivationDlg : Form
	{
        const String pcode = "Digest_Desktop_10";
		/// <summary>
		/// Trial length in days. CanRunProgram sets it before ShowDialog because the Load handler
		/// reads it to show the remaining count.
		/// </summary>
		int dayForTryAndBuyMode;

		public ActivationDlg()
		{
			InitializeComponent();
		}
        /// <summary>
        /// A negative elapsed time, which happens when the clock is earlier than the stored
        /// first-run moment, becomes int.MaxValue so the trial counts as over. For example, -3
        /// becomes 2147483647, which is more than a 30-day trial.
        /// </summary>
        private static double CorrectDays(double days)
        {
            return days < 0 ? int.MaxValue : days;
        }
        public static bool CanRunProgram(IWin32Window owner, int dayForTryAndBuyMode)
        {
            try
            {
                if (!IsActivated())
                {
                    ActivationDlg dlg = new ActivationDlg();
                    dlg.dayForTryAndBuyMode = dayForTryAndBuyMode;
                    // Without an owner the dialog gets its own taskbar button so it can still be
                    // found.
                    dlg.ShowInTaskbar = (owner == null);
                    dlg.ShowDialog(owner);
                    // Activation is read again here because the user may have activated inside the
                    // dialog.
                    if (!IsActivated() && CorrectDays(DaysAfterFirstRun()) > dayForTryAndBuyMode)
                    {
                        MessageBox.Show(UserMessages.MessageProductNotActivated);
                        return false;
                    }
                    else
                    {
                        if (!IsActivated())
                        {
                            // Adding 0.9 before truncation rounds the remaining days up unless the
                            // fraction is small. For a 30-day trial, 12.4 elapsed days gives 18.5,
                            // shown as 18; 29.05 elapsed days gives 1.85, shown as 1.
                            MessageBox.Show(UserMessages.MessageDaysToActivate.Replace("{0}", ((int)(dayForTryAndBuyMode - CorrectDays(DaysAfterFirstRun()) + 0.9)).ToString()), 
                                UserMessages.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any failure during the check ends in a refusal, including file or mutex errors
                // raised by DaysAfterFirstRun.
                MessageBox.Show(UserMessages.MessageErrorActivationChecking + "\r\n" + ex.Message, 
                    UserMessages.Error, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }
        }
        public static bool IsActivated()
        {
            return AUtils.IsActivated(pcode, false);

        }
        /// <summary>
        /// On the first call it stores the current local time as ticks and returns 0. Later calls
        /// return the fractional days elapsed since that stored moment.
        /// </summary>
        public static double DaysAfterFirstRun()
        {
            String myDocs = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
            myDocs = Path.Combine(myDocs, "Digest.Desktop.10");

            bool createdNew = true;
            bool aquired;
            // Initial ownership is requested, and the out value reports whether the named mutex
            // was newly created. If it already existed, ownership was not granted, so the thread
            // waits for it before touching the file. The finally block releases it on every path.
            Mutex digestMutex = new Mutex(createdNew, "DigestDesktopStartMutex", out aquired);
            if (!createdNew || !aquired)
            {
                digestMutex.WaitOne();
            }
            try
            {
                if (!Directory.Exists(myDocs))
                {
                    Directory.CreateDirectory(myDocs);
                }
                String day = Path.Combine(myDocs, "Day.info");
                if (!File.Exists(day))
                {
                    DateTime now = DateTime.Now;
                    using (System.IO.FileStream fs = new System.IO.FileStream(day, System.IO.FileMode.Create))
                    {
                        System.IO.BinaryWriter bw = new System.IO.BinaryWriter(fs);
                        bw.Write(now.Ticks);
                    }
                    return 0;
                }
                else
                {
                    using (System.IO.FileStream fs = new System.IO.FileStream(day, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                    {
                        System.IO.BinaryReader br = new System.IO.BinaryReader(fs);
                        DateTime then = new DateTime(br.ReadInt64());
                        return (DateTime.Now - then).TotalDays;
                    }
                }
            }
            finally
            {
                digestMutex.ReleaseMutex();
            }
        }
        private void ActivationDlg_Load(object sender, EventArgs e)
		{
			if (IsActivated())
			{
				MessageBox.Show(UserMessages.MessageAlreadyActivated);
				Close();
				return;
			}
			// Uses the same round-up as CanRunProgram; a non-positive result is shown as 0.
			Int32 leftDays = (Int32)(dayForTryAndBuyMode - DaysAfterFirstRun() + 0.9);
			lDaysLeftCounter.Text = leftDays > 0 ? leftDays.ToString() : "0";
			// The installation code is derived from the product code and shown read-only for the
			// user to pass on.
			tbCompCode.Text = AUtils.CodeToString(AUtils.GetCompCode(AUtils.ProductStringToCode(pcode)));
		}
		private void bGotoSite_Click(object sender, EventArgs e)
		{
			String licNumber = tbLicNumber.Text.Trim();
			// An empty license is allowed so the page can be opened without a serial, but a
			// non-empty one must pass the checksum.
			if (!String.IsNullOrEmpty(licNumber) && !AUtils.CheckCodeCheckSum(licNumber))
			{
				WarningMessage(UserMessages.MessagePleaseEnterValidLicense);
				return;
			}
			String compCode = tbCompCode.Text;
			Process.Start("http://product-activation.example/digestdesktopactivation.php?" +
				"serial=" + licNumber + "&" +
				"compcode=" + compCode);
		}
		void WarningMessage(string mess)
		{
			MessageBox.Show(this, mess, UserMessages.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}
		private void bTryActivate_Click(object sender, EventArgs e)
		{
			String licNumber = tbLicNumber.Text;
			if (!AUtils.CheckCodeCheckSum(licNumber))
			{
				WarningMessage(UserMessages.MessagePleaseEnterValidLicense);
				return;
			}
			Byte[] pid = AUtils.ProductStringToCode(pcode);
			Byte[] compCodeBin = AUtils.GetCompCode(pid);
			String actCode = tbActivationCode.Text;
			if (!AUtils.CheckCodeCheckSum(actCode))
			{
				WarningMessage(UserMessages.MessagePleaseEnterValidActivationCode);
				return;
			}
			Byte[] licNumberBin = AUtils.StringToCode(licNumber);
			Byte[] actCodeBin = AUtils.StringToCode(actCode);
			// The expected activation code is computed locally from the license, this
			// installation's code and the product id. The entered code is accepted only if it
			// matches byte for byte.
			Byte[] licNumberBinEnc = AUtils.GetActivateCode(licNumberBin, compCodeBin, pid);

			Boolean incorrectCode = true;
			// Codes of different lengths are rejected without comparing any bytes.
			if (licNumberBinEnc.Length == actCodeBin.Length)
			{
				incorrectCode = false;
				for (Int32 i = 0; i < licNumberBinEnc.Length; i++)
				{
					if (licNumberBinEnc[i] != actCodeBin[i])
					{
						incorrectCode = true;
						break;
					}
				}
			}
			if (incorrectCode)
			{
				WarningMessage(UserMessages.MessageInvalidActivationCode);
				return;
			}
			// Saved before closing, so the second IsActivated check in CanRunProgram sees the
			// product as activated.
			AUtils.SaveActivateCode(pcode, actCodeBin, licNumberBin, false);
			MessageBox.Show(this, UserMessages.MessageThanksForActivation, UserMessages.MessageActivationDone);
			this.Close();
		}
	}
}
