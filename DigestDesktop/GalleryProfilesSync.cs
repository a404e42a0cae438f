/*
 * Keeps a gallery of buttons in step with the templates of a TemplatesManager, one button per
 * template. A click is reported as a TemplateChanged event carrying the template's file name
 * without extension. Each button shows a generated 90×50 dark gray image with the template name,
 * cut to fit, and keeps the file name in its Tag. SetActiveProfile and GetActiveProfile find the
 * active button through that Tag. Update rebuilds every button and so loses the checked state;
 * Translate reads the active name first and restores it after rebuilding.
 */
using System;
using System.Drawing.Imaging;
using System.Drawing;
using DevComponents.DotNetBar;

namespace Ralrilor.Digest
{
    public class GalleryProfilesSync
    {
        public event TemplatesSync.TemplateEventHandler TemplateChanged;

        protected virtual void OnTemplateChanged(TemplatesSync.TemplateEventArgs args)
        {
            if (TemplateChanged != null)
            {
                TemplateChanged(this, args);
            }
        }

        GalleryContainer _gallery;
        TemplatesManager _templateManager;

        public GalleryProfilesSync(GalleryContainer gallery, TemplatesManager templateManager)
        {
            _gallery = gallery;
            _templateManager = templateManager;

            Update();
        }

        #region Image creation
        Image CreateProfileImage(string name, Color backColor, Size size)
        {
            Bitmap bmp = new Bitmap(size.Width, size.Height, PixelFormat.Format24bppRgb);
            SetColor(bmp, backColor);
            Graphics gr = Graphics.FromImage(bmp);
            Font fnt = new Font("Arial", 10);
            Brush brush = new SolidBrush(Color.White);
            // The text box starts 10 pixels above the vertical middle; on the 50-pixel-high image
            // it runs from y=15 down to y=50.
            RectangleF rect = new RectangleF(3, size.Height/2-10, size.Width-3, size.Height/2+10);
            gr.DrawString(name, fnt, brush, rect);
            gr.Dispose();
            fnt.Dispose();
            brush.Dispose();
            return bmp;
        }

        void SetColor(Bitmap bmp, Color color)
        {
            Graphics gr = Graphics.FromImage(bmp);
            Brush brush = new SolidBrush(color);
            gr.FillRectangle(brush, 0, 0, bmp.Width, bmp.Height);
            gr.Dispose();
            brush.Dispose();
        }
        #endregion


        public void Update()
        {
            _gallery.SubItems.Clear();
            foreach (TemplatesManager.Template template in _templateManager.Templates)
            {
                _gallery.SubItems.Add(CreateButton(template));
            }
        }

        ButtonItem CreateButton(TemplatesManager.Template template)
        {
            ButtonItem button = new ButtonItem();
            button.Image = CreateProfileImage(CutName(template.ToString()), Color.DarkGray, new Size(90, 50));
            button.Tag = template.FileNameWithoutExtention;
            button.CanCustomize = false;
            button.Tooltip = template.ToString();
            button.Click += new EventHandler(button_Click);
            return button;
        }

        int _maxNameLength = 10;
        string CutName(string name)
        {
            if (name.Length <= _maxNameLength)
            {
                return name;
            }
            // Keeps one character fewer than the limit before the ellipsis: an 11-character name
            // becomes its first 9 characters plus "...", 12 in all.
            return name.Substring(0, _maxNameLength-1) + "...";
        }

        void button_Click(object sender, EventArgs e)
        {
            // The Tag, set in CreateButton, holds the template's file name without extension.
            OnTemplateChanged(new TemplatesSync.TemplateEventArgs((sender as ButtonItem).Tag as string));
        }

        public void SetActiveProfile(string name)
        {
            // Everything is cleared first, so at most one button ends up checked; a null name
            // leaves all unchecked.
            foreach (ButtonItem button in _gallery.SubItems)
            {
                button.Checked = false;
            }

            if (name == null)
            {
                return;
            }

            foreach (ButtonItem button in _gallery.SubItems)
            {
                // Names match case-insensitively, and only the first matching button is checked.
                if (string.Compare(button.Tag as string, name, true) == 0)
                {
                    button.Checked = true;
                    break;
                }
            }
        }

        public string GetActiveProfile()
        {
            foreach (ButtonItem button in _gallery.SubItems)
            {
                if (button.Checked)
                {
                    return button.Tag as string;
                }
            }
            return null;
        }

        public void Translate()
        {
            string activeName = GetActiveProfile();
            Update();
            SetActiveProfile(activeName);
        }
    }
}
