// Stands in for Plugin.Media's CrossMedia (package not served here): the device's camera. The stand-in camera has a photo
// when the setting CAMERA_PHOTO names an image file (or a test sets PhotoPath); with none, taking a photo is cancelled.
using Plugin.Media.Abstractions;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Plugin.Media {
	public static class CrossMedia {
		///<summary>True: the stand-in device has the media services.</summary>
		public static bool IsSupported => true;

		public static MediaImplementation Current { get; } = new MediaImplementation();
	}

	public class MediaImplementation {
		///<summary>The image file that the camera gives when a photo is taken; null when the user cancels.</summary>
		public string PhotoPath { get; set; } = Environment.GetEnvironmentVariable("CAMERA_PHOTO");

		public bool IsCameraAvailable => true;

		public bool IsTakePhotoSupported => true;

		///<summary>Readies the camera; true when it can be used.</summary>
		public Task<bool> Initialize() {
			return Task.FromResult(true);
		}

		///<summary>The photo the user takes, as a copy of PhotoPath (so disposing it leaves the source); null when cancelled.
		///The stand-in camera keeps the file's size and quality whatever the options say.</summary>
		public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) {
			if(string.IsNullOrEmpty(PhotoPath) || !File.Exists(PhotoPath)) {
				return Task.FromResult<MediaFile>(null);
			}
			string path = Path.Combine(Path.GetTempPath(), "IMG_" + System.Guid.NewGuid().ToString("N") + Path.GetExtension(PhotoPath));
			File.Copy(PhotoPath, path);
			return Task.FromResult(new MediaFile(path));
		}
	}
}
