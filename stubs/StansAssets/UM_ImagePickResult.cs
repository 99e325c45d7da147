// Stand-in for Stan's Assets' Ultimate Mobile UM_ImagePickResult (the plug-in can't be had here).
using UnityEngine;

public class UM_ImagePickResult
{
	private readonly Texture2D _image;

	public UM_ImagePickResult(Texture2D image)
	{
		_image = image;
	}

	public Texture2D image
	{
		get { return _image; }
	}
}
