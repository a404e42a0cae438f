/*
 * Remembers each window's size, position, start position and window state in an XML file and
 * restores them when the window is registered. The manager loads the list of per-window records
 * from its file once. AddForm matches a form to a record by its Name and hooks the form's resize
 * events. Each record then saves the whole manager back to the same file when the user finishes
 * resizing or moving. Records hold a back-reference to the manager, set through SetManager,
 * because a record by itself cannot write the file.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using Atom.Communications.Streams;
using Zenvavan.Ralrilor.Digest.Client;
using System.Collections.Generic;

namespace Ralrilor.Digest
{
    [Serializable]
    [XmlRoot("DigestFormsSettings")]
    public class SettingsFormManager
    {
        #region Field

        [XmlArray("FormElement")]
        private List<FormSettings> _formList = new List<FormSettings>();

        public readonly string FilePath;
        public static readonly string DesktopFileName = "formSettings.xml";

        public List<FormSettings> FormsList
        {
            get { return _formList; }
            set { _formList = value; }
        }

        #endregion

        #region Method

        /// <summary>
        /// Creates an empty manager without reading any file; FilePath stays unset.
        /// </summary>
        public SettingsFormManager()
        {
        }

        public SettingsFormManager(string filepath)
        {
            FilePath = filepath;
            try // на случай, если вдруг выбросит исключение из-за плохого файла
            {
                // A missing, locked or malformed file leaves the list empty, so every form is then
                // treated as new; only the loaded list is kept, not the loaded object.
                var man = XmlUtility.XmlStr2Obj<SettingsFormManager>(LoadStrFromFile(FilePath));
                _formList = man._formList;
            }
            catch 
            { }
        }

        public void AddForm(Form form)
        {
            // Records are matched on the form's Name, so two forms sharing a Name share one
            // record.
            var formSettings = _formList.Find
                (f => f.FormName.Equals(form.Name));
            if (formSettings == null)
            {
                formSettings = new FormSettings();
                formSettings.SetManager(this);
                formSettings.InitForm(form);
                _formList.Add(formSettings);
            }
            else
            {
                // Stored values are applied to the form before InitForm, because InitForm reads
                // the form's current size back into the record. In the reverse order, the stored
                // values would be overwritten by the form's current size.
                formSettings.SetManager(this);
                formSettings.FillFormFromSettings(form);
                formSettings.InitForm(form);
            }
        }

        public string ToXmlString()
        {
            return XmlUtility.Obj2XmlStr(this);
        }

        private SettingsFormManager LoadFromFile()
        {
            return XmlUtility.XmlStr2Obj<SettingsFormManager>(LoadStrFromFile(FilePath));
        }

        public void Save()
        {
            // FileMode.Create replaces any existing file, so the file always holds exactly the
            // current list of records.
            SaveStrToFile(FilePath, ToXmlString());
        }

        private string LoadStrFromFile(string filePath)
        {
            using (var stream = new FileStream
                (filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                using (var reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        private void SaveStrToFile(string filePath, string settings)
        {
            using (var stream = new FileStream
                (filePath, FileMode.Create, FileAccess.Write, FileShare.Write))
            {
                using (var writer = new StreamWriter(stream))
                {
                    writer.Write(settings);
                }
            }
        }



        #endregion

        /// <summary>
        /// Snapshot of one window, serialized by its public properties; Form is excluded from XML
        /// and only links the record to the live window.
        /// </summary>
        public class FormSettings
        {
            #region FormSettings

            private object _manager;
            private Form _Form;
            private int _width;
            private int _height;
            private Point _location;
            private string _formName;

            private FormWindowState _windowState;
            private FormStartPosition _startPosition;

            [XmlIgnore]
            public Form Form
            {
                get { return _Form; }
                set { _Form = value; }
            }

            public int Width
            {
                get { return _width; }
                set { _width = value; }
            }

            public int Height
            {
                get { return _height; }
                set { _height = value; }
            }

            public Point Location
            {
                get { return _location; }
                set { _location = value; }
            }

            #region Для поиска в массиве при проверке существования формы

            public string FormName
            {
                get { return _formName; }
                set { _formName = value; }
            }

            #endregion

            public FormWindowState WindowState
            {
                get { return _windowState; }
                set { _windowState = value; }
            }

            public FormStartPosition StartPosition
            {
                get { return _startPosition; }
                set { _startPosition = value; }
            }

            #endregion

            #region Method

            public FormSettings()
            {
            }

            public void InitForm(Form form)
            {
                Form = form;
                _formName = form.Name;
                TrySetSettings(Form);
                Form.ResizeBegin += Form_ResizeBegin;
                Form.ResizeEnd += Form_ResizeEnd;
            }

            public void FillFormFromSettings(Form form)
            {
                form.Height = Height;
                form.Width = Width;
                form.StartPosition = StartPosition;
                form.Location = Location;
                form.WindowState = WindowState;
            }

            /// <summary>
            /// Captures the final bounds and writes the file; ResizeBegin only captures, so the
            /// save happens once per move or resize.
            /// </summary>
            private void Form_ResizeEnd(object sender, System.EventArgs e)
            {
                TrySetSettings(Form);
                SaveCurrSettings();
            }

            private void Form_ResizeBegin(object sender, System.EventArgs e)
            {
                TrySetSettings(Form);
            }

            /// <summary>
            /// Size, location and start position are captured only in the Normal state, so a
            /// maximized window keeps its last normal bounds for restoring. For example, an 800x600
            /// window that is then maximized still records 800x600, with WindowState Maximized.
            /// Minimized is never stored, so a restored window never opens minimized.
            /// </summary>
            public void TrySetSettings(Form form)
            {
                if (form.WindowState == FormWindowState.Normal)
                {
                    Height = form.Height;
                    Width = form.Width;
                    StartPosition = form.StartPosition;
                    Location = form.Location;
                }
                if (form.WindowState != FormWindowState.Minimized)
                {
                    WindowState = form.WindowState;
                }
            }

            private void SaveCurrSettings()
            {
                // Write failures are swallowed so a resize never raises an error; with no manager
                // set, nothing is written.
                try
                {
                    var man = _manager as SettingsFormManager;
                    if (man != null)
                    {
                        man.Save();
                    }
                }
                catch
                {
                }
            }

            public void SetManager(object manager)
            {
                _manager = manager;
            }

            #endregion
        }
    }
}
