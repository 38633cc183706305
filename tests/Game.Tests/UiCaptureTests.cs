using System.IO;
using UnityEngine;
using Xunit;

// SystemWraper.CaptureCamera photographs through the second UI root's camera into a PNG in the write path.
public class UiCaptureTests : UiTestEnv
{
	[Fact]
	public void CaptureCameraSavesThePhotoOfTheSecondRoot()
	{
		Bundle("ngui", "ngui_root", Root);
		Boot(@"function main()
  NGUIWraper.Load('ngui_root', nil)
end");
		for (int i = 0; i < 60 && NGUIManager.RootUI2 == null; i++) Frames(1);
		Assert.Equal("ngui_root2", NGUIManager.RootUI2.name);
		LuaTest.Run("SystemWraper.CaptureCamera('album')");
		var photo = new Texture2D(2, 2);
		Assert.True(photo.LoadImage(File.ReadAllBytes(Persistent + "/album.png")));
		Assert.Equal((Screen.width, Screen.height), (photo.width, photo.height));
		Assert.Null(NGUIManager.RootUI2.GetComponentInChildren<Camera>().targetTexture);
	}
}
