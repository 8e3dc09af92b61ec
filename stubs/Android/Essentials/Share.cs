// Stand-in for Xamarin.Essentials Share and FilePicker: shares are recorded, the picker returns the file the host gives.
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Share
    {
        /// <summary>Every share the app asked for, in order (the host shows them).</summary>
        public static List<ShareFileRequest> Requests { get; } = new List<ShareFileRequest>();

        public static Task RequestAsync(ShareFileRequest request)
        {
            lock (Requests)
                Requests.Add(request);
            return Task.CompletedTask;
        }
    }

    public class ShareFileRequest
    {
        public string Title { get; set; }
        public ShareFile File { get; set; }
        public Rectangle PresentationSourceBounds { get; set; }
    }

    public class ShareFile
    {
        public ShareFile(string fullPath, string contentType)
        {
            FullPath = fullPath;
            ContentType = contentType;
        }

        public string FullPath { get; }
        public string ContentType { get; }
    }

    public static class FilePicker
    {
        /// <summary>The file the user picks next (set by the host); the next photo or file picker takes it. Null: the user cancels.</summary>
        public static string NextFile { get; set; }

        private static readonly object s_Lock = new object();

        internal static string TakeNextFile()
        {
            lock (s_Lock)
            {
                string path = NextFile;
                NextFile = null;
                return path;
            }
        }

        public static Task<FileResult> PickAsync()
        {
            string path = TakeNextFile();
            return Task.FromResult(path == null ? null : new FileResult(path));
        }
    }

    public class FileResult
    {
        public FileResult(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }
        public string FileName => Path.GetFileName(FullPath);
    }
}
