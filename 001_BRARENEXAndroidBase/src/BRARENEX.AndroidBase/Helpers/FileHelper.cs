/*
 * Resolves an Android content or document Uri to a file-system path, and builds a view Intent for
 * a file. GetPath sorts document Uris by provider authority, using the three Is...Document checks.
 * It then either builds the path directly or passes a query Uri, filter and arguments to
 * GetDataColumn, which reads the path column from the content resolver. OpenFile takes the
 * extension of the Uri's path and maps it through GetIntentType to a MIME type for the Intent. The
 * only field is the volume name that GetPath compares against.
 */
using System;
using Android.Content;
using Android.Database;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Webkit;
using BRARENEX.MobileBase.Media;
using Java.IO;
using Xamarin.Essentials;

namespace BRARENEX.AndroidBase.Helpers
{
    /// <summary>
    /// Static class for file access in Android.
    /// </summary>
    public static class FileHelper
    {
        /// <summary>
        /// Name of the primary storage volume.
        /// </summary>
        private static string PRIMARY_VOLUME_NAME = "primary";

        /// <summary>
        /// Get the path of the specified URI.
        /// </summary>
        /// <param name="_Context">Application Context</param>
        /// <param name="_Uri">File Uri</param>
        /// <returns>Gets the path (String) of the specified URI.</returns>
        public static string GetPath(Context _Context, Android.Net.Uri _Uri)
        {
            // Document Uris are recognised only on API level 19 and above. On older levels, or for
            // a Uri that is not a document Uri, control falls to the scheme checks below.
            if ((int)Build.VERSION.SdkInt >= 19 && DocumentsContract.IsDocumentUri(_Context, _Uri))
            {
                if (IsExternalStorageDocument(_Uri))
                {
                    // The document id has the form "volume:relative path". For example,
                    // "primary:Download/a.pdf" splits into "primary" and "Download/a.pdf".
                    string[] docId = DocumentsContract.GetDocumentId(_Uri).Split(':');
                    string type = docId[0];

                    if (PRIMARY_VOLUME_NAME.Equals(type, StringComparison.OrdinalIgnoreCase))
                    {

                        // Example: "primary:Download/a.pdf" yields the external storage directory
                        // followed by "/Download/a.pdf".
                        return Android.OS.Environment.ExternalStorageDirectory + "/" + docId[1];
                    }

                    else if ("home".Equals(type, StringComparison.OrdinalIgnoreCase))
                    {

                        // For "home" ids the Documents folder name goes between the storage root
                        // and the relative path. A volume matching neither name leaves this block
                        // and ends at the final return of _Uri.Path.
                        return Android.OS.Environment.ExternalStorageDirectory + "/" + Android.OS.Environment.DirectoryDocuments + "/" + docId[1];
                    }
                }

                else if (IsDownloadsDocument(_Uri))
                {

                    string id = DocumentsContract.GetDocumentId(_Uri);
                    // A "raw:" id already carries the path. Substring(4) removes exactly the four
                    // prefix characters, so "raw:/storage/x.pdf" gives "/storage/x.pdf".
                    if (id.StartsWith("raw:"))
                    {
                        return id.Substring(4);
                    }
                    // A non-numeric id cannot be appended as a row id, so the document Uri itself
                    // is queried with no filter.
                    if (!long.TryParse(id, out long numericId))
                    {
                        return GetDataColumn(_Context, _Uri, null, null);
                    }
                    // A numeric id such as 42 is appended to the public downloads Uri, giving
                    // ".../public_downloads/42", which is then queried.
                    Android.Net.Uri contentUri = ContentUris.WithAppendedId(
                            Android.Net.Uri.Parse("content://downloads/public_downloads"), numericId);

                    return GetDataColumn(_Context, contentUri, null, null);
                }

                else if (IsMediaDocument(_Uri))
                {

                    // Media ids have the form "type:rowId", so "image:17" gives type "image" and
                    // row "17". The type comparisons below are case-sensitive.
                    string[] docId = DocumentsContract.GetDocumentId(_Uri).Split(':');
                    string id = docId[0];
                    Android.Net.Uri contentUri = null;

                    if ("image".Equals(id))
                    {
                        contentUri = Android.Provider.MediaStore.Images.Media.ExternalContentUri;
                    }
                    else if ("video".Equals(id))
                    {
                        contentUri = Android.Provider.MediaStore.Video.Media.ExternalContentUri;
                    }
                    else if ("audio".Equals(id))
                    {
                        contentUri = Android.Provider.MediaStore.Audio.Media.ExternalContentUri;
                    }
                    else
                    {
                        // Any type other than image, video or audio is looked up in the general
                        // external files table.
                        contentUri = Android.Provider.MediaStore.Files.GetContentUri("external");
                    }

                    string selection = "_id=?";
                    // The row id is bound to the "_id=?" placeholder as an argument rather than
                    // joined into the filter text.
                    string[] selectionArgs = new string[] { docId[1] };

                    return GetDataColumn(_Context, contentUri, selection, selectionArgs);
                }

            }

            else if ("content".Equals(_Uri.Scheme, StringComparison.OrdinalIgnoreCase))
            {
                // Content Uris that are not document Uris go to the resolver unfiltered.
                return GetDataColumn(_Context, _Uri, null, null);
            }

            else if ("file".Equals(_Uri.Scheme, StringComparison.OrdinalIgnoreCase))
            {
                // For file Uris, the path component already is the file path.
                return _Uri.Path;
            }

            // Fallback for other schemes and for document Uris whose provider or volume matched no
            // branch.
            return _Uri.Path;
        }

        /// <summary>
        /// Query the content resolver and get the column data back.
        /// </summary>
        /// <param name="_Context">Application Context</param>
        /// <param name="_Uri">Uri to Content</param>
        /// <param name="_Selection">SQL Filter</param>
        /// <param name="_SelectionArgs">SQL Filter Arguments</param>
        /// <returns>Content Resolver Data Column</returns>
        private static string GetDataColumn(Context _Context, Android.Net.Uri _Uri, string _Selection, string[] _SelectionArgs)
        {

            // Declared outside the try so that the finally block can close it on every exit path.
            ICursor cursor = null;
            // Only the first result row is read. "_data" is tried first, and "_display_name" is
            // the fallback column.
            string[] proj = { "_data", "_display_name" };

            try
            {
                cursor = _Context.ContentResolver.Query(_Uri, proj, _Selection, _SelectionArgs, null);

                // A null cursor or an empty result set skips straight to the null return.
                if (cursor != null && cursor.MoveToFirst())
                {

                    try
                    {
                        int column_index = cursor.GetColumnIndexOrThrow(proj[0]);

                        return cursor.GetString(column_index);
                    }
                    catch (Exception)
                    {
                        // Reached when the "_data" lookup or read throws. The same row's display
                        // name is returned instead, which can be a bare file name rather than a
                        // full path. If this lookup throws too, the exception leaves the method
                        // after the cursor is closed.
                        int column_index = cursor.GetColumnIndexOrThrow(proj[1]);

                        return cursor.GetString(column_index);
                    }
                   
                }

            }
            finally
            {
                if (cursor != null)
                {
                    // Runs on the success, fallback, empty and exception paths alike, so the
                    // cursor is never left open.
                    cursor.Close();
                }
            }
            // Reached when the query returned no cursor or no rows.
            return null;
        }

        /// <summary>
        /// Is the document at the URI an external storage document.
        /// </summary>
        /// <param name="_Uri"></param>
        /// <returns>Whether document is external storage</returns>
        private static bool IsExternalStorageDocument(Android.Net.Uri _Uri)
        {
            // The authority comparison is exact and case-sensitive, and a null authority gives
            // false; the same holds for the two checks below.
            return "com.android.externalstorage.documents".Equals(_Uri.Authority);
        }

        /// <summary>
        /// Is the document at the URI an downloads document.
        /// </summary>
        /// <param name="_Uri"></param>
        /// <returns>Whether document is downloads document</returns>
        private static bool IsDownloadsDocument(Android.Net.Uri _Uri)
        {
            return "com.android.providers.downloads.documents".Equals(_Uri.Authority);
        }

        /// <summary>
        /// Is the document at the URI an media document.
        /// </summary>
        /// <param name="_Uri"></param>
        /// <returns>Whether document is media document</returns>
        private static bool IsMediaDocument(Android.Net.Uri _Uri)
        {
            return "com.android.providers.media.documents".Equals(_Uri.Authority);
        }

        /// <summary>
        /// Opens the specified file.
        /// </summary>
        /// <param name="_File">Android URI</param>
        /// <returns>Activity Intent from specified file</returns>
        public static Intent OpenFile(Android.Net.Uri _File)
        {
            string sExtension = MobileBase.Media.MediaHelper.GetFileExtension(_File.Path);

            Intent intent = new Intent();

            intent.SetAction(Intent.ActionView);
            // Data and type are set in one call so that both are kept on the Intent.
            intent.SetDataAndType(_File, GetIntentType(sExtension));
            // The grant flags pass read and write access for the Uri to the receiving app. NewTask
            // allows starting the Intent from a non-activity context.
            intent.SetFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.GrantWriteUriPermission | ActivityFlags.NewTask);

            // The Intent is only built here, and the caller must start it.
            return intent;

        }
       /// <summary>
       /// Gets the intent type based on the specified extension.
       /// </summary>
       /// <param name="_Extension">The extension.</param>
       /// <returns>Intent Type</returns>
        private static string GetIntentType(string _Extension)
        {

            string sIntentType = "*/*";

            switch (_Extension)
            {
                case MediaHelper.c_FileType_DOC:
                case MediaHelper.c_FileType_DOCX:
                    // DOC and DOCX share one Word type; PPT/PPTX and XLS/XLSX below likewise share
                    // one type per pair.
                    sIntentType = "application/msword";
                    break;
                case MediaHelper.c_FileType_PPT:
                case MediaHelper.c_FileType_PPTX:
                    sIntentType = "application/vnd.ms-powerpoint";
                    break;
                case MediaHelper.c_FileType_XLS:
                case MediaHelper.c_FileType_XLSX:
                    sIntentType = "application/vnd.ms-excel";
                    break;
                case MediaHelper.c_FileType_PDF:
                    sIntentType = "application/pdf";
                    break;
                case MediaHelper.c_FileType_RTF:
                    sIntentType = "text/richtext";
                    break;
                case MediaHelper.c_FileType_ODT:
                    sIntentType = "application/vnd.oasis.opendocument.text";
                    break;
                case MediaHelper.c_FileType_ODP:
                    sIntentType = "application/vnd.oasis.opendocument.presentation";
                    break;
                case MediaHelper.c_FileType_ODS:
                    sIntentType = "application/vnd.oasis.opendocument.spreadsheet";
                    break;
                case MediaHelper.c_FileType_GIF:
                case MediaHelper.c_FileType_JPG:
                case MediaHelper.c_FileType_JPEG:
                case MediaHelper.c_FileType_PNG:
                    // The image, text, video and audio groups use wildcard subtypes, so any
                    // handler of that top-level type may offer to open the file.
                    sIntentType = "image/*";
                    break;
                case MediaHelper.c_FileType_TXT:
                case MediaHelper.c_FileType_CSV:
                    sIntentType = "text/*";
                    break;
                case MediaHelper.c_FileType_3GP:
                case MediaHelper.c_FileType_AVI:
                case MediaHelper.c_FileType_MPE:
                case MediaHelper.c_FileType_MP4:
                case MediaHelper.c_FileType_MPEG:
                case MediaHelper.c_FileType_MPG:
                case MediaHelper.c_FileType_MOV:
                case MediaHelper.c_FileType_OGG:
                case MediaHelper.c_FileType_WMV:
                    sIntentType = "video/*";
                    break;
                case MediaHelper.c_FileType_MP3:
                case MediaHelper.c_FileType_WAV:
                    sIntentType = "audio/*";
                    break;
                case MediaHelper.c_FileType_ZIP:
                    sIntentType = "application/zip";
                    break;
                case MediaHelper.c_FileType_RAR:
                    sIntentType = "application/x-rar-compressed";
                    break;
                default:
                    sIntentType = "*/*";
                    break;
            }


            return sIntentType;

        }
    }
}
