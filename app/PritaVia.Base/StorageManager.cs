using System;
using System.IO;
using System.Threading.Tasks;

namespace PritaVia.Base {
	///<summary>The app's files: PDFs and documents downloaded to show, each kind in its own folder (DirectoryType) under the app's data
	///folder, cleared when the page that showed them closes.</summary>
	public static class StorageManager {
		private static string _internalDirectory;

		///<summary>The app's own data folder.</summary>
		public static string InternalDirectory {
			get {
				if(_internalDirectory==null) {
					string folder=Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
					if(string.IsNullOrEmpty(folder)) {
						folder=Path.GetTempPath();
					}
					_internalDirectory=Path.Combine(folder,"Start");
				}
				return _internalDirectory;
			}
			set { _internalDirectory=value; }
		}

		///<summary>The folder of the kind of file; DirectoryType.None is the data folder's "Files" folder.</summary>
		public static string GetDirectory(DirectoryType directoryType=DirectoryType.None) {
			return Path.Combine(InternalDirectory,"Files",directoryType==DirectoryType.None ? "" : directoryType.ToString());
		}

		///<summary>Saves the bytes as fileName.fileExtension in the folder of the kind. Returns the file's path, or "" when it could not be saved.</summary>
		public static async Task<string> TrySaveFileAsync(string fileName,string fileExtension,byte[] arrayBytes,DirectoryType directoryType=DirectoryType.None) {
			try {
				string directory=GetDirectory(directoryType);
				Directory.CreateDirectory(directory);
				string extension=(fileExtension ?? "").TrimStart('.');
				string name=Path.GetFileNameWithoutExtension(fileName ?? "")+(extension=="" ? "" : "."+extension);
				string path=Path.Combine(directory,string.Join("_",name.Split(Path.GetInvalidFileNameChars())));
				await File.WriteAllBytesAsync(path,arrayBytes);
				return path;
			}
			catch(Exception) {
				return "";
			}
		}

		///<summary>Saves the bytes as fileName.pdf. Returns the file's path, or "" when it could not be saved.</summary>
		public static Task<string> TrySavePdfAsync(string fileName,byte[] arrayBytes,DirectoryType directoryType=DirectoryType.None) {
			return TrySaveFileAsync(fileName,"pdf",arrayBytes,directoryType);
		}

		///<summary>The path of the PDF of the mobile data bytes numbered mobileDataByteNum, saved from the bytes.</summary>
		public static Task<string> GetPathForPdf(long mobileDataByteNum,byte[] arrayBytes,DirectoryType directoryType=DirectoryType.None) {
			return TrySavePdfAsync(mobileDataByteNum.ToString(),arrayBytes,directoryType);
		}

		///<summary>Deletes the file if there is one; returns whether none is left.</summary>
		public static Task<bool> TryRemoveFile(string path) {
			try {
				if(!string.IsNullOrEmpty(path) && File.Exists(path)) {
					File.Delete(path);
				}
				return Task.FromResult(true);
			}
			catch(Exception) {
				return Task.FromResult(false);
			}
		}

		///<summary>Deletes the files of the kind; DirectoryType.None deletes the files of all kinds.</summary>
		public static Task ClearDirectory(DirectoryType directoryType=DirectoryType.None) {
			string directory=GetDirectory(directoryType);
			if(Directory.Exists(directory)) {
				Directory.Delete(directory,true);
			}
			return Task.CompletedTask;
		}
	}
}
