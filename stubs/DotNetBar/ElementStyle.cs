// Stand-in for DevComponents DotNetBar (commercial UI suite, not available here): ElementStyle,
// the style object behind Border and BackgroundStyle. Only the style class name is kept; it does nothing.
namespace DevComponents.DotNetBar
{
    public class ElementStyle
    {
        public string Class { get; set; }
    }
}
