namespace Ralrilor.Digest.View
{
    /// <summary>
    /// A page of the result: its HTML, its title and its hint.
    /// </summary>
    public interface IView
    {
        string ContentAsHtmlString { get; }
        string Title { get; }
        string Hint { get; }
    }

    /// <summary>
    /// A page that shows the source text with something marked in it.
    /// </summary>
    public interface IMarker
    {
        bool IsMarker { get; }
    }

    public delegate void NavigateElementEventHandler(object sender, NavigateElementEventArgs args);

    /// <summary>
    /// Asks the viewer to show an element of the result, named by a DigestUriFormer address.
    /// </summary>
    public interface IDigestNavigateInitiator
    {
        event NavigateElementEventHandler NeedNavigateElement;
    }

    /// <summary>
    /// Shows that an element of the result, named by a DigestUriFormer address, is the current one.
    /// </summary>
    public interface IDigestNavigator
    {
        void NavigateElement(string digestUrl);
        bool ShowRootInfo { get; set; }
    }

    /// <summary>
    /// Settings of the quick reader's cultures.
    /// </summary>
    public static class CultureSettings
    {
        public static readonly string FileName = "culture.settings";
    }
}
