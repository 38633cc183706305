// Stand-in for UnityEngine's Handheld: a full-screen movie request is logged; no video is played.
namespace UnityEngine
{
	public enum FullScreenMovieControlMode { CancelOnInput = 2 }
	public enum FullScreenMovieScalingMode { Fill = 3 }

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Debug.Log("Handheld.PlayFullScreenMovie " + path + " (" + controlMode + ", " + scalingMode + ")");
			return true;
		}
	}
}
