/*
 * Describes one attachment row for display: its name, size, location and code. It also gives a
 * readable size label and an event that a view raises when the row is picked.
 */
using BRARENEX.MobileBase.Media;
using System;

namespace BRARENEX.MobileBase.PresentationFields
{
    public class AttachmentPresentationField : FoundationPresentationField
    {
        public bool ReadOnly { get; set; }
        public long FileSize { get; set; }
        public string FileSizeDisplay
        {
            get
            {
                // Shows megabytes when MediaHelper's megabyte conversion of FileSize is non-zero,
                // otherwise kilobytes; the conversion runs twice when the MB branch is taken.
                if (Math.Abs(MediaHelper.FromBytesToMegaBytes(FileSize)) > 0)
                {
                    return $"{MediaHelper.FromBytesToMegaBytes(FileSize)} MB";
                }

                return $"{MediaHelper.FromBytesToKiloBytes(FileSize)} KB";
            }
        }
        public string FileName { get; set; }
        public string FileUri { get; set; }
        public int FileCode { get; set; }

        public AttachmentPresentationField(string _FileName)
            : this(_FileName, 0, string.Empty, 0)
        { }

        public AttachmentPresentationField(string _FileName, long _FileSize, string _FileUri, int _FileCode)
        {
            FileName = _FileName;
            FileSize = _FileSize;
            FileUri = _FileUri;
            FileCode = _FileCode;
        }

        public event EventHandler AttachmentListItemSelected;

        public virtual void OnAttachmentListItemSelected()
        {
            AttachmentListItemSelected?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Puts the field back into the state the one-argument constructor gives, with the given
        /// name, while keeping the same instance and its event subscribers.
        /// </summary>
        public void Reset(string _DisplayName)
        {
            FileName = _DisplayName;
            FileSize = 0;
            FileUri = String.Empty;
            FileCode = 0;
        }
    }
}
