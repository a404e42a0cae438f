/*
 * Runs one query through a transport as a full connect, send, receive and terminate cycle, and
 * repeats the whole cycle when any step throws.
 */
using System;

namespace Ralrilor.Digest
{
    public class ClientServerInteractor
    {
        public const string ErrorMessage = "Interaction with server was failed.";

		/// <summary>
		/// Last failure seen by GetResponse, kept across attempts so it can be rethrown once they
		/// run out.
		/// </summary>
		private Exception exeption;

            public readonly ITransport Transport;


        private int _MaxConnectionAtempts;
        public int MaxConnectionAtempts
        {
            get { return _MaxConnectionAtempts; }
            set { _MaxConnectionAtempts = value; }
        }

        public ClientServerInteractor(ITransport transport)
        {
            Transport = transport;
        }

        public ClientServerInteractor(ITransport transport, int MaxConnectAtempts)
        {
            Transport = transport;
            _MaxConnectionAtempts = MaxConnectAtempts;
        }


        public Byte[] GetResponse(Byte[] query)
        {
            int ConnectAtempts = 0;
            // Up to MaxConnectionAtempts cycles are tried, with a 100 ms pause after each failure;
            // the first success returns at once, and after the last failure the most recent
            // exception is rethrown. With a limit of 3 and two failures, the third cycle's result
            // is returned.
            while (ConnectAtempts < MaxConnectionAtempts)
            {
                ConnectAtempts++;
                try
                {
                    Transport.Connect();
                    Transport.DataSend(query);
                    Byte[] result = Transport.DataReceive();
                    Transport.Terminate();
                    return result;
                }
                catch (Exception e)
                {
                    exeption = e;
                }
                System.Threading.Thread.Sleep(100);
            }
            throw exeption;
        }
    }
}
