/*
 * Derives a per-machine code and an activation code for a product, converts codes to checksummed
 * hex text and back, and stores and checks activation data in a per-product license file.
 * GetCompCode hashes the SID that LookupAccountName returns for the computer's own name together
 * with the product bytes. GetActivateCode hashes the license number, the computer code and the
 * product code. CodeToString appends a two-byte checksum before formatting, and StringToCode and
 * CheckCodeCheckSum verify it. IsActivated reads the saved file, recomputes the activation code
 * for this machine and compares the two.
 */
using System;
using System.IO;
using System.Text;
using System.ComponentModel;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace Ralrilor.Digest
{
    /// <summary>
    /// All members are static and the class keeps no state besides constants; the shared inputs are
    /// the machine name and the license folders on disk.
    /// </summary>
    public static class AUtils
    {
        // реализация описывается в WinNT.h
        enum SID_NAME_USE
        {
            /// <summary>
            /// Setting SidTypeUser to 1 makes the later members count on from it, up to
            /// SidTypeComputer = 9, the values LookupAccountName writes into peUse.
            /// </summary>
            SidTypeUser = 1,
            SidTypeGroup,
            SidTypeDomain,
            SidTypeAlias,
            SidTypeWellKnownGroup,
            SidTypeDeletedAccount,
            SidTypeInvalid,
            SidTypeUnknown,
            SidTypeComputer
        }

        /// <summary>
        /// Win32 error codes compared with Marshal.GetLastWin32Error. GetCompCode treats 122 and
        /// 1004 alike as a signal to retry with larger buffers.
        /// </summary>
        private const int NO_ERROR = 0;
        private const int ERROR_INSUFFICIENT_BUFFER = 122;
        private const int ERROR_INVALID_FLAGS = 1004;

        //  http://support.microsoft.com/default.aspx?scid=kb;ru;328475
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool LookupAccountName(
            string lpSystemName,
            string lpAccountName,
            [MarshalAs(UnmanagedType.LPArray)] byte[] Sid,
            ref uint cbSid,
            StringBuilder ReferencedDomainName,
            ref uint cchReferencedDomainName,
            out SID_NAME_USE peUse
            );

        [DllImport("advapi32", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool ConvertSidToStringSid(
            [MarshalAs(UnmanagedType.LPArray)] byte[] pSID,
            out IntPtr ptrSid);

        [DllImport("kernel32.dll")]
        private static extern IntPtr LocalFree(IntPtr hMem);

        /// <summary>
        /// Returns a new array holding ar1's bytes followed by ar2's, so {1,2} and {3} give
        /// {1,2,3}. Neither input is changed, and empty arrays are allowed.
        /// </summary>
        private static byte[] GlueArrays(byte[] ar1, byte[] ar2)
        {
            if (ar1 == null)
                throw new ArgumentNullException("ar1");

            if (ar2 == null)
                throw new ArgumentNullException("ar2");

            byte[] all = new byte[ar1.Length + ar2.Length];
            ar1.CopyTo(all, 0);
            ar2.CopyTo(all, ar1.Length);

            return all;
        }

        /// <summary>
        /// The first LookupAccountName call passes a null SID buffer and a zero size, so it fails
        /// and reports the needed SID and domain sizes through bufSize and domBuffSize. Only a
        /// failure with one of the two size errors leads to the second call, which fills the
        /// buffers. Any other error is thrown as a Win32Exception below, and a success on the
        /// sizing call throws at once.
        /// </summary>
        public static byte[] GetCompCode(byte[] productCode)
        {
            if (productCode == null)
                throw new ArgumentNullException("productCode");

            string machineName = Environment.MachineName;

            byte[] buf = null;
            uint bufSize = 0;
            StringBuilder sb = new StringBuilder();
            uint domBuffSize = (uint)sb.Capacity;
            SID_NAME_USE peUse;
            int errCode = 0;
            if (!LookupAccountName(null, machineName, buf, ref bufSize, sb, ref domBuffSize, out peUse))
            {
                errCode = Marshal.GetLastWin32Error();
                if (errCode == ERROR_INSUFFICIENT_BUFFER ||
                    errCode == ERROR_INVALID_FLAGS)
                {
                    // These are the sizes reported by the failed call: bufSize in bytes for the
                    // SID and domBuffSize in characters for the domain name.
                    buf = new byte[bufSize];
                    sb.EnsureCapacity((int)domBuffSize);
                    errCode = 0;

                    if (!LookupAccountName(null, machineName, buf, ref bufSize, sb, ref domBuffSize, out peUse))
                        errCode = Marshal.GetLastWin32Error();
                }
            }
            else
                throw new Win32Exception("Cannot calculate computer code.");

            // The result is the 16-byte MD5 of the SID bytes followed by productCode, so both the
            // machine and the product affect it.
            if (errCode == NO_ERROR)
            {
                buf = GlueArrays(buf, productCode);

                MD5 md5 = new MD5CryptoServiceProvider();
                return md5.ComputeHash(buf);
            }
            else
                throw new Win32Exception(errCode);


        }

        /// <summary>
        /// All three inputs must be non-empty, and ArgumentNullException is thrown for an empty
        /// array as well as for null. The hash input is licenseNum, then compCode, then
        /// productCode. IsActivated rebuilds it in that same order, so changing the order makes
        /// every saved activation fail.
        /// </summary>
        public static byte[] GetActivateCode(byte[] licenseNum, byte[] compCode, byte[] productCode)
        {
            if ((licenseNum == null) || (licenseNum.Length == 0))
                throw new ArgumentNullException("licenseNum");
            if ((compCode == null) || (compCode.Length == 0))
                throw new ArgumentNullException("compCode");
            if ((productCode == null) || (productCode.Length == 0))
                throw new ArgumentNullException("productCode");

            byte[] p = GlueArrays(licenseNum, GlueArrays(compCode, productCode));

            MD5 md5 = new MD5CryptoServiceProvider();
            return md5.ComputeHash(p);
        }

        /// <summary>
        /// This is the starting value of the running 16-bit sum. Changing it makes every previously
        /// printed code fail CheckCheckSum.
        /// </summary>
        private const ushort initialCheckSum = 31943;
        /// <summary>
        /// Each byte b adds itself in the low byte and its bitwise complement in the high byte,
        /// wrapping at 16 bits. For b = 0x01, ~b &lt;&lt; 8 is 0xFFFFFE00, adding 1 gives
        /// 0xFFFFFE01, and the cast to ushort leaves 0xFE01. With withoutCheckBytes set, the last
        /// two bytes are skipped so that a code already carrying its checksum can be summed again.
        /// </summary>
        private static ushort CalcCheckSum(byte[] code, bool withoutCheckBytes)
        {
            int len = withoutCheckBytes ? (code.Length - 2) : code.Length;
            ushort chSum = initialCheckSum;

            for (int i = 0; i < len; i++)
            {
                byte b = code[i];
                chSum += (ushort)(b + ((~b) << 8));
            }
            return chSum;
        }

        /// <summary>
        /// The array must hold at least one data byte plus the two check bytes. The high byte of
        /// the sum must equal the second-to-last byte and the low byte must equal the last, which
        /// is the order CodeToString writes them.
        /// </summary>
        private static bool CheckCheckSum(byte[] codeWithChecksum)
        {
            if ((codeWithChecksum == null) || (codeWithChecksum.Length < 3))
                return false;

            ushort chSum = CalcCheckSum(codeWithChecksum, true);
            return (((chSum >> 0) & 0xFF) == codeWithChecksum[codeWithChecksum.Length - 1]) &&
                   (((chSum >> 8) & 0xFF) == codeWithChecksum[codeWithChecksum.Length - 2]);
        }

        /// <summary>
        /// Appends the checksum's high byte, then its low byte, and prints upper-case hex with a
        /// dash before every even byte index, giving groups of two bytes. For {0xAB,0xCD} the sum
        /// runs 0x7CC7 + 0x54AB = 0xD172, then + 0x32CD wraps to 0x043F, and the output is
        /// "ABCD-043F". An empty array prints only "7CC7".
        /// </summary>
        public static string CodeToString(byte[] code)
        {
            if (code == null)
                throw new ArgumentNullException("code");

            ushort chSum = CalcCheckSum(code, false);
            code = GlueArrays(code, new byte[] { (byte)((chSum >> 8) & 0xFF), (byte)((chSum >> 0) & 0xFF) });

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < code.Length; i++)
            {
                if ((i > 0) && ((i % 2) == 0))
                    sb.Append('-');

                sb.Append(code[i].ToString("X2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Digits are accepted in both cases; Convert.ToByte with base 16 parses either.
        /// </summary>
        const string HexChars = "0123456789abcdefABCDEF";
        /// <summary>
        /// Removes every dash and then trims surrounding whitespace, so dash grouping is free-form,
        /// but a space inside the text is rejected. The text must hold an even number of hex
        /// digits. For null, empty, odd length or a non-hex character, the method returns null and
        /// error stays true. "ab-CD" gives {0xAB,0xCD}, and "--" gives an empty array with no
        /// error. The checksum is not checked here.
        /// </summary>
        public static byte[] RawStringToCode(string str, out bool error)
        {
            error = true;
            if (string.IsNullOrEmpty(str))
                return null;

            str = str.Replace("-", "").Trim();
            if ((str.Length % 2) != 0)
                return null;

            foreach (char ch in str)
                if (HexChars.IndexOf(ch) < 0)
                    return null;

            byte[] code = new byte[str.Length / 2];
            for (int i = 0, j = 0; i < str.Length; i += 2, j++)          
                code[j] = Convert.ToByte(str.Substring(i, 2), 16);

            error = false;
            return code;
        }

        /// <summary>
        /// Reverses CodeToString: it parses the text, verifies the trailing checksum and returns
        /// the data bytes. Bad text or a mismatched checksum throws ArgumentOutOfRangeException.
        /// </summary>
        public static byte[] StringToCode(string code)
        {
            bool error;
            byte[] codeWithChecksum = RawStringToCode(code, out error);
            if (error)
                throw new ArgumentOutOfRangeException("Invalid code string");

            if (!CheckCheckSum(codeWithChecksum))
                throw new ArgumentOutOfRangeException("Invalid checksum");

            // Copies all but the last two bytes. CheckCheckSum has already required a length of at
            // least 3, so at least one byte remains.
            byte[] code_data = new byte[codeWithChecksum.Length - 2];
            Array.Copy(codeWithChecksum, code_data, code_data.Length);

            return code_data;
        }

        /// <summary>
        /// Runs the same test as StringToCode but reports any failure as false instead of throwing.
        /// </summary>
        public static bool CheckCodeCheckSum(string code)
        {
            bool error;
            byte[] codeWithChecksum = RawStringToCode(code, out error);
            if (error)
                return false;

            return CheckCheckSum(codeWithChecksum);
        }

        /// <summary>
        /// These UTF-8 bytes are the productCode passed to GetCompCode and GetActivateCode, and the
        /// input hashed by FilenameForProduct.
        /// </summary>
        public static byte[] ProductStringToCode(string productStr)
        {
            return Encoding.UTF8.GetBytes(productStr);
        }

        /// <summary>
        /// Takes hex text without a checksum, such as "ABCD", and returns it with the checksum
        /// added and regrouped: "ABCD-043F".
        /// </summary>
        public static string SignCode(string unsignedCode)
        {
            bool error;
            byte[] code = RawStringToCode(unsignedCode, out error);
            if (error)
                throw new ArgumentOutOfRangeException("Invalid code string");

            return CodeToString(code);

        }

        /// <summary>
        /// True whenever the text parses as hex, whatever checksum it may carry.
        /// </summary>
        public static bool IsValidUnsignedCode(string unsignedCode)
        {
            bool error;
            byte[] code = RawStringToCode(unsignedCode, out error);

            return !error;
        }


        /// <summary>
        /// The name is the 32 upper-case hex digits of the MD5 of the product's UTF-8 bytes,
        /// followed by ".lic", so each product string maps to its own file.
        /// </summary>
        private static string FilenameForProduct(string productStr)
        {
            if (string.IsNullOrEmpty(productStr))
                throw new ArgumentNullException("productStr");

            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] prodCode = md5.ComputeHash(ProductStringToCode(productStr));
            StringBuilder sb = new StringBuilder();
            foreach (byte b in prodCode)
                sb.Append(b.ToString("X2"));

            sb.Append(".lic");
            return sb.ToString();
        }

        /// <summary>
        /// Chooses the per-user ApplicationData folder or the machine-wide CommonApplicationData
        /// folder, each with a DigestLicManager subfolder. Save and load must pass the same flag,
        /// because the two locations are separate.
        /// </summary>
        private static string LicFolder(bool forCurrentUserOnly)
        {
            string licFolder;
            if (forCurrentUserOnly)
            {
                licFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            }
            else
            {
                licFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            }
            licFolder = Path.Combine(licFolder, "DigestLicManager");

            return licFolder;
        }

        private static string LicenseFullFilename(string productStr, bool forCurrentUserOnly)
        {
            return Path.Combine(LicFolder(forCurrentUserOnly), FilenameForProduct(productStr));
        }
        
        /// <summary>
        /// SaveActivateCode, LoadActivateCode and IsActivated call this first. It rejects null,
        /// empty and product strings shorter than six characters.
        /// </summary>
        private static void CheckProductCodeParam(string productStr)
        {
            if (string.IsNullOrEmpty(productStr))
                throw new ArgumentNullException("productStr");

            if (productStr.Length < 6)
                throw new ArgumentException("Argument productStr must have length >=6", "productStr");
        }

        /// <summary>
        /// This Int32 is written first in every license file. LoadActivateCode rejects any file
        /// whose first four bytes differ.
        /// </summary>
        const int LicFileMark = unchecked((int)0x19744791);
        /// <summary>
        /// BinaryWriter writes the file little-endian in this order: the mark, the activation
        /// code's length as Int32, its bytes, the license code's length, then its bytes.
        /// FileMode.Create overwrites any earlier file for the same product and folder.
        /// </summary>
        public static void SaveActivateCode(string productStr, byte[] activationCode, byte[] licCode, bool forCurrentUserOnly)
        {
            CheckProductCodeParam(productStr);
            if (activationCode == null || activationCode.Length == 0)
                throw new ArgumentNullException("activationCode");
            if (licCode == null || licCode.Length == 0)
                throw new ArgumentNullException("licCode");

            string licFolder = LicFolder(forCurrentUserOnly);
            // The folder may not exist at the first activation, so it is created before the file
            // is opened.
            if (!Directory.Exists(licFolder))
                Directory.CreateDirectory(licFolder);

            string licFile = LicenseFullFilename(productStr, forCurrentUserOnly);
            using (FileStream fs = new FileStream(licFile, FileMode.Create))
            {
                BinaryWriter fw = new BinaryWriter(fs);
                fw.Write(LicFileMark);
                fw.Write(activationCode.Length);
                fw.Write(activationCode);

                fw.Write(licCode.Length);
                fw.Write(licCode);


            }
        }

        /// <summary>
        /// Returns false with both outputs null when the file is missing or its mark differs.
        /// Otherwise it reads the two length-prefixed blocks in the order SaveActivateCode wrote
        /// them.
        /// </summary>
        public static bool LoadActivateCode(string productStr, bool forCurrentUserOnly, out byte[] activationCode, out byte[] licCode)
        {
            CheckProductCodeParam(productStr);

            activationCode = null;
            licCode = null;
            string licFile = LicenseFullFilename(productStr, forCurrentUserOnly);

            if (File.Exists(licFile))
            {
                using (FileStream fs = new FileStream(licFile, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    BinaryReader fr = new BinaryReader(fs);
                    if (LicFileMark != fr.ReadInt32())
                        return false;

                    activationCode = fr.ReadBytes(fr.ReadInt32());
                    licCode = fr.ReadBytes(fr.ReadInt32());
                }
            }
            else
                return false;

            return true;
        }

        /// <summary>
        /// Recomputes the activation code from the stored license code, this machine's code and the
        /// product bytes, then compares it with the stored activation code byte by byte. A length
        /// mismatch also means not activated. Win32 failures in GetCompCode propagate as
        /// exceptions.
        /// </summary>
        public static bool IsActivated(string productStr, bool forCurrentUserOnly)
        {
            CheckProductCodeParam(productStr);

            // licNum receives the value SaveActivateCode stored as licCode.
            byte[] activateCode, licNum;
            if (!LoadActivateCode(productStr, forCurrentUserOnly, out activateCode, out licNum))
                return false;

            byte[] product = ProductStringToCode(productStr);
            byte[] computer = GetCompCode(product);

            byte[] actCode = GetActivateCode(licNum, computer, product);
            if (actCode.Length != activateCode.Length)
                return false;

            for (int i = 0; i < actCode.Length; i++)
                if (actCode[i] != activateCode[i])
                    return false;

            return true;
        }

    }
}
