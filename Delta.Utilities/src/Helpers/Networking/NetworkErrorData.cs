namespace Delta.Utilities.Helpers.Networking
{
	/// <summary>Outcome of the last network operation of a client: error flag, status code (see StatusCode) and text.</summary>
	public class NetworkErrorData
	{
		#region NetworkError
		/// <summary>Status codes the UI reacts to.</summary>
		public enum NetworkError : byte
		{
			INVALID_CREDENTIALS = Authentication.StatusCode.UsernamePasswordWrong,
			ALREADY_IN_USE = Authentication.StatusCode.UsernameAlreadyExists
		}
		#endregion

		#region Fields
		/// <summary>True if the last operation failed.</summary>
		public bool IsError;

		/// <summary>Status code of the last operation.</summary>
		public byte StatusCode;

		/// <summary>Status text (a localization key), empty if the code says it all.</summary>
		public string StatusText = "";

		/// <summary>The kind of client the error belongs to.</summary>
		public ClientType ClientType;

		/// <summary>Message id of the last command sent.</summary>
		public byte Command;
		#endregion
	}
}
