/*
 * Passes each message to one listener through a single lazily created shared instance. Attach must
 * run before any message arrives, because the setter calls the stored listener directly.
 */
namespace Ralrilor.Digest
{
    public class CacheRemoting
    {
        private static CacheRemoting myInstance;
        public static IObjserver Observer;

        private CacheRemoting()
        {

        }

        public static void Attach(IObjserver observer)
        {
            Observer = observer;
        }

        public static CacheRemoting GetInstance()
        {
            if (myInstance == null)
            {
                myInstance = new CacheRemoting();
            }

            return myInstance;
        }

        public string MessageString
        {
            set
            {
                // Throws NullReferenceException when no listener has been attached.
                Observer.Notify(value);
            }
        }
    }
}
