// Stand-in for the other programs (not in the tree) that send a text to a desktop started with
// "-remote <channel>": it calls ipc://Server/<channel> through .NET Remoting with the given text.
// Usage: mono RemoteSender.exe <channel> <text>
using System;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using Ralrilor.Digest;

static class RemoteSender
{
	static void Main(string[] args)
	{
		ChannelServices.RegisterChannel(new IpcClientChannel(), false);
		ObjectRemoting desktop = (ObjectRemoting)Activator.GetObject(typeof(ObjectRemoting), "ipc://Server/" + args[0]);
		desktop.SendData(args[1]);
	}
}
