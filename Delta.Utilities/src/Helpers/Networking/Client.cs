using System;
using System.IO;
using System.Net.Sockets;
using Delta.Utilities.Authentication;

namespace Delta.Utilities.Helpers.Networking
{
	/// <summary>Base of the clients that talk to a server over TCP. Connect opens the connection and sends the connect message; derived classes set Connection.MessageReceived to handle the answers. A refused or lost connection is reported in ErrorData.</summary>
	public class Client : IDisposable
	{
		#region Fields
		private readonly string serverAddress;
		private readonly int serverPort;
		private readonly byte authenticationMode;
		private readonly BaseAuthenticationData authenticationData;
		private readonly byte numberOfMessageTypes;
		private readonly int timeoutMs;
		#endregion

		#region Properties
		/// <summary>Status of the last operation, also set when the connection is refused or lost.</summary>
		public NetworkErrorData ErrorData { get; private set; }

		/// <summary>The connection made by the last Connect.</summary>
		public ClientData Connection { get; private set; }

		/// <summary>Our protocol version, sent with the connect message.</summary>
		protected int ProtocolVersion { get; private set; }
		#endregion

		#region Constructor
		public Client(string setServerAddress, int setServerPort, int setProtocolVersion, byte setAuthenticationMode, BaseAuthenticationData setAuthenticationData, byte setNumberOfMessageTypes, int setTimeoutMs)
		{
			serverAddress = setServerAddress;
			serverPort = setServerPort;
			ProtocolVersion = setProtocolVersion;
			authenticationMode = setAuthenticationMode;
			authenticationData = setAuthenticationData;
			numberOfMessageTypes = setNumberOfMessageTypes;
			timeoutMs = setTimeoutMs;
			ErrorData = new NetworkErrorData();
		}
		#endregion

		#region Methods
		/// <summary>Connects to the server (waiting at most the timeout) and sends the connect message; the answers arrive later through Connection.MessageReceived.</summary>
		public virtual void Connect()
		{
			if (Connection != null)
			{
				Connection.Dispose();
			}
			Connection = CreateClientData(authenticationData, numberOfMessageTypes);
			Connection.Disconnected = OnConnectionLost;

			var socket = new Socket(SocketType.Stream, ProtocolType.Tcp);
			try
			{
				if (!socket.ConnectAsync(serverAddress, serverPort).Wait(timeoutMs))
				{
					socket.Close();
					SetError(StatusCode.OperationTimeout);
					return;
				}
			}
			catch (Exception)
			{
				socket.Close();
				SetError(StatusCode.Offline);
				return;
			}

			Connection.Socket = socket;
			Connection.StartReceivingMessagesAndSendConnectMessage(ProtocolVersion, authenticationMode);
		}

		/// <summary>Creates the connection object; derived classes may return their own.</summary>
		protected virtual ClientData CreateClientData(BaseAuthenticationData setAuthenticationData, byte setMaxMessageTypes)
		{
			return new ClientData(null, setAuthenticationData, setMaxMessageTypes);
		}

		/// <summary>Sends a message, data may be null for none.</summary>
		public void Send(byte messageType, MemoryStream data)
		{
			SendBytes(messageType, data == null ? null : data.ToArray());
		}

		/// <summary>Sends a message.</summary>
		public void SendBytes(byte messageType, byte[] data)
		{
			if (Connection != null)
			{
				Connection.Send(messageType, data);
			}
		}

		private void OnConnectionLost(ClientData connection)
		{
			if (connection == Connection)
			{
				SetError(StatusCode.Offline);
			}
		}

		private void SetError(StatusCode statusCode)
		{
			ErrorData.IsError = true;
			ErrorData.StatusCode = (byte)statusCode;
		}

		/// <summary>Closes the connection.</summary>
		public void Dispose()
		{
			if (Connection != null)
			{
				Connection.Dispose();
			}
		}
		#endregion
	}
}
