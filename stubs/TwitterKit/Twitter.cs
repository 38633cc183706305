// Stand-in for the Twitter kit for Unity: no session ever exists; sign-in and compose answer their failure callbacks on a later frame.
using System;
using UnityEngine;

namespace TwitterKit.Unity
{
	public sealed class TwitterSession { }

	public sealed class ApiError
	{
		public readonly string message;
		public ApiError(string message) { this.message = message; }
	}

	public static class Twitter
	{
		public static TwitterSession Session { get { return null; } }

		public static void Init() { Debug.Log("Twitter.Init: sign-in is not available on this device"); }

		public static void LogIn(Action<TwitterSession> successCallback, Action<ApiError> failureCallback)
		{
			Fail(failureCallback, "Twitter sign-in is not available on this device");
		}

		public static void Compose(TwitterSession session, string imageUri, string text, string[] hashtags, Action<string> successCallback, Action<ApiError> failureCallback, Action cancelCallback)
		{
			Fail(failureCallback, "Twitter sharing is not available on this device");
		}

		static void Fail(Action<ApiError> failureCallback, string message)
		{
			PlayerLoop.AfterFrames(1, () => failureCallback?.Invoke(new ApiError(message)));
		}
	}
}
