/*
 * An event argument that carries one read-only text value.
 */
using System;

namespace Ralrilor.Digest
{
    public class ClentData : EventArgs
    {
        public readonly string Text;
        public ClentData(string text)
        {
            Text = text;
        }

    }
}
