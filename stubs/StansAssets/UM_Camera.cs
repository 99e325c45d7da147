// Stand-in for Stan's Assets' Ultimate Mobile UM_Camera (the device's image picker can't be had here).
using System;
using SA.Common.Pattern;

public class UM_Camera : Singleton<UM_Camera>
{
	public event Action<UM_ImagePickResult> OnImagePicked = delegate { };

	private int pendingPicks;

	// The gallery has no image to give: the pick answers, on the next frame, with no image.
	public void GetImageFromGallery()
	{
		pendingPicks++;
	}

	void Update()
	{
		while (pendingPicks > 0)
		{
			pendingPicks--;
			OnImagePicked(new UM_ImagePickResult(null));
		}
	}
}
