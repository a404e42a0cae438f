/*
 * Makes a user control act as an image button with three looks: the unfocused image at rest, the
 * enter image while the pointer is over it, and the press image while a mouse button is held down.
 * Handlers on both the control and its caption label swap BackgroundImage between these images. A
 * leave, a release, or a move past the edges restores the unfocused image, and a disabled button
 * shows a grayscale copy of it.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace Ralrilor.Digest.View.ToolBar
{
    public partial class StateButton : UserControl
    {
        private Image mouseEnterImage;
        private Image unFocusedImage;
        private Image mousePressImage;

        [Localizable(true)]
        public string Caption
        {
            get { return caption.Text; }
            set { caption.Text = value; }
        }
        public Image MouseEnterImage
        {
            get { return mouseEnterImage; }
            set { mouseEnterImage = value; }
        }
        public Image UnFocusedImage
        {
            get { return unFocusedImage; }
            set 
            {
                unFocusedImage = value;
                // The image is shown at once, so assigning it sets the resting look without
                // waiting for a mouse event.
                BackgroundImage = unFocusedImage;
            }
        }
        public Image MousePressImage
        {
            get { return mousePressImage; }
            set { mousePressImage = value; }
        }
        public Image CurrentImage
        {
            get
            {
                return BackgroundImage;
            }
        }
        public StateButton()
        {
            InitializeComponent();

            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }
        private void StateButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Each swap is skipped when its image is null, so a state with no image keeps the
            // current look.
            if (mousePressImage != null)
                BackgroundImage = mousePressImage;
        }
        private void StateButton_MouseEnter(object sender, EventArgs e)
        {
            if (MouseEnterImage != null)
                BackgroundImage = MouseEnterImage;
        }

        private void StateButton_MouseLeave(object sender, EventArgs e)
        {
            if (unFocusedImage != null)
                BackgroundImage = unFocusedImage;
        }

        private void StateButton_MouseUp(object sender, MouseEventArgs e)
        {
            if (unFocusedImage != null)
                BackgroundImage = unFocusedImage;
        }

        private void StateButton_MouseHover(object sender, EventArgs e)
        {

        }

        private void StateButton_MouseMove(object sender, MouseEventArgs e)
        {
            // While a button is held, the control keeps getting moves past its edges in its own
            // coordinates, so X = -3 or X = Width counts as leaving.
            if (e.X < 0 || e.Y < 0 || e.X >= Width || e.Y >= Height)
            {
                StateButton_MouseLeave(sender, new EventArgs());
            }
        }

        private void caption_Click(object sender, EventArgs e)
        {
            // Raises a click on the caption label as the control's own Click, so subscribers get
            // one event wherever the button is hit.
            OnClick(e);
        }

        private void StateButton_EnabledChanged(object sender, EventArgs e)
        {
            // When the button is disabled and UnFocusedImage is null, MakeGrayImage throws; the
            // exception is swallowed and the shown image stays unchanged.
            try
            {
                // The gray copy is made for each disable, so the one shown is let go when replaced.
                Image shown = BackgroundImage;
                if(Enabled)
                    BackgroundImage = unFocusedImage;
                else
                    BackgroundImage = MakeGrayImage(unFocusedImage);
                if (shown != null && shown != unFocusedImage && shown != mouseEnterImage && shown != mousePressImage)
                    shown.Dispose();
            }
            catch(Exception)
            {}
        }
        private Bitmap MakeGrayImage(Image image)
        {
            // Works on a copy, so the stored unfocused image is untouched and can be shown again
            // on re-enable.
            Bitmap source = image.Clone() as Bitmap;

            for (int y = 0; y < image.Height; y++)
            {
                for (int x = 0; x < image.Width; x++)
                {                    
                    Color pixelColor = source.GetPixel(x, y);

                    // Pixels with A = 0 stay as they are; FromArgb with three values makes every
                    // other pixel an opaque gray.
                    if (pixelColor.A >= 1)
                    {
                        // Example: (100, 150, 200) gives 450 / 3 + 30 = 180, and (250, 250, 250)
                        // gives 280, which is clamped to 255.
                        byte grey = CutToByte((pixelColor.R + pixelColor.G + pixelColor.B) / 3+30);
                        Color grayPixel = Color.FromArgb(grey, grey, grey);
                        source.SetPixel(x,y,grayPixel);
                    }
                }
            }

            return source;
        }
        private byte CutToByte(float value)
        {
            if (value < 0)
                return 0;
            if (value > 255)
                return 255;
            return (byte)value;
        }
    }
}
