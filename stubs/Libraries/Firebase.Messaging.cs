// Stands in for Firebase Cloud Messaging: the events fire only when a test raises them.
using System;

namespace Firebase.Messaging {
	public class TokenReceivedEventArgs : EventArgs {
		public string Token { get; private set; }

		public TokenReceivedEventArgs(string token) {
			Token = token;
		}
	}

	public class MessageReceivedEventArgs : EventArgs {
		public string Message { get; private set; }

		public MessageReceivedEventArgs(string message) {
			Message = message;
		}
	}

	public static class FirebaseMessaging {
		public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
		public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

		// For tests.
		public static void RaiseTokenReceived(string token) {
			if (TokenReceived != null)
				TokenReceived(null, new TokenReceivedEventArgs(token));
		}

		// For tests.
		public static void RaiseMessageReceived(string message) {
			if (MessageReceived != null)
				MessageReceived(null, new MessageReceivedEventArgs(message));
		}
	}
}
