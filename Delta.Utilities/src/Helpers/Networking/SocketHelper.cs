using System;
using System.Net.Sockets;

namespace Delta.Utilities.Helpers.Networking
{
	/// <summary>Plain socket use for a connection that is set up by hand (not by Client or BaseServer).</summary>
	public static class SocketHelper
	{
		#region Methods
		/// <summary>Connects a TCP socket, waiting at most timeoutMs; null if that fails.</summary>
		public static Socket ConnectTcpSocket(string address, int port, int timeoutMs)
		{
			var socket = new Socket(SocketType.Stream, ProtocolType.Tcp);
			try
			{
				if (socket.ConnectAsync(address, port).Wait(timeoutMs))
				{
					return socket;
				}
			}
			catch (Exception)
			{
			}
			socket.Close();
			return null;
		}

		/// <summary>Sends one message on the socket, framed as ClientData sends it.</summary>
		public static void SendMessageBytes(Socket socket, byte messageType, byte[] data)
		{
			new ClientData(socket, null, 0).Send(messageType, data);
		}
		#endregion
	}
}
