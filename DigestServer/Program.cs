using System;
using System.IO;
using System.Threading;

namespace Ralrilor.Digest
{
	public static class Program
	{
		/// <summary>
		/// Starts the digest server with the settings file given, or DigestServer.settings beside the exe.
		/// </summary>
		public static void Main(string[] args)
		{
			string settingsFile = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DigestServer.settings");
			ServerSettings settings = (ServerSettings)BaseSerializator.LoadFromFile(settingsFile, typeof(ServerSettings));
			DigestServer server = new DigestServer(settings);
			server.Start();
			Console.WriteLine("{0} listens on {1}:{2}.", DigestServer.Name, settings.ListenAddress, server.Port);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
