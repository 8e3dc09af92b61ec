/*
 * Wraps file, archive and media tasks for the app: zipping a folder tree with SharpZipLib,
 * extracting an archive into a folder while skipping entries that resolve outside it, capturing or
 * picking photos through the Media plugin, picking and sharing files through Xamarin.Essentials,
 * and small path, size and hash helpers. CreateZip computes a prefix length once, and
 * CompressFolder recurses with it so that entry names stay relative to the root folder. The static
 * PhotoSize field is shared state: SetPhotoSize writes it and CapturePhoto and PickPhoto read it,
 * so it should be set before a capture; until then it holds the enum's default value.
 */
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;

using Plugin.Media;
using Plugin.Media.Abstractions;

using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace BRARENEX.MobileBase.Media
{
	public static class MediaHelper
	{
		/// <summary>
		/// Written by SetPhotoSize and read by CapturePhoto and PickPhoto.
		/// </summary>
		public static PhotoSize PhotoSize;
		/// <summary>
		/// These are the keys SetPhotoSize accepts; any other string selects Medium.
		/// </summary>
		const string c_QualityLow = "quality_low";
		const string c_QualityMedium = "quality_medium";
		const string c_QualityHigh = "quality_high";


		/// <summary>
		/// Each extension includes the leading dot, the same form GetFileExtension returns.
		/// </summary>
		public const string c_FileType_PNG = ".png";
		public const string c_FileType_JPG = ".jpg";
		public const string c_FileType_JPEG = ".jpeg";
		public const string c_FileType_GIF = ".gif";
		public const string c_FileType_PDF = ".pdf";
		public const string c_FileType_DOC = ".doc";
		public const string c_FileType_DOCX = ".docx";
		public const string c_FileType_XLS = ".xls";
		public const string c_FileType_XLSX = ".xlsx";
		public const string c_FileType_PPT = ".ppt";
		public const string c_FileType_PPTX = ".pptx";
		public const string c_FileType_RTF = ".rtf";
		public const string c_FileType_TXT = ".txt";
		public const string c_FileType_CSV = ".csv";
		public const string c_FileType_ODT = ".odt";
		public const string c_FileType_ODS = ".ods";
		public const string c_FileType_ODP = ".odp";
		public const string c_FileType_3GP = ".3gp";
		public const string c_FileType_MPEG = ".mpeg";
		public const string c_FileType_MPG = ".mpg";
		public const string c_FileType_MOV = ".mov";
		public const string c_FileType_MP4 = ".mp4";
		public const string c_FileType_MPE = ".mpe";
		public const string c_FileType_AVI = ".avi";
		public const string c_FileType_OGG = ".ogg";
		public const string c_FileType_WMV = ".wmv";
		public const string c_FileType_MP3 = ".mp3";
		public const string c_FileType_WAV = ".wav";
		public const string c_FileType_ZIP = ".zip";
		public const string c_FileType_RAR = ".rar";


		/// <summary>
		/// File.Create overwrites any existing archive at _ZipFilePath, and all entries share the
		/// given compression level and password.
		/// </summary>
		public static void CreateZip(string _ZipFilePath, string _FolderPath, int _CompressionLevel, string _Password = null)
		{
			using (var fsOut = File.Create(_ZipFilePath))
			using (var zipStream = new ZipOutputStream(fsOut))
			{
				zipStream.SetLevel(_CompressionLevel);
				zipStream.Password = _Password;

				// The offset is the folder path length plus one for the separator, unless the path
				// already ends with one. For example, "/data/docs" (10 chars) gives 11, so
				// "/data/docs/a/b.txt" becomes the entry "a/b.txt".
				int folderOffset = _FolderPath.Length + (_FolderPath.EndsWith("\\", StringComparison.Ordinal) || _FolderPath.EndsWith("/", StringComparison.Ordinal) ? 0 : 1);

				CompressFolder(_FolderPath, zipStream, folderOffset);
			}
		}

		/// <summary>
		/// Files in this folder are written first, then each subfolder is recursed into with the
		/// same offset; empty subfolders produce no entry.
		/// </summary>
		private static void CompressFolder(string _Path, ZipOutputStream _ZipStream, int _FolderOffset)
		{
			string[] files = Directory.GetFiles(_Path);

			foreach (string filename in files)
			{
				FileInfo fi = new FileInfo(filename);

				string entryName = filename.Substring(_FolderOffset);
				// CleanName normalises the name to zip form, with forward slashes and no drive or
				// leading slash.
				entryName = ZipEntry.CleanName(entryName);

				var newEntry = new ZipEntry(entryName)
				{
					DateTime = fi.LastWriteTime,
					Size = fi.Length
				};

				// PutNextEntry must come before the data is copied, and CloseEntry finishes the
				// entry before the next one starts.
				_ZipStream.PutNextEntry(newEntry);

				byte[] buffer = new byte[4096];
				using (FileStream fs = File.OpenRead(filename))
				{
					StreamUtils.Copy(fs, _ZipStream, buffer);
				}

				_ZipStream.CloseEntry();
			}

			string[] folders = Directory.GetDirectories(_Path);

			foreach (string folder in folders)
			{
				CompressFolder(folder, _ZipStream, _FolderOffset);
			}
		}

		public static void ExtractZipFile(string _ArchivePath, string _OutFolder, string _Password = null)
		{
			using (var fileStream = File.OpenRead(_ArchivePath))
			using (ZipFile zipFile = new ICSharpCode.SharpZipLib.Zip.ZipFile(fileStream))
			{
				if (!string.IsNullOrEmpty(_Password))
				{
					zipFile.Password = _Password;
				}

				// An empty output folder resolves to the current directory. The trailing separator
				// keeps the prefix check below from accepting a sibling such as "/out2" for
				// "/out".
				string outFolderFullPath = Path.GetFullPath(string.IsNullOrEmpty(_OutFolder) ? "." : _OutFolder);
				if (!outFolderFullPath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
				{
					outFolderFullPath += Path.DirectorySeparatorChar;
				}

				foreach (ZipEntry entry in zipFile)
				{
					// Directory entries are skipped; folders come from CreateDirectory for the
					// files inside them, so empty directories are not recreated.
					if (entry.IsFile)
					{
						string entryFilePath = entry.Name;
						string filePath = Path.Combine(_OutFolder, entryFilePath);

						// Any entry whose resolved path leaves the output folder, such as "../x",
						// is silently skipped.
						if (!Path.GetFullPath(filePath).StartsWith(outFolderFullPath, StringComparison.Ordinal))
						{
							continue;
						}

						string directoryName = Path.GetDirectoryName(filePath);

						// A bare file name with no directory yields an empty directory name, so
						// nothing is created.
						if (directoryName.Length > 0)
						{
							Directory.CreateDirectory(directoryName);
						}

						// Write file content.
						byte[] buffer = new byte[4096];

						using (Stream fs = zipFile.GetInputStream(entry))
						using (Stream outFile = File.Create(filePath))
						{
							StreamUtils.Copy(fs, outFile, buffer);
						}
					}
				}
			}
		}

		/// <summary>
		/// A missing file returns an empty string, so callers cannot tell it apart from an empty
		/// file.
		/// </summary>
		public static string ReadFile(string _Path)
		{
			if (!File.Exists(_Path))
			{
				return string.Empty;
			}

			return File.ReadAllText(_Path);
		}

		/// <summary>
		/// Initialize is awaited before the capability checks. The method returns null when there
		/// is no camera or capture is unsupported, and otherwise returns the plugin's result at 50%
		/// JPEG quality.
		/// </summary>
		public static async Task<MediaFile> CapturePhoto(string _FileName)
		{
			await CrossMedia.Current.Initialize();

			if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
				return null;

			return await CrossMedia.Current.TakePhotoAsync(
				new StoreCameraMediaOptions()
				{
					PhotoSize = MediaHelper.PhotoSize,
					CompressionQuality = 50,
					Name = _FileName,
				});
		}

		/// <summary>
		/// Returns null when picking is unsupported; it uses the same shared PhotoSize and quality
		/// as CapturePhoto.
		/// </summary>
		public static async Task<MediaFile> PickPhoto()
		{
			await CrossMedia.Current.Initialize();

			if (!CrossMedia.Current.IsPickPhotoSupported)
				return null;

			return await CrossMedia.Current.PickPhotoAsync(
			   new PickMediaOptions
			   {
				   PhotoSize = MediaHelper.PhotoSize,
				   CompressionQuality = 50,
			   });
		}

		public static async Task<FileResult> PickFile()
		{
			return await FilePicker.PickAsync();
		}

		/// <summary>
		/// The share title is the bare file name. On iOS tablets the sheet is anchored to a
		/// zero-size rectangle at (0, 20); on other devices the bounds are empty.
		/// </summary>
		public static async Task ShareFile(string _Path, string MimeType = "*/*")
		{
			await Share.RequestAsync(new ShareFileRequest
			{
				Title = MediaHelper.GetFileName(_Path),
				File = new ShareFile(_Path, MimeType),
				PresentationSourceBounds = DeviceInfo.Platform == DevicePlatform.iOS && DeviceInfo.Idiom == DeviceIdiom.Tablet
				? new Rectangle(0, 20, 0, 0)
				: System.Drawing.Rectangle.Empty
			});
		}

		/// <summary>
		/// Matching is case-sensitive, and null or unknown strings fall back to Medium.
		/// </summary>
		public static void SetPhotoSize(string _Size)
		{
			switch (_Size)
			{
				case c_QualityLow:
					MediaHelper.PhotoSize = Plugin.Media.Abstractions.PhotoSize.Small;
					break;
				case c_QualityMedium:
					MediaHelper.PhotoSize = Plugin.Media.Abstractions.PhotoSize.Medium;
					break;
				case c_QualityHigh:
					MediaHelper.PhotoSize = Plugin.Media.Abstractions.PhotoSize.Full;
					break;
				default:
					MediaHelper.PhotoSize = Plugin.Media.Abstractions.PhotoSize.Medium;
					break;
			}
		}

		/// <summary>
		/// Empties the folder but keeps the folder itself; subfolders are deleted recursively with
		/// their contents.
		/// </summary>
		public static void DeleteAllFilesAndFolders(string _Path)
		{
			DirectoryInfo directoryInfo = new DirectoryInfo(_Path);

			foreach (FileInfo file in directoryInfo.GetFiles()) file.Delete();
			foreach (DirectoryInfo subDirectory in directoryInfo.GetDirectories()) subDirectory.Delete(true);
		}

		public static string GetFileExtension(string _FilePath)
		{
			return Path.GetExtension(_FilePath);
		}

		public static string GetFileName(string _FilePath)
		{
			return Path.GetFileName(_FilePath);
		}

		/// <summary>
		/// Appends '/' so callers can concatenate a file name directly.
		/// </summary>
		public static string GetAppDataPath()
		{
			return FileSystem.AppDataDirectory + Path.AltDirectorySeparatorChar.ToString();
		}

		public static string GetAppCachePath()
		{
			return FileSystem.CacheDirectory + Path.AltDirectorySeparatorChar.ToString();
		}

		public static long GetFileSize(string _Path)
		{
			return new System.IO.FileInfo(_Path).Length;
		}

		public static DateTime GetFileCreationTime(string _Path)
		{
			return System.IO.File.GetCreationTime(_Path);
		}

		/// <summary>
		/// Renames the file in place; File.Move throws if a file with the new extension already
		/// exists.
		/// </summary>
		public static void ChangeFileExtension(string _Path, string _To)
		{
			File.Move(_Path,
					  Path.ChangeExtension(_Path, _To));
		}

		/// <summary>
		/// Uses decimal units of 1000, unlike the 1024 steps in FromBytesToString; for example,
		/// 1500 gives 1.5.
		/// </summary>
		public static float FromBytesToKiloBytes(this long _Size)
		{
			try
			{
				return (_Size) / 1000f;
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
			}

			return 0.0f;
		}

		/// <summary>
		/// Decimal units again: 2,500,000 gives 2.5.
		/// </summary>
		public static float FromBytesToMegaBytes(this long _Size)
		{
			try
			{
				return (_Size) / 1000000f;
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
			}
			return 0.0f;
		}

		public static string FromBytesToString(this long _ByteCount)
		{
			string[] suffix = { "B", "KB", "MB", "GB", "TB", "PB", "EB" }; //Longs run out around EB
			if (_ByteCount == 0)
			{
				return "0" + suffix[0];
			}

			// The absolute value lets the logarithm work for negative counts, and the sign is
			// restored on output.
			long bytes = Math.Abs(_ByteCount);
			// The unit index is floor(log base 1024 of bytes). For example, 1536 gives a log of
			// about 1.06, so place is 1 and num is 1536/1024 = 1.5, which prints as "1.5KB".
			int place = Convert.ToInt32(Math.Floor(Math.Log(bytes, 1024)));
			double num = Math.Round(bytes / Math.Pow(1024, place), 1);
			// The decimal separator follows the current culture, so output can differ between
			// devices.
			return (Math.Sign(_ByteCount) * num).ToString(CultureInfo.CurrentCulture) + suffix[place];
		}

		/// <summary>
		/// Characters outside ASCII are encoded as '?' before hashing.
		/// </summary>
		public static string ToSHA256(this string _RawData)
		{
			// Create a SHA256   
			using (SHA256 sha256Hash = SHA256.Create())
			{
				// ComputeHash - returns byte array  
				byte[] bytes = sha256Hash.ComputeHash(Encoding.ASCII.GetBytes(_RawData));

				// Convert byte array to a string   
				var builder = new StringBuilder();
				foreach (var t in bytes)
				{
					// "x2" writes two lowercase hex digits per byte, giving a 64-character digest.
					builder.Append(t.ToString("x2"));
				}
				return builder.ToString();
			}
		}
	}
}
