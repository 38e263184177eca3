// Told by GameManager when an upload ends: the reply's "data", or null when nothing was picked.
public interface IUploadImage
{
	void ImageUploaded(JSONObject result);
}
