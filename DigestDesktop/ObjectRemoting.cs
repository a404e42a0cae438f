/*
 * Remote callers reach SendData through a proxy, which forwards each message to the shared hub's
 * listener.
 */
using System;
using System.Runtime.Remoting;

namespace Ralrilor.Digest
{
    public class ObjectRemoting : MarshalByRefObject
    {
        public ObjectRemoting()
        {

        }

        public void SendData(string message)
        {
            CacheRemoting.GetInstance().MessageString = message;
        }

    }
}
