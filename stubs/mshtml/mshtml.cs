// Stand-in for mshtml (the Internet Explorer HTML COM interop assembly, Windows only, not available
// here): only the interfaces and members Iveonik.Controls.WebbrowserIS calls, so that it compiles.
// They are plain interfaces, not COM imports: the IE renderer is not rebuilt (Mono's WebBrowser
// exposes no such DOM), so casts to them fail or give null at run time.
namespace mshtml
{
    public interface IHTMLDocument2
    {
        object body { get; }
        IHTMLSelectionObject selection { get; }
    }

    public interface IHTMLDocument4
    {
        IHTMLRenderStyle createRenderStyle(string v);
    }

    public interface IHTMLBodyElement
    {
        IHTMLTxtRange createTextRange();
    }

    public interface IHTMLSelectionObject
    {
        object createRange();
    }

    public interface IHTMLTxtRange
    {
        string text { get; }
        bool execCommand(string cmdID, bool showUI, object value);
        int moveStart(string unit, int count);
        int moveEnd(string unit, int count);
        IHTMLTxtRange duplicate();
        void collapse(bool start);
        bool isEqual(IHTMLTxtRange range);
        bool findText(string text, int count, int flags);
        void select();
        void scrollIntoView(bool start);
    }

    public interface IHTMLRenderStyle
    {
        string defaultTextSelection { get; set; }
        object textBackgroundColor { get; set; }
        object textColor { get; set; }
        string textDecoration { get; set; }
        object textDecorationColor { get; set; }
        string textUnderlineStyle { get; set; }
    }

    public interface IMarkupPointer
    {
    }

    public interface IMarkupServices
    {
        void CreateMarkupPointer(out IMarkupPointer pointer);
        void MovePointersToRange(IHTMLTxtRange range, IMarkupPointer start, IMarkupPointer end);
    }

    public interface IDisplayPointer
    {
        void MoveToMarkupPointer(IMarkupPointer pointer, IDisplayPointer lineContext);
    }

    public interface IDisplayServices
    {
        void CreateDisplayPointer(out IDisplayPointer pointer);
    }

    public interface IHighlightSegment
    {
    }

    public interface IHighlightRenderingServices
    {
        void AddSegment(IDisplayPointer start, IDisplayPointer end, IHTMLRenderStyle renderStyle, out IHighlightSegment segment);
    }
}
