/*
 * Checks the licence helpers: an installation code has hex groups and a valid checksum and is the
 * same on a second call, altered or malformed codes fail the checksum, and a first-run stamp 45
 * days old reads as about 45 days with no activation.
 */
using System;
using System.IO;
using Ralrilor.Digest;
using Xunit;

namespace DigestTests
{
	public class LicenceTests
	{
		[Fact]
		public void InstallationCodeIsHexGroupsWithAValidChecksum()
		{
			byte[] product = AUtils.ProductStringToCode("Digest_Desktop_10");
			string code = AUtils.CodeToString(AUtils.GetCompCode(product));

			Assert.Matches("^[0-9A-F]{4}(-[0-9A-F]{4})+$", code);
			Assert.True(AUtils.CheckCodeCheckSum(code));
			Assert.Equal(code, AUtils.CodeToString(AUtils.GetCompCode(product)));
		}

		[Fact]
		public void MistypedOrEmptyCodesFailTheChecksum()
		{
			string code = AUtils.CodeToString(AUtils.GetCompCode(AUtils.ProductStringToCode("Digest_Desktop_10")));
			// Swapping the first character between '0' and '1' changes one hex digit, which the
			// checksum must catch.
			string mistyped = (code[0] == '0' ? "1" : "0") + code.Substring(1);

			Assert.False(AUtils.CheckCodeCheckSum(mistyped));
			Assert.False(AUtils.CheckCodeCheckSum(""));
			Assert.False(AUtils.CheckCodeCheckSum("not-a-code"));
		}

		[Fact]
		public void AnOldFirstRunStampEndsTheTrial()
		{
			string stamp = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Digest.Desktop.10", "Day.info");
			byte[] saved = File.Exists(stamp) ? File.ReadAllBytes(stamp) : null;
			try
			{
				ActivationDlg.DaysAfterFirstRun();
				// The stamp holds the tick count of a moment 45 days back, as the eight bytes
				// BitConverter writes for a long.
				File.WriteAllBytes(stamp, BitConverter.GetBytes(DateTime.Now.AddDays(-45).Ticks));

				// The range allows for the time between writing the stamp and reading it.
				Assert.InRange(ActivationDlg.DaysAfterFirstRun(), 44.9, 45.1);
				Assert.False(ActivationDlg.IsActivated());
			}
			finally
			{
				// The stamp sits in a shared folder, so its earlier content is put back, or the
				// file removed if there was none.
				if (saved != null)
					File.WriteAllBytes(stamp, saved);
				else
					File.Delete(stamp);
			}
		}
	}
}
