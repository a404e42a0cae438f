using System;
using System.Runtime.InteropServices;

namespace Iveonik.Controls
{
    /// <summary>
    /// A browser that finds text in its page.
    /// </summary>
    public interface ISearchableBrowser
    {
        bool Search(string text, bool forward, bool matchWholeWord, bool matchCase);
    }

    /// <summary>
    /// How highlighted text is drawn (the values of an IHTMLRenderStyle).
    /// </summary>
    public class HightLightningStyle
    {
        public string DefaultTextSelection;
        public object TextBackgroundColor;
        public object TextColor;
        public string TextDecoration;
        public object TextDecorationColor;
        public string TextUnderlineStyle;
    }

    public enum OLECMDID
    {
        OLECMDID_ZOOM = 19,
        OLECMDID_OPTICAL_ZOOM = 63
    }

    public enum OLECMDEXECOPT
    {
        OLECMDEXECOPT_DONTPROMPTUSER = 2
    }

    /// <summary>
    /// The IE control's automation interface (IWebBrowser2), with the calls the browser makes.
    /// </summary>
    [ComImport, Guid("D30C1661-CDAF-11D0-8A3E-00C04FC9E26E"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IComWebBrowser
    {
        [DispId(102)]
        void Stop();

        [DispId(502)]
        void ExecWB(OLECMDID cmdID, OLECMDEXECOPT cmdexecopt, ref object pvaIn, IntPtr pvaOut);
    }
}
