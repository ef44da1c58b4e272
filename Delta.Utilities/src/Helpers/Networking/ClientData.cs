using System;
using System.Buffers.Binary;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Delta.Utilities.Authentication.Authentication;

namespace Delta.Utilities.Helpers.Networking
{
	/// <summary>One connection, on the client side to a server or on the server side to a client. On the socket every message is its id byte, the payload length (int, little endian) and the payload; received messages are handed whole to MessageReceived on a background thread.</summary>
	public class ClientData : IDisposable
	{
		#region Constants
		/// <summary>Id of the connect message (protocol version, authentication mode and data).</summary>
		internal const byte ConnectMessage = 0;

		/// <summary>Id of a heartbeat, which only keeps the connection alive.</summary>
		internal const byte HeartbeatMessage = 255;
		#endregion

		#region Fields
		/// <summary>Handler for every received message: this connection, message id and a reader over the payload.</summary>
		public Action<ClientData, byte, BinaryReader> MessageReceived;

		/// <summary>Called when the remote side closes or loses the connection (not when it is disposed here).</summary>
		internal Action<ClientData> Disconnected;

		private readonly byte maxNumOfMessageTypes;
		private readonly object sendLock = new object();
		private bool disposed;
		#endregion

		#region Properties
		/// <summary>The connected socket, null while not connected.</summary>
		public Socket Socket { get; set; }

		/// <summary>Our own authentication data, sent with the connect message.</summary>
		public BaseAuthenticationData AuthenticationData { get; private set; }

		/// <summary>Authentication data the other side sent with its connect message.</summary>
		public BaseAuthenticationData RemoteAuthenticationData { get; private set; }

		/// <summary>Protocol version the other side sent with its connect message.</summary>
		public int RemoteProtocolVersion { get; private set; }

		public bool IsAuthenticated { get; set; }

		/// <summary>Seconds the connection has been lost, counted by the game.</summary>
		public float DisconnectedTime { get; set; }

		public long UserIdForTvMode { get; set; }
		#endregion

		#region Constructor
		public ClientData(Socket socket, BaseAuthenticationData authenticationData, byte setMaxNumOfMessageTypes)
		{
			Socket = socket;
			AuthenticationData = authenticationData;
			maxNumOfMessageTypes = setMaxNumOfMessageTypes;
		}
		#endregion

		#region Methods
		/// <summary>Creates the data object for a received authentication mode; the base knows only Anonymous, others return null.</summary>
		public virtual BaseAuthenticationData CreateAuthenticationData(byte authenticationMode)
		{
			return authenticationMode == (byte)AuthenticationMode.Anonymous ? new BaseAuthenticationData() : null;
		}

		/// <summary>Starts receiving on Socket and sends the connect message.</summary>
		public void StartReceivingMessagesAndSendConnectMessage(int protocolVersion, byte authenticationMode)
		{
			StartReceiving();

			using (var stream = new MemoryStream())
			{
				var writer = new BinaryWriter(stream);
				writer.Write(protocolVersion);
				writer.Write(authenticationMode);
				if (AuthenticationData != null)
				{
					if (AuthenticationData.NeedNonce)
					{
						AuthenticationData.Nonce = DateTime.UtcNow.Ticks;
					}
					AuthenticationData.Save(writer);
				}
				writer.Flush();
				Send(ConnectMessage, stream.ToArray());
			}
		}

		/// <summary>Sends a heartbeat of the given type, the other side only notes the connection is alive.</summary>
		public void SendHeartbeat(byte heartbeatType)
		{
			Send(HeartbeatMessage, new byte[] { heartbeatType });
		}

		/// <summary>Reads a connect message; returns the authentication mode.</summary>
		internal byte ReadConnectMessage(BinaryReader reader)
		{
			RemoteProtocolVersion = reader.ReadInt32();
			byte authenticationMode = reader.ReadByte();
			RemoteAuthenticationData = CreateAuthenticationData(authenticationMode);
			if (RemoteAuthenticationData != null && reader.BaseStream.Position < reader.BaseStream.Length)
			{
				RemoteAuthenticationData.Load(reader);
			}
			return authenticationMode;
		}

		/// <summary>Sends one message; a lost connection is reported by the receive thread.</summary>
		internal void Send(byte messageType, byte[] data)
		{
			Socket socket = Socket;
			if (socket == null || !socket.Connected)
			{
				return;
			}

			int length = data == null ? 0 : data.Length;
			byte[] message = new byte[5 + length];
			message[0] = messageType;
			BinaryPrimitives.WriteInt32LittleEndian(message.AsSpan(1), length);
			if (length > 0)
			{
				data.CopyTo(message, 5);
			}

			lock (sendLock)
			{
				try
				{
					for (int sent = 0; sent < message.Length; )
					{
						sent += socket.Send(message, sent, message.Length - sent, SocketFlags.None);
					}
				}
				catch (SocketException)
				{
				}
				catch (ObjectDisposedException)
				{
				}
			}
		}

		/// <summary>Starts the background thread that receives the messages of Socket.</summary>
		internal void StartReceiving()
		{
			var thread = new Thread(ReceiveMessages);
			thread.IsBackground = true;
			thread.Start(Socket);
		}

		private void ReceiveMessages(object socketObject)
		{
			var socket = (Socket)socketObject;
			var header = new byte[5];
			// The clients set their handler just after Connect has started receiving: a first answer waits for it, up to
			// five seconds for the connection.
			int handlerWaits = 500;
			try
			{
				while (Receive(socket, header))
				{
					var payload = new byte[BinaryPrimitives.ReadInt32LittleEndian(header.AsSpan(1))];
					if (!Receive(socket, payload))
					{
						break;
					}

					byte messageType = header[0];
					var handler = MessageReceived;
					for (; handler == null && handlerWaits > 0 && !disposed; handlerWaits--)
					{
						Thread.Sleep(10);
						handler = MessageReceived;
					}
					if (messageType == HeartbeatMessage || messageType >= maxNumOfMessageTypes || handler == null)
					{
						continue;
					}

					using (var reader = new BinaryReader(new MemoryStream(payload)))
					{
						try
						{
							handler(this, messageType, reader);
						}
						catch (Exception ex)
						{
							Log.Warning("Handling message " + messageType + " failed: " + ex);
						}
					}
				}
			}
			catch (Exception)
			{
				// Reset, closed or garbled: the connection is lost either way.
			}

			if (!disposed)
			{
				socket.Close();
				if (Disconnected != null)
				{
					Disconnected(this);
				}
			}
		}

		/// <summary>Fills the buffer from the socket; false if the other side closed the connection.</summary>
		private static bool Receive(Socket socket, byte[] buffer)
		{
			for (int received = 0; received < buffer.Length; )
			{
				int count = socket.Receive(buffer, received, buffer.Length - received, SocketFlags.None);
				if (count == 0)
				{
					return false;
				}
				received += count;
			}
			return true;
		}

		/// <summary>Closes the connection.</summary>
		public void Dispose()
		{
			disposed = true;
			Socket socket = Socket;
			if (socket != null)
			{
				try
				{
					socket.Shutdown(SocketShutdown.Both);
				}
				catch (Exception)
				{
				}
				socket.Close();
			}
		}
		#endregion
	}
}
