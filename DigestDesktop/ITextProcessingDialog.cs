/*
 * A modal dialog contract: it processes the given sources with the given parameters, then exposes
 * the result.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Ralrilor.Digest
{
    public interface ITextProcessingDialog
    {
        DialogResult ShowDialog(IWin32Window owner, IEnumerable<BaseSourceItem> files, TextProcessParams textProcessingParams);
        TextProcessingResult TextProcessingResult { get; }
    }
}
