// Stands in for the NativeGallery photo picker: the "picked" picture is the file NATIVE_GALLERY_PICTURE names.
using System;
using System.IO;
using UnityEngine;

namespace Tastybits.NativeGallery {
	public enum ImagePickerType { UIImagePickerControllerSourceTypeSavedPhotosAlbum }

	public enum ExifOrientation { Normal }

	public static class NativeGalleryController {
		// The callback gets null when no picture is set.
		public static void OpenGallery(Action<Texture2D, ExifOrientation> callback) {
			string path = Environment.GetEnvironmentVariable("NATIVE_GALLERY_PICTURE");
			Texture2D tex = null;
			if (!string.IsNullOrEmpty(path)) {
				tex = new Texture2D(2, 2);
				tex.LoadImage(File.ReadAllBytes(path));
				tex.name = Path.GetFileName(path);
			}
			callback(tex, ExifOrientation.Normal);
		}
	}
}
