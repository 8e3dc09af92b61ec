using System;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using BRARENEX.MobileBase.PresentationFields;

namespace BRARENEX.AndroidBase.ViewHolders
{
    /// <summary>
    /// Attachment view holder: the file's name and size; a tap opens the file.
    /// </summary>
    public class AttachmentViewHolder : RecyclerView.ViewHolder, IPresentationFieldViewHolder
    {
        /// <summary>
        /// The file name.
        /// </summary>
        private readonly TextView m_FileName;

        /// <summary>
        /// The file size.
        /// </summary>
        private readonly TextView m_FileSize;

        /// <summary>
        /// The presentation field.
        /// </summary>
        private AttachmentPresentationField m_PresentationField;

        /// <summary>
        /// Initializes a new instance of the <see cref="AttachmentViewHolder"/> class.
        /// </summary>
        /// <param name="_ItemView">The item view.</param>
        public AttachmentViewHolder(View _ItemView) : base(_ItemView)
        {
            m_FileName = _ItemView.FindViewById<TextView>(Resource.Id.file_name_text);
            m_FileSize = _ItemView.FindViewById<TextView>(Resource.Id.file_size_text);
            _ItemView.Click += ItemView_Click;
        }

        private void ItemView_Click(object _Sender, EventArgs _E)
        {
            m_PresentationField?.OnAttachmentListItemSelected();
        }

        /// <summary>
        /// Binds the field.
        /// </summary>
        /// <param name="_Field">The field.</param>
        /// <param name="_Position">The position.</param>
        public void BindField(FoundationPresentationField _Field, int _Position)
        {
            m_PresentationField = (AttachmentPresentationField)_Field;
            m_FileName.Text = m_PresentationField.FileName;
            m_FileSize.Text = m_PresentationField.FileSize > 0 ? m_PresentationField.FileSizeDisplay : string.Empty;
        }
    }
}
