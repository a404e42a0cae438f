using System.ComponentModel;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Ralrilor.Transport;


namespace Ralrilor.Digest
{
	public class SSLDigestTransport : TCPDigestTransport
	{
		#region Component Designer generated code
		private IContainer components;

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
			this.components = new Container();
		}
		#endregion

		public SSLDigestTransport()
		{
		}
		public override void CreateTransport()
		{
			ClientTCPConnectionSettings connectionSettings = new ClientTCPConnectionSettings(serverAddress, portNumber);
			tcpDataTransport = new SSLDataTransport(connectionSettings, new DataPassedSizeHandler(DigestTransportProtocol.GetStreamSize));
		}
	}
}
