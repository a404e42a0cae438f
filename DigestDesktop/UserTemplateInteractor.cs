/*
 * Runs the dialogs for deleting, renaming and saving setting profiles, then calls the templates
 * manager once the user has confirmed. Rename and save share one name prompt. That prompt repeats
 * until it gets a name that is valid as a file name, is not reserved, and either is new or may
 * overwrite an existing profile. It returns null whenever the user backs out.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace Ralrilor.Digest
{
    public static class UserTemplateInteractor
    {
        public static bool DeleteTemplate(string name, TemplatesManager templatemanager)
        {
            // Reserved system profiles are refused with a message and never reach the confirmation
            // dialog.
            if (TemplatesManager.IsReservedProfileName(name))
            {
                MessageBox.Show(UserMessages.SystemProfileCannotDelete);
                return false;
            }
            // The result is RemoveTemplate's own result after a Yes; a No returns false.
            if (MessageBox.Show(UserMessages.DeleteProfile, UserMessages.Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                return templatemanager.RemoveTemplate(name);
            return false;
        }
        private static string AllowTemplateName(ITemplateNameDialog nameDialog, string name, TemplatesManager templatemanager)
        {
            bool done = false;
            // The loop ends only through a return. A bad or reserved name shows a message and asks
            // again, starting from the original name each time.
            while (!done)
            {
                if (nameDialog.EnterName(name) == DialogResult.OK)
                {
                    if (!ValidFileName(nameDialog.EnteredName))
                        MessageBox.Show(UserMessages.BadProfileName);
                    else if (TemplatesManager.IsReservedProfileName(nameDialog.EnteredName))
                        MessageBox.Show(UserMessages.SystemProfileCannotRename);
                    else if (templatemanager.GetTemplate(nameDialog.EnteredName) != null)
                    {
                        // Yes keeps the existing name (the caller then overwrites it), Cancel
                        // abandons the operation, and No falls through to prompt again.
                        switch (MessageBox.Show(UserMessages.TemplateSameNameExists, UserMessages.Warning,
                            MessageBoxButtons.YesNoCancel))
                        {
                            case DialogResult.Yes:
                                return nameDialog.EnteredName;
                            case DialogResult.Cancel:
                                return null;
                        }
                    }
                    else
                        return nameDialog.EnteredName;
                }
                else
                    return null;
            }
            return null;
        }
        /// <summary>
        /// Example: "my:profile" fails on the ':' character and " work" fails on its leading space,
        /// while "work " passes; an empty string also fails.
        /// </summary>
        private static bool ValidFileName(string name)
        {
            char[] invalidChars=Path.GetInvalidFileNameChars();
            foreach (char c in invalidChars)
            {
                if (name.IndexOf(c) != -1)
                    return false;
            }
            if (name.Length == 0)
                return false;
            if (name[0] == ' ')
                return false;
            return true;
        }
        public static string RenameTemplate(ITemplateNameDialog nameDialog, string name, TemplatesManager templatemanager)
        {
            string newName = AllowTemplateName(nameDialog, name, templatemanager);
            if (newName != null)
            {
                // The old name is also the dialog's starting text, and choosing the profile's own
                // name leads to the same-name question.
                templatemanager.RenameProfile(name, newName);
                return newName;
            }
            return null;
        }
        public static string SaveTemplate(ITemplateNameDialog nameDialog, TemplatesManager templatemanager, TextProcessParams settings)
        {
            // The prompt starts from UserMessages.StartTemplateName, and only an accepted name is
            // saved and returned.
            string name = AllowTemplateName(nameDialog, UserMessages.StartTemplateName, templatemanager);
            if (name != null)
            {
                templatemanager.SaveSettingsAsTemplate(name, settings);
                return name;
            }
            return null;
        }
    }
}
