/*
 * Holds the title, text, button set and optional result callback for a message box, so one can be
 * recorded now and shown later.
 */
namespace SoulcraftArena.UI.Scenes.Popups.Menu
{
	//Stores the data for a message box when we create it
	public class StoredMessage
	{
		public string Title;
		public string Message;
		public MessageBoxPopup.MessageButton Buttons;
		public MessageBoxPopup.MessageResultDelegate ResultDelegate;

		/// <summary>
		/// Leaves ResultDelegate null when no callback is supplied.
		/// </summary>
		public StoredMessage(string title, string message, MessageBoxPopup.MessageButton buttons) : this(title, message, buttons, null)
		{
		}

		public StoredMessage(string title, string message, MessageBoxPopup.MessageButton buttons, MessageBoxPopup.MessageResultDelegate resultDelegate)
		{
			this.Title = title;
			this.Message = message;
			this.Buttons = buttons;
			this.ResultDelegate = resultDelegate;
		}
	}
}
