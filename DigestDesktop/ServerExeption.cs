/*
 * Exception type that carries only a message.
 */
using System;

namespace Ralrilor.Digest
{
    class ServerExeption : Exception
    {
        public ServerExeption(string message) : base(message) { }
    }
}
