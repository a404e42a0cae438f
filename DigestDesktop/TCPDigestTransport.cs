/*
 * Wraps an inner data transport built from a server address and port, and forwards connect, send,
 * receive, terminate and state queries to it. CreateTransport rebuilds the inner transport
 * whenever the address or port is set, and subclasses override it to use a different data
 * transport. Clone makes a new instance of the runtime type with the same address and port.
 */
using System;
using System.Net.Sockets;
using System.ComponentModel;
using Ralrilor.Transport;

namespace Ralrilor.Digest
{
	public class TCPDigestTransport : System.ComponentModel.Component, ITransport, ICloneable
	{
		private System.ComponentModel.IContainer components;
		
		#region Component Designer generated code

		/// <summary> 
		/// Освободить все используемые ресурсы.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Требуемый метод для поддержки конструктора — не изменяйте 
		/// содержимое этого метода с помощью редактора кода.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// These defaults match those of ClientTCPConnectionSettings.
		/// </summary>
		protected string serverAddress = "127.0.0.1";
		protected int portNumber = 800;
		protected ITransport tcpDataTransport;

		/// <summary>
		/// Setting this replaces the inner transport, so change it before connecting.
		/// </summary>
		public string ServerAddress
		{
			set 
			{
				serverAddress = value;
				CreateTransport();
			}
			get { return serverAddress; }
		}

		public int PortNumber
		{
			set 
			{
				portNumber = value;
				CreateTransport();
			}
			get { return portNumber; }
		}

		/// <summary>
		/// CreateTransport is virtual, so a subclass override such as SSLDigestTransport's runs
		/// here, before the subclass constructor body.
		/// </summary>
		public TCPDigestTransport()
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();

			// создаем транспортные ресурсы
			CreateTransport();
		}

		public TCPDigestTransport(string serverAddress, int portNumber)
		{
			InitializeComponent();

			this.ServerAddress = serverAddress;
			this.PortNumber = portNumber;

			// создаем транспортные ресурсы
			CreateTransport();
		}

		public TCPDigestTransport(System.ComponentModel.IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
			InitializeComponent();

			// создаем транспортные ресурсы
			CreateTransport();
		}

		#region ITransport Members

		/// <summary>
		/// Passes DigestTransportProtocol.GetStreamSize to the data transport as its size handler.
		/// </summary>
		public virtual void CreateTransport()
		{
			ClientTCPConnectionSettings connectionSettings = new ClientTCPConnectionSettings(serverAddress, portNumber);
			tcpDataTransport = new TCPDataTransport(connectionSettings, new DataPassedSizeHandler(DigestTransportProtocol.GetStreamSize));
		}

		public TransportState TransportState
		{
			get 
			{ 
				return tcpDataTransport.TransportState; 
			}
		}

		public void Connect()
		{
			tcpDataTransport.Connect();
		}

		public void DataSend(byte[] data)
		{
			tcpDataTransport.DataSend(data);
		}

		public byte[] DataReceive()
		{
			return tcpDataTransport.DataReceive();
		}

		public void Terminate()
		{
			tcpDataTransport.Terminate();
		}

		#endregion
		#region ICloneable Members

		/// <summary>
		/// Activator needs a public parameterless constructor on the runtime type. Setting the
		/// address and port on the clone rebuilds its inner transport from the copied values.
		/// </summary>
		public virtual object Clone()
		{
			TCPDigestTransport clone = (TCPDigestTransport)Activator.CreateInstance(GetType());
			clone.tcpDataTransport = (TCPDataTransport)clone.tcpDataTransport.Clone();
			clone.ServerAddress = ServerAddress;
			clone.PortNumber = PortNumber;
			return clone;
		}
		#endregion

		public event System.EventHandler TransferedData;

		protected virtual void OnTransferedData()
		{
			if(TransferedData != null)
				TransferedData(this, new EventArgs());
		}
	}
}
