using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Delta.Utilities.Helpers.Networking
{
	/// <summary>Base of the TCP servers: accepts clients on a background thread, reads each client's connect message and lets OnCheckAuthenticationData accept it; messages of accepted clients go to OnMessageReceived.</summary>
	public abstract class BaseServer : IDisposable
	{
		#region Fields
		protected readonly int protocolVersion;
		protected readonly byte numOfMessageTypes;
		private readonly TcpListener listener;
		private readonly List<ClientData> clients = new List<ClientData>();
		#endregion

		#region Properties
		/// <summary>Seconds a closed client socket may linger to send what is left; negative keeps the system default.</summary>
		public int LingerTime { get; set; }
		#endregion

		#region Constructor
		/// <summary>Starts listening on the given port at once, on every address unless one is given.</summary>
		protected BaseServer(int listenPort, int setProtocolVersion, byte setNumOfMessageTypes, IPAddress listenAddress = null)
		{
			protocolVersion = setProtocolVersion;
			numOfMessageTypes = setNumOfMessageTypes;
			LingerTime = -1;

			listener = new TcpListener(listenAddress ?? IPAddress.Any, listenPort);
			listener.Start();
			var thread = new Thread(AcceptClients);
			thread.IsBackground = true;
			thread.Start();
		}
		#endregion

		#region Methods
		/// <summary>Creates the connection object of a newly accepted client.</summary>
		protected virtual ClientData CreateClientData(Socket clientSocket)
		{
			return new ClientData(clientSocket, null, numOfMessageTypes);
		}

		/// <summary>Called with a client's connect message read; sets IsAuthenticated if the client may stay. The base accepts clients of our protocol version.</summary>
		protected virtual void OnCheckAuthenticationData(ClientData client, byte authenticationMode)
		{
			client.IsAuthenticated = client.RemoteProtocolVersion == protocolVersion;
		}

		/// <summary>Called when a client closed or lost its connection.</summary>
		protected virtual void OnClientDisconnected(ClientData client)
		{
		}

		/// <summary>Handles a message of an authenticated client.</summary>
		protected abstract void OnMessageReceived(ClientData client, byte messageType, BinaryReader data);

		/// <summary>Sends a message to a client, data may be null for none.</summary>
		public void Send(ClientData client, byte messageType, MemoryStream data)
		{
			client.Send(messageType, data == null ? null : data.ToArray());
		}

		/// <summary>Sends a message to a client.</summary>
		public void SendBytes(ClientData client, byte messageType, byte[] data)
		{
			client.Send(messageType, data);
		}

		private void AcceptClients()
		{
			try
			{
				while (true)
				{
					Socket socket = listener.AcceptSocket();
					if (LingerTime >= 0)
					{
						socket.LingerState = new LingerOption(true, LingerTime);
					}
					ClientData client = CreateClientData(socket);
					client.MessageReceived = HandleMessage;
					client.Disconnected = RemoveClient;
					lock (clients)
					{
						clients.Add(client);
					}
					client.StartReceiving();
				}
			}
			catch (Exception)
			{
				// The listener was stopped by Dispose.
			}
		}

		private void HandleMessage(ClientData client, byte messageType, BinaryReader data)
		{
			if (client.IsAuthenticated)
			{
				OnMessageReceived(client, messageType, data);
			}
			else if (messageType == ClientData.ConnectMessage)
			{
				OnCheckAuthenticationData(client, client.ReadConnectMessage(data));
			}
		}

		private void RemoveClient(ClientData client)
		{
			lock (clients)
			{
				clients.Remove(client);
			}
			OnClientDisconnected(client);
		}

		/// <summary>Stops listening and closes all client connections.</summary>
		public void Dispose()
		{
			listener.Stop();
			lock (clients)
			{
				foreach (ClientData client in clients)
				{
					client.Dispose();
				}
				clients.Clear();
			}
		}
		#endregion
	}
}
