using UnityEngine;

// Told by GameManager when an image it was asked for has arrived.
public interface IDownloadImage
{
	void ImageLoaded(Texture2D tex, string identifier);
}
