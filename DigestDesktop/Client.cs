/*
 * Carries one request and one response over a TCP connection, optionally wrapped in TLS, using a
 * per-instance state object that decides what each public call does. Connect installs a creation
 * state that opens the socket and stream and then moves to sending. DataSend writes the query in
 * send-buffer chunks and moves to receiving. DataReceive reads a size prefix and then the rest of
 * the response, and moves to closing; Terminate shuts the connection down and leaves a fresh
 * creation state. The state classes work directly on the transport's client, stream, timeouts and
 * notification method, and every chunk written or read stamps the last-activity time and raises
 * TransferedData.
 */
using System;
using System.Windows.Forms;

using System.Threading;
using System.Net.Sockets;
using System.Net;
using System.Net.Security;

using System.IO;

using System.Xml.Serialization;

namespace Ralrilor.Digest
{
    /// <summary>
    /// TCP/IP реализация транспорта, соединение посылкой
    /// </summary>
    public  class TCPDataTransport : ITransport,ICloneable
    {
         /// <summary>
         /// Given the bytes collected so far (at least CountBytesToDetectSize of them), returns the
         /// total number of response bytes counted from the first byte received; DataReceive uses
         /// it to know when to stop reading.
         /// </summary>
         public readonly DataPassedSizeHandler DataPassedSize; 
        
        TcpClient client;
        // да, такой же, но это не точно. в дальнейшем может быть aplication layer protocol
        public readonly int CountBytesToDetectSize = DigestTransportProtocol.CountBytesToDetectSize;

        /// <summary>
        /// Either the raw network stream or an SslStream over it, set by the creation state; every
        /// read and write goes through it.
        /// </summary>
        Stream _stream;

        public readonly ClientTCPConnectionSettings Settings;


        /// <summary>
        /// Base of the state objects: the default Connect and DataSend do nothing and DataReceive
        /// returns null, so a call made in a state that does not override it has no effect.
        /// </summary>
        protected abstract class TCPTransportState
        {
            public readonly TransportState TransportState;
            /// <summary>
            /// Создает новый экземпляр класса TCPTransportState
            /// </summary>
            public TCPTransportState(TransportState state)
            {
                TransportState = state;
            }

            public virtual void Connect(TCPDataTransport transport)
            {
            }

            public virtual void DataSend(TCPDataTransport transport, byte[] data)
            {
            }

            public virtual byte[] DataReceive(TCPDataTransport transport)
            {
                return null;
            }

            /// <summary>
            /// Close is shared by all states: it shuts both directions of the socket, closes stream
            /// and client, then installs a new TCPCreation so the transport can be connected again.
            /// </summary>
            public void Close(TCPDataTransport transport)
            {
                transport.client.Client.Shutdown(SocketShutdown.Both);
                transport._stream.Close();
                transport.client.Close();
                ChangeState(transport, TCPCreation.Instance());
            }

             protected  void ChangeState(TCPDataTransport transport, TCPTransportState state)
            {
                transport.ChageState(state);
            }
        }


        //переходы состояний
        protected abstract class Creation : TCPTransportState
        {
            /// <summary>
            /// Implemented by the plain and TLS variants; it must leave transport._stream ready for
            /// writing before the state moves to sending.
            /// </summary>
            protected abstract void CreateStream(TCPDataTransport transport);
            public Creation() : base(TransportState.BeforeConnection) { }
            
            public override void Connect(TCPDataTransport transport)
            {
                    transport.client = new TcpClient();

                    string serverAddress = transport.Settings.ServerAddress;
                    IPAddress ipaddr; 
                    // A literal IP address is used as is; a host name is resolved through DNS and
                    // the last address of the returned list is taken.
                    if (!IPAddress.TryParse( serverAddress, out ipaddr))
                    {
                        IPHostEntry hosts = Dns.GetHostEntry(serverAddress);
                        ipaddr = hosts.AddressList[hosts.AddressList.Length-1];
                    }
                    transport.client.Connect(ipaddr, transport.Settings.PortNumber);
                    // The stream is created after the socket connects because it wraps the
                    // connected client's stream; only when both succeed does the transport move on
                    // and accept DataSend.
                    CreateStream(transport);
                    ChangeState(transport, TCPSender.Instance());
            }
            
        }

        class TCPCreation : Creation
        {
            public static TCPCreation Instance()
            {
                return new TCPCreation();
            }


            protected override void CreateStream(TCPDataTransport transport)
            {
                transport._stream = transport.client.GetStream();
            }
        }

        class TCPClosing : TCPTransportState
        {
            public TCPClosing() : base(TransportState.ClosingConnection)
            {
            }

            public static TCPClosing Instance()
            {
                return new TCPClosing();
            }
        }

        class TCPSender : TCPTransportState
        {
            public TCPSender() : base(TransportState.SendingQuery)
            {
            }

            public static TCPSender Instance()
            {
                return new TCPSender();
            }

            public override void DataSend(TCPDataTransport transport, Byte[] data)
            {
                TcpClient client = transport.client;
                // The transport's timeout, 60 seconds by default, applies to each write.
                client.SendTimeout = transport.sendTimeout;
                int sendBufferSize = client.SendBufferSize;
                int lengthTransferSequence = data.Length / sendBufferSize;
                // Counts the full chunks, keeping one back for the tail write when the length
                // divides evenly. With a buffer of 8192, 20000 bytes give two full chunks and a
                // 3616-byte tail; 16384 bytes give one full chunk and an 8192-byte tail; an empty
                // array writes nothing.
                if (data.Length == lengthTransferSequence * sendBufferSize) lengthTransferSequence--;
                int r = 0;
                for (int i = 0; i < lengthTransferSequence; i++)
                {
                    transport._stream.Write(data, r, sendBufferSize);
                    transport.OnTransferedData();
                    r += sendBufferSize;
                    // Flushing after each chunk pushes it through the stream before the next one
                    // is written.
                    transport._stream.Flush();
                }
                if (data.Length > r)
                {
                    transport._stream.Write(data, r, data.Length - r);
                    transport.OnTransferedData();
                    transport._stream.Flush();
                }

                // Sending always ends in the receiver state, so DataReceive is the expected next
                // call.
                ChangeState(transport, TCPReciever.Instance());
            }
        }

        protected class SSLCreation : Creation
        {
            public static SSLCreation Instance()
            {
                return new SSLCreation();
            }

            protected override void CreateStream(TCPDataTransport transport)
            {
                // Wraps the network stream in an SslStream that closes the inner stream along with
                // it and checks the server certificate through ValidateServerCertificate; the TLS
                // handshake runs at once, with the configured server address as the expected host
                // name.
                transport._stream = new SslStream(transport.client.GetStream(), false,
                                                  new RemoteCertificateValidationCallback(
                                                      ValidateServerCertificate),
                                                  null);
                (transport._stream as SslStream).AuthenticateAsClient(transport.Settings.ServerAddress);
            }

            private static bool ValidateServerCertificate(
                Object sender,
                System.Security.Cryptography.X509Certificates.X509Certificate certificate,
                System.Security.Cryptography.X509Certificates.X509Chain chain,
                SslPolicyErrors sslPolicyErrors)
            {
                // Accepts the certificate only when the chain and name checks reported no policy
                // errors.
                return sslPolicyErrors == SslPolicyErrors.None;
            }
        }

        class TCPReciever : TCPTransportState
        {
            public TCPReciever() : base(TransportState.WaitingForResponse)
            {
            }

            public static TCPReciever Instance()
            {
                return new TCPReciever();
            }

            public override byte[] DataReceive(TCPDataTransport transport)
            {
                TcpClient client = transport.client;
                client.ReceiveTimeout = transport.receiveTimeout;
                // Data holds the first-phase bytes; each read puts at most ReceiveBufferSize bytes
                // into trData, which are then copied in.
                Byte[] Data = new byte[client.ReceiveBufferSize * 2];
                int r = 0;
                Byte[] trData = new Byte[2 * client.ReceiveBufferSize];
                // First phase: read until the prefix that carries the total size has arrived. A
                // zero-byte read means the server closed the connection.
                while (r < transport.CountBytesToDetectSize)
                {
                    int p = transport._stream.Read(trData, 0, client.ReceiveBufferSize);
                    if (p > 0)
                    {
                        transport.OnTransferedData();
                        Array.Copy(trData, 0, Data, r, p);
                        r += p;
                    }
                    else if (p==0 || !client.Connected)
                        throw new Exception("The connection is closed by server");
                    else
                        System.Threading.Thread.Sleep(20);
                }
                // The length handler sees the bytes collected so far; lengths above int.MaxValue
                // are rejected because the result is built from an int-sized buffer.
                UInt64 l = transport.DataPassedSize(Data);
                if (l > int.MaxValue)
                    throw new Exception("The response size is out of range");
                int length = (int) l;
                // If the first reads went past the announced length, the surplus is dropped: 100
                // bytes read against a length of 60 keep only 60.
                if (r > length)
                    r = length;
                MemoryStream r_Data = new MemoryStream(Math.Min(length, Data.Length));
                r_Data.Write(Data, 0, r);

                // Second phase: keep reading and appending, clamping the last read so exactly
                // length bytes are kept; a 1000-byte response with 600 already held stops after
                // 400 more.
                while (r < length)
                {
                    int p = transport._stream.Read(trData, 0, trData.Length);
                    if (p == 0)
                        throw new Exception("The connection is closed by server");
                    if (p + r > length) p = length - r;
                    if (p > 0)
                    {
                        transport.OnTransferedData();
                        r_Data.Write(trData, 0, p);
                        r = r + p;
                    }
                }
                // After a complete response the transport is in the closing state, and Terminate
                // is the expected next call.
                ChangeState(transport, TCPClosing.Instance());

                return r_Data.ToArray();
            }
        }

         /// <summary>
         /// Current state, replaced by each transition through ChageState.
         /// </summary>
         protected TCPTransportState state;
         public TransportState TransportState { get { return state.TransportState; } }


        /// <summary>
        /// Time of the latest chunk written or read, set by OnTransferedData.
        /// </summary>
        private DateTime lastTimeTransportData; 
        public DateTime LastTimeTransportData
        {
            get { return lastTimeTransportData; }
        }


        /// <summary>
        /// Создает новый экземпляр класса TCPDataTransport
        /// </summary>
        public TCPDataTransport(ClientTCPConnectionSettings settings, DataPassedSizeHandler dataPassedSize)
        {
            Settings = settings;
            
            // Starts in the closing state, where send and receive do nothing until Connect
            // installs a creation state.
            state = TCPClosing.Instance();
            DataPassedSize = dataPassedSize;
        }


        /// <summary>
        /// Milliseconds, applied to the TcpClient by the sender and receiver states.
        /// </summary>
        private int sendTimeout = 60000,
                    receiveTimeout = 60000;

        public virtual void Connect()
        {
            // Each Connect starts from a fresh creation state whatever the current one is, so one
            // transport can serve request after request.
            state = TCPCreation.Instance();
            state.Connect(this);
        }

        public void DataSend(Byte[] data)
        {
            state.DataSend(this, data);
        }

        public Byte[] DataReceive()
        {
            return state.DataReceive(this);
        }

        public void Terminate()
        {
            state.Close(this);
        }

        private void ChageState(TCPTransportState nextState)
        {
            state = nextState;
        }

        public object Clone()
        {
            // Builds a new object of the runtime type, so an SSLDataTransport clones as SSL; the
            // clone shares Settings and the length handler but gets its own connection and
            // starting state.
            return Activator.CreateInstance(GetType(), Settings, DataPassedSize);
        }

        public event EventHandler TransferedData;

        /// <summary>
        /// Called after every chunk written or read, so listeners can follow progress and the
        /// timestamp reflects the latest activity.
        /// </summary>
        protected virtual void OnTransferedData()
        {
            lastTimeTransportData = DateTime.Now;
            if (TransferedData != null)
                TransferedData(this, new EventArgs());
        }
    }

    /// <summary>
    /// Retry settings with defaults of five transfer attempts and thirty seconds between block
    /// transfers.
    /// </summary>
    public class ClientTryingSettings
    {
        public int CountTryingTransfer
        {
            get { return countTryingTransfer; }
            set { countTryingTransfer = value; }
        }

        public TimeSpan TimeBetweenBlockTransfer
        {
            get { return timeBetweenBlockTransfer; }
            set { timeBetweenBlockTransfer = value; }
        }

       private int countTryingTransfer = 5;

    private TimeSpan timeBetweenBlockTransfer = TimeSpan.FromSeconds(30);
    }

    /// <summary>
    /// TCP/IP реализация транспорта, соединение посылкой, ssl
    /// </summary>
    public class SSLDataTransport : TCPDataTransport
    {
        public override void Connect()
        {
            // Only the creation state differs: SSLCreation wraps the connection in TLS, and the
            // send, receive and close states that follow are the same as for plain TCP.
            state = TCPDataTransport.SSLCreation.Instance();
            state.Connect(this);
        }

        public SSLDataTransport(ClientTCPConnectionSettings settings, DataPassedSizeHandler dataPassedSize)
            : base(settings, dataPassedSize)
        {
        }
    }
}
