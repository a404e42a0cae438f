// Stand-in for Etier.IconHelper (free "IconHelper" sample code reading shell icons through shell32,
// not available here): IconReader and IconListManager, using the stock System.Drawing.SystemIcons.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Etier.IconHelper
{
    public class IconReader
    {
        public enum IconSize
        {
            Large,
            Small
        }

        /// <summary>Returns the stock application icon at 16 or 32 pixels; linkOverlay is ignored.</summary>
        public static Icon GetFileIcon(string name, IconSize size, bool linkOverlay)
        {
            int side = size == IconSize.Small ? 16 : 32;
            Icon stock = new Icon(SystemIcons.Application, side, side);
            if (stock.Width == side)
            {
                return stock;
            }
            // Mono's stock icons hold only one size, so scale it.
            using (Bitmap bitmap = new Bitmap(stock.ToBitmap(), side, side))
            {
                return Icon.FromHandle(bitmap.GetHicon());
            }
        }
    }

    public class IconListManager
    {
        private readonly Dictionary<string, int> _indexByExtension = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private readonly ImageList _small;
        private readonly ImageList _large;

        public IconListManager(ImageList smallImageList, ImageList largeImageList)
        {
            _small = smallImageList;
            _large = largeImageList;
        }

        /// <summary>Adds one icon per file extension to both lists and returns its index.</summary>
        public int AddFileIcon(string filePath)
        {
            string extension = Path.GetExtension(filePath);
            int index;
            if (!_indexByExtension.TryGetValue(extension, out index))
            {
                index = _small.Images.Count;
                _small.Images.Add(IconReader.GetFileIcon(filePath, IconReader.IconSize.Small, false));
                _large.Images.Add(IconReader.GetFileIcon(filePath, IconReader.IconSize.Large, false));
                _indexByExtension.Add(extension, index);
            }
            return index;
        }
    }
}
