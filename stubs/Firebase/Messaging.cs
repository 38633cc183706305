// Stand-in for Firebase Cloud Messaging: the token and message events exist and never fire, as no push service is reachable.
using System;

namespace Firebase.Messaging
{
	public sealed class FirebaseNotification
	{
		public string Body { get; }
		public FirebaseNotification(string body) { Body = body; }
	}

	public sealed class FirebaseMessage
	{
		public string From { get; }
		public FirebaseNotification Notification { get; }
		public FirebaseMessage(string from, FirebaseNotification notification) { From = from; Notification = notification; }
	}

	public sealed class TokenReceivedEventArgs : EventArgs
	{
		public string Token { get; }
		public TokenReceivedEventArgs(string token) { Token = token; }
	}

	public sealed class MessageReceivedEventArgs : EventArgs
	{
		public FirebaseMessage Message { get; }
		public MessageReceivedEventArgs(FirebaseMessage message) { Message = message; }
	}

	public static class FirebaseMessaging
	{
#pragma warning disable CS0067
		public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
#pragma warning restore CS0067
	}
}
