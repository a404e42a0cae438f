/*
 * Event data telling listeners whether any sources are present; FileListControl raises it.
 */
using System;

namespace Ralrilor.Digest
{
    public class SourceEventArgs : EventArgs
    {
        public readonly bool SourcesEnabled;

        public SourceEventArgs(bool sourcesEnabled)
        {
            SourcesEnabled = sourcesEnabled;
        }
    }
}
