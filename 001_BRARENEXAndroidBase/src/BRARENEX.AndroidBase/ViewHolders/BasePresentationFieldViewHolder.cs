using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace BRARENEX.AndroidBase.ViewHolders
{
    /// <summary>
    /// Base of the view holders of the presentation fields.
    /// </summary>
    public abstract class BasePresentationFieldViewHolder : RecyclerView.ViewHolder
    {
        /// <summary>
        /// The context of the item view.
        /// </summary>
        protected Context m_Context;

        /// <summary>
        /// Initializes a new instance of the <see cref="BasePresentationFieldViewHolder"/> class.
        /// </summary>
        /// <param name="_ItemView">The item view.</param>
        protected BasePresentationFieldViewHolder(View _ItemView) : base(_ItemView)
        {
            m_Context = _ItemView.Context;
        }

        /// <summary>
        /// The background of the field: grey when it cannot be edited, white otherwise.
        /// </summary>
        /// <param name="_ReadOnly">Whether the field is read only.</param>
        /// <param name="_Enabled">Whether the field is enabled.</param>
        protected Drawable BackgroundDrawable(bool _ReadOnly, bool _Enabled)
        {
            return new ColorDrawable(_ReadOnly || !_Enabled ? Color.LightGray : Color.White);
        }

        /// <summary>
        /// The colour of the button opening the hidden (previous) value: grey when the values are identical, orange when they differ.
        /// </summary>
        /// <param name="_Identical">Whether the previous and current values are identical.</param>
        protected Color HiddenFieldColor(bool _Identical)
        {
            return _Identical ? Color.LightGray : Color.Orange;
        }
    }
}
