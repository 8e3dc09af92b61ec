/*
 * Shows one attached file in a RecyclerView row: its name, with the font shrunk for long names,
 * and either a measured size with a green cloud icon when file metadata is present, or a blank
 * size with a dark red cloud-error icon when it is not.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using GalmeVio;
using GalmeVio.UI.Mobile;
using BRARENEX.MobileBase.Media;
using PelleRel.Common.Utils;

namespace PelleRel.AndroidApp.ViewHolders
{
    public class FileListViewHolder : RecyclerView.ViewHolder
    {
        #region Private Attributes

        View m_View;

        #endregion

        #region Public Properties

        public TextView FileNameText { get; set; }

        public TextView FileSizeText { get; set; }

        public ImageView StatusImage { get; set; }

        #endregion

        #region Constructors

        public FileListViewHolder(View _ItemView) : base(_ItemView)
        {
            m_View = _ItemView;

            FileNameText = _ItemView.FindViewById<TextView>(Resource.Id.file_name_text);
            FileSizeText = _ItemView.FindViewById<TextView>(Resource.Id.file_size_text);
            StatusImage = _ItemView.FindViewById<ImageView>(Resource.Id.image_status_edit);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// With metadata, the size comes from measuring the file at FilePath and formatting the
        /// byte count; without it the size text is cleared so a reused row shows no earlier value.
        /// </summary>
        public void Bind(UiSerialisedDbFile _UiSerialisedDbFile, FileApiMetadata _FileApiMetadata, in int _Position)
        {
            // Filename must be non-null, since AdjustTextSize reads its Length.
            AdjustTextSize(_UiSerialisedDbFile.Filename);

            FileNameText.Text = _UiSerialisedDbFile.Filename;


            if (_FileApiMetadata != null)
            {
                FileSizeText.Text = MediaHelper.FromBytesToString(MediaHelper.GetFileSize(_FileApiMetadata.FilePath));
                StatusImage.SetImageResource(Resource.Drawable.cloud_complete);
                StatusImage.SetColorFilter(new Color((int)m_View.Resources.GetColor(Resource.Color.greenWhite)));
            }
            else
            {
                FileSizeText.Text = string.Empty;
                StatusImage.SetImageResource(Resource.Drawable.cloud_error);
                StatusImage.SetColorFilter(Color.DarkRed);
            }
        }

        /// <summary>
        /// Dimensions come back in pixels, so sizes are applied with the Px unit. Names shorter
        /// than 32 characters, or a view allowed more than one line, keep the full size; longer
        /// names lose one scaled-density step per extra character, floored at the minimum. Example:
        /// a 40-character name at scaled density 2 with a 48 px default and 30 px minimum gives 48
        /// − (8 × 2) = 32 px.
        /// </summary>
        public void AdjustTextSize(string _Text)
        {
            int resourceSize = (int)m_View.Context.Resources.GetDimension(Resource.Dimension.summary_list_item_file_name_text_size);
            int minSize = (int)m_View.Context.Resources.GetDimension(Resource.Dimension.summary_list_item_file_name_min_text_size);
            int criticalLength = 32;

            if (_Text.Length < criticalLength || FileNameText.MinLines > 1)
            {
                FileNameText.SetTextSize(Android.Util.ComplexUnitType.Px, resourceSize);
                return;
            }

            int reduceSize = (int)((_Text.Length - criticalLength) * m_View.Context.Resources.DisplayMetrics.ScaledDensity);

            if ((resourceSize - reduceSize) < minSize)
                resourceSize = minSize;
            else
                resourceSize = resourceSize - reduceSize;

            FileNameText.SetTextSize(Android.Util.ComplexUnitType.Px, resourceSize);
        }

        #endregion
    }
}
