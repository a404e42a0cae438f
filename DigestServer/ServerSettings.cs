using System.Net;
using System.Xml.Serialization;

namespace Ralrilor.Digest
{
	/// <summary>
	/// Settings of the digest server, read from its XML settings file.
	/// </summary>
	[XmlRoot("ServerSettings")]
	public class ServerSettings : BaseSerializator
	{
		public string ListenAddress = IPAddress.Loopback.ToString();
		/// <summary>
		/// 0: any free port.
		/// </summary>
		public int Port = 8800;
		/// <summary>
		/// The largest request, in bytes, that the clients may send.
		/// </summary>
		public long MaxQuerySize = 20000000;
		public int MaxActiveTaskCount = 5;
		public int MaxAnticipantTaskCount = 5;
		public LogDetailization LogDetailization = LogDetailization.IncompleteLevel;
	}
}
