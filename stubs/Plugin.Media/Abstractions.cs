// Stands in for Plugin.Media.Abstractions (package not served here): the options of a photo, the photo file that the
// camera gives, and the error of a camera use without permission.
using SkiaSharp;
using System;
using System.IO;

namespace Plugin.Media.Abstractions {
	public enum CameraDevice {
		Rear,
		Front,
	}

	///<summary>The size the photo is saved at, from the smallest.</summary>
	public enum PhotoSize {
		Small,
		Medium,
		Large,
		Full,
	}

	public class StoreCameraMediaOptions {
		public CameraDevice DefaultCamera { get; set; }
		///<summary>The JPEG quality, 0 to 100.</summary>
		public int CompressionQuality { get; set; } = 100;
		public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;
	}

	///<summary>Thrown when the app may not use the camera.</summary>
	public class MediaPermissionException : Exception {
		public MediaPermissionException(string message) : base(message) {
		}
	}

	///<summary>A photo saved on the device. Disposing it deletes the file.</summary>
	public class MediaFile : IDisposable {
		public string Path { get; }

		public MediaFile(string path) {
			Path = path;
		}

		///<summary>A new stream of the file.</summary>
		public Stream GetStream() {
			return File.OpenRead(Path);
		}

		///<summary>A new stream of the image turned upright by its EXIF orientation, as a JPEG; the file as it is when it
		///needs no turn or is not a picture SkiaSharp reads.</summary>
		public Stream GetStreamWithImageRotatedForExternalStorage() {
			using(SKCodec codec = SKCodec.Create(Path)) {
				int degrees = codec == null ? 0 : codec.EncodedOrigin switch {
					SKEncodedOrigin.BottomRight => 180,
					SKEncodedOrigin.RightTop => 90,
					SKEncodedOrigin.LeftBottom => 270,
					_ => 0,
				};
				if(degrees == 0) {
					return GetStream();
				}
				using(SKBitmap bitmap = SKBitmap.Decode(codec)) {
					bool isSideways = degrees != 180;
					using(SKBitmap rotated = new SKBitmap(isSideways ? bitmap.Height : bitmap.Width, isSideways ? bitmap.Width : bitmap.Height))
					using(SKCanvas canvas = new SKCanvas(rotated)) {
						canvas.Translate(rotated.Width / 2f, rotated.Height / 2f);
						canvas.RotateDegrees(degrees);
						canvas.Translate(-bitmap.Width / 2f, -bitmap.Height / 2f);
						canvas.DrawBitmap(bitmap, 0, 0);
						MemoryStream stream = new MemoryStream();
						rotated.Encode(stream, SKEncodedImageFormat.Jpeg, 100);
						stream.Position = 0;
						return stream;
					}
				}
			}
		}

		public void Dispose() {
			if(File.Exists(Path)) {
				File.Delete(Path);
			}
		}
	}
}
