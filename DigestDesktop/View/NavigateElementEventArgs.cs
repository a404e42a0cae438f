/*
 * Event data that carries one digest URI, set at construction and read-only afterward.
 */
using System;

namespace Ralrilor.Digest.View
{
    public class NavigateElementEventArgs:EventArgs
    {
        public readonly string DigestUri;
        public NavigateElementEventArgs(string digestUri)
        {
            DigestUri = digestUri;
        }
    }
}
