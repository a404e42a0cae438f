/*
 * Holds per-user desktop options under the fixed file name "user.settings": a zoom level that
 * starts at 2 and a quick-bar element list that starts empty.
 */
using System.Collections.Generic;

namespace Ralrilor.Digest
{
    public class DesktopSettings : BaseSerializator
    {
        public static readonly string FileName = "user.settings";

        private int _Zoom = 2;
        public int Zoom
        {
            get
            {
                return _Zoom;
            }
            set
            {
                _Zoom = value;
            }
        }

        private List<string> _QuickBarElements = new List<string>();

        public List<string> QuickBarElements
        {
            get { return _QuickBarElements; }
            // The setter replaces the list reference as given, null included.
            set { _QuickBarElements = value; }
        }
    }
}
