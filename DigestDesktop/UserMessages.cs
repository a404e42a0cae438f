/*
 * Holds the desktop application's user-facing message strings as static fields with English
 * defaults and overwrites them with translated text whenever TranslationManager raises
 * LanguageChanged. InitTranslater must be called to subscribe; until the first language change,
 * the defaults stay in place. Each field is looked up by its key under the Section name, and
 * separate helpers refresh the activation, update-reminder and generated-name groups.
 */
using System;
using Evmenex.Controls;

namespace Ralrilor.Digest
{
	public static class UserMessages
	{
        /// <summary>
        /// Section is readonly and never translated; every TranslateItem lookup uses it as the
        /// section name, so changing it moves where all keys are looked up.
        /// </summary>
        public static readonly string Section = "DesktopMessages";
		/// <summary>
		/// These fields are not readonly because TranslateItem overwrites them by ref on each
		/// language change, so callers should read them when a message is shown rather than keep a
		/// copy.
		/// </summary>
		public static string Error= "Error";
		public static string AbortedByUser = "Aborted by user";
		public static string FileNotExists = "File does not exist";
		public static string FileBusy = "File is busy by another application";
		public static string FileCorrupted = "Can not load file.Posible file is corrupted: ";
		public static string ClearsAllData = "This action causes to loss unsaved data. Continue ?"; 
		public static string CloseAllData = "This action causes to loss unsaved data. Save it before closing?";		
		public static string Warning = "Warning";
        public static string NoErrors = "No errors";
        public static string NoWarnings = "No warnings";
        public static string OutOfMemory = "Sorry, but not enough memory for processing. May be your have loaded too big file. Continue?";
        public static string SaveWords = "Words have been changed. Save?";
        public static string HelpFileNotFound = "Sorry, but help file not found.";
        public static string CannotSaveDigest = "Can not save digest.";
        public static string SuccessfulProcessing = "Processing was finshed succeessfully";
		public static string SystemProfileCannotDelete="System template can not be deleted. It can be only applied.";
		public static string SystemProfileCannotRename="System template can not be renamed. It can be only applied.";
		public static string ProfileNameExists = "Template with same name already exists. Please, give your template other name. ";
		public static string BadProfileName = "Bad file name.";
		public static string StartTemplateName = "Template";
		public static string DeleteProfile = "You want to delete profile. Continue?";
		public static string TemplateSameNameExists = "Template with the same alreade exists. Rewrite anyway?";
		
		public static string DeleteSource = "Do you want to delete file(s) from sources list?";
		public static string SourceCanNotBeShown = "Please, use the special application for viewing file in this format...";
		/// <summary>
		/// The text carries font markup, so a translation has to keep the tags for it to render the
		/// same way.
		/// </summary>
		public static string NeedDoubleClickForViewingSource = "<font size=\"-3\">double click on source item for viewing it</font>";

        public static string MessageProductNotActivated = "Product is not activated and trial period ended.";
        /// <summary>
        /// {0} receives the day count and \r\n splits the message into two lines; a translation
        /// must keep {0}, and a placeholder such as {1} with a single argument makes string.Format
        /// throw.
        /// </summary>
        public static string MessageDaysToActivate = "You have {0} days to activate Digest.Desktop\r\nAfter end date Digest.Desktop will not work in your computer";
        public static string MessageAlreadyActivated = "Already activated";
        public static string MessagePleaseEnterValidLicense = "Please, enter valid license code.";
        public static string MessagePleaseEnterValidActivationCode = "Please, enter valid activation code.";
        public static string MessageInvalidActivationCode = "Invalid activation code!";
        public static string MessageThanksForActivation = "Thanks for activate program. Last version you can get from our portal www.portal.example";
        public static string MessageActivationDone = "Activation done.";
        public static string MessageErrorActivationChecking = "Error at activation checking. Maybe you are not administrator on this computer. Original exception text:";

        public static string MessageUpdateServiceCaption = "Update reminder";
        /// <summary>
        /// {0} receives the site address, and the same placeholder rule applies as above.
        /// </summary>
        public static string MessageHasNewerVersion = "Please, visit site {0} to get newer version of Digest.Desktop. Open it now?";
        public static string MessageLastVersion = "You already have a latest version of DIGEST.desktop software.";
        public static string ErrorAtCheking = "Can not check updates. Please, check your Internet connection.";
        public static string ErrorTooLong = "File with version info is too long.";
        public static string ErrorAtChecking = "Error at checking updates:";
        public static string ErrorInSyntax = "Unexpected syntax of version info file.";
        
        public static string Clipboard = "Clipboard";
        public static string Default = "Default";
        public static string LastUsed = "Last used";
        public static string CurrentSettings = "Current settings";

        public static string ErrorInTcpConnection = "Connection error. Please, contact the administrator.";

        /// <summary>
        /// Takes two format arguments: {0} is the total query size and {1} is the server limit.
        /// Because they are indexed, a translation may put them in either order.
        /// </summary>
        public static string ErrorBigQuerySize = "Total annotation query size is {0} Bytes. Server can not process it because server data limit is: {1} Bytes. Please, give server smaller data.";
    

        /// <summary>
        /// Only subscribes the handler and translates nothing yet; the English defaults remain
        /// until TranslationManager raises LanguageChanged.
        /// </summary>
        public static void InitTranslater()
        {
            TranslationManager.LanguageChanged += new EventHandler(TranslationManager_LanguageChanged);
        }

        /// <summary>
        /// Activation-dialog messages, refreshed from the language-change handler after the general
        /// messages.
        /// </summary>
        private static void TranslateActivationDialog()
        {
            TranslateItem("MessageProductNotActivated", ref MessageProductNotActivated );
            TranslateItem("MessageDaysToActivate", ref MessageDaysToActivate );
            TranslateItem("MessageAlreadyActivated", ref MessageAlreadyActivated );
            TranslateItem("MessagePleaseEnterValidLicense", ref MessagePleaseEnterValidLicense );
            TranslateItem("MessagePleaseEnterValidActivationCode", ref MessagePleaseEnterValidActivationCode );
            TranslateItem("MessageInvalidActivationCode", ref MessageInvalidActivationCode );
            TranslateItem("MessageThanksForActivation", ref MessageThanksForActivation );
            TranslateItem("MessageActivationDone", ref MessageActivationDone );
            TranslateItem("MessageErrorActivationChecking", ref MessageErrorActivationChecking);    
        }

        /// <summary>
        /// Update-reminder messages, refreshed in the same pass.
        /// </summary>
        private static void TranslateReminderDialog()
        {
            TranslateItem("MessageUpdateServiceCaption",ref MessageUpdateServiceCaption);
            TranslateItem("MessageHasNewerVersion",ref MessageHasNewerVersion);
            TranslateItem("MessageLastVersion",ref MessageLastVersion);
            TranslateItem("ErrorAtCheking",ref ErrorAtCheking);
            TranslateItem("ErrorTooLong",ref ErrorTooLong);
            TranslateItem("ErrorAtChecking",ref ErrorAtChecking);
            TranslateItem("ErrorInSyntax",ref ErrorInSyntax);

        }

        /// <summary>
        /// Runs on each language change: refreshes the general messages, then the activation,
        /// reminder and generated-name groups. The order does not matter because each lookup writes
        /// only its own field. A new message field needs a matching TranslateItem call here or in
        /// one of the group methods; otherwise it keeps its default text.
        /// </summary>
        private static void TranslationManager_LanguageChanged(object sender, EventArgs e)
        {
          
            TranslateItem("Error",ref Error);
            TranslateItem("AbortedByUser",ref AbortedByUser);
            TranslateItem("FileNotExists",ref FileNotExists);
            TranslateItem("FileBusy",ref FileBusy);
            TranslateItem("FileCorrupted",ref FileCorrupted);
            TranslateItem("ClearsAllData",ref ClearsAllData);
            TranslateItem("CloseAllData",ref CloseAllData);
            TranslateItem("Warning", ref Warning);
            TranslateItem("NoErrors", ref NoErrors);
            TranslateItem("NoWarnings", ref NoWarnings);
            TranslateItem("OutOfMemory", ref OutOfMemory);
            TranslateItem("SaveWords", ref SaveWords);
            TranslateItem("HelpFileNotFound", ref HelpFileNotFound);
            TranslateItem("CannotSaveDigest", ref CannotSaveDigest);
            TranslateItem("SystemProfileCannotDelete", ref SystemProfileCannotDelete);
            TranslateItem("SystemProfileCannotRename", ref SystemProfileCannotRename);
            TranslateItem("ProfileNameExists", ref ProfileNameExists);
            TranslateItem("BadProfileName", ref BadProfileName);
            TranslateItem("StartTemplateName",ref StartTemplateName);
            TranslateItem("DeleteProfile",ref DeleteProfile);
            TranslateItem("DeleteSource",ref DeleteSource);
            TranslateItem("SourceCanNotBeShown",ref SourceCanNotBeShown);
            TranslateItem("NeedDoubleClickForViewingSource",ref NeedDoubleClickForViewingSource);
  	        TranslateItem("TemplateSameNameExists", ref TemplateSameNameExists );
            TranslateItem("SuccessfullRocessing",ref SuccessfulProcessing);
            TranslateItem("ErrorInTcpConnection",ref ErrorInTcpConnection);
            TranslateItem("ErrorBigQuerySize",ref ErrorBigQuerySize);

            TranslateActivationDialog();
            TranslateReminderDialog();
            TranslateDinammicalNames();
        }

        /// <summary>
        /// Labels for generated names, refreshed last in the pass.
        /// </summary>
        private static void TranslateDinammicalNames()
        {
            TranslateItem("Clipboard",ref Clipboard);
            TranslateItem("Default",ref Default);
            TranslateItem("LastUsed",ref LastUsed);
            TranslateItem("CurrentSettings",ref CurrentSettings);
        }

        /// <summary>
        /// Replaces the field with TranslationManager's string for element in Section and passes
        /// the field's current value as the third argument. Because the current value is passed
        /// rather than the English default, after the first language change that argument holds the
        /// previous translation, not the English text.
        /// </summary>
        private static void TranslateItem(string element, ref string item)
        {
            item = TranslationManager.GetString(Section, element, item);
        }
      
    }
}
