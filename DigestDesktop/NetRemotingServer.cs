/*
 * Receives text from another process over .NET Remoting IPC and raises it as an event. Start opens
 * an IPC port named "Server" and publishes ObjectRemoting as a singleton at the URI given to the
 * constructor. It then attaches this object to CacheRemoting. Notify wraps text in ClentData and
 * raises GetDataFromClient to the subscribers.
 */
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Security.Permissions;

namespace Ralrilor.Digest
{
    [SecurityPermission(SecurityAction.Demand)]
    public class NetRemotingServer : IObjserver
    {
        private ObjectRemoting remotableObject;
        private IpcChannel chan;
        private DataFromClientEventHandler dataFromClient;
        public event DataFromClientEventHandler GetDataFromClient
        {
            // Add and remove lock on this instance so that concurrent subscriptions do not
            // overwrite each other's delegate updates.
            add
            {
                lock (this)
                {
                    dataFromClient += value;
                }
            }
            remove
            {
                lock (this)
                {
                    dataFromClient -= value;
                }
            }
        }
        
        protected virtual void OnGetDataFromClient(ClentData args)
        {
            // When no handler is subscribed, the notification is dropped.
            if (dataFromClient != null)
            {
                dataFromClient(this, args);
            }
        }

        readonly string _channel;

        public NetRemotingServer(string Channel)
        {
            _channel = Channel;
        }
        public void Start()
        {
            // Any exception from these steps is caught and ignored, so Start returns normally even
            // when the channel or the service was not registered.
            try
            {
                remotableObject = new ObjectRemoting();
                chan = new IpcChannel("Server");
                ChannelServices.RegisterChannel(chan, false);
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(ObjectRemoting), _channel, WellKnownObjectMode.Singleton);
                CacheRemoting.Attach(this);
            }
            catch
            {
            }
        }
        public void Notify(string text)
        {
            OnGetDataFromClient(new ClentData(text));
        }
        public delegate void DataFromClientEventHandler(object sender, ClentData args);
    }
}
