using Iveonik.Controls;

namespace Ralrilor.Digest.View
{
    /// <summary>
    /// A browser that shows text processing settings as a page.
    /// </summary>
    public class SettingsBrowser : WebbrowserIS
    {
        public void ShowTextProcessingParams(TextProcessParams settings)
        {
            DocumentText = DigestSettingsHtmlFormer.FormSettingsAsHtml(settings);
        }
    }
}
