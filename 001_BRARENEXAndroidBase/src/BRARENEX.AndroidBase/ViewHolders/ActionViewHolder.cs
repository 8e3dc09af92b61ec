using System;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using BRARENEX.MobileBase.PresentationFields;

namespace BRARENEX.AndroidBase.ViewHolders
{
    /// <summary>
    /// Action view holder: the action's description, engineer and date; a tap opens the action.
    /// </summary>
    public class ActionViewHolder : RecyclerView.ViewHolder, IPresentationFieldViewHolder
    {
        /// <summary>
        /// The description.
        /// </summary>
        private readonly TextView m_Description;

        /// <summary>
        /// The engineer and the date.
        /// </summary>
        private readonly TextView m_Caption;

        /// <summary>
        /// The presentation field.
        /// </summary>
        private ActionPresentationField m_PresentationField;

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionViewHolder"/> class.
        /// </summary>
        /// <param name="_ItemView">The item view.</param>
        public ActionViewHolder(View _ItemView) : base(_ItemView)
        {
            m_Description = _ItemView.FindViewById<TextView>(Resource.Id.description_text);
            m_Caption = _ItemView.FindViewById<TextView>(Resource.Id.text_caption);
            _ItemView.Click += ItemView_Click;
        }

        private void ItemView_Click(object _Sender, EventArgs _E)
        {
            m_PresentationField?.OnActionListItemSelected();
        }

        /// <summary>
        /// Binds the field.
        /// </summary>
        /// <param name="_Field">The field.</param>
        /// <param name="_Position">The position.</param>
        public void BindField(FoundationPresentationField _Field, int _Position)
        {
            m_PresentationField = (ActionPresentationField)_Field;
            m_Description.Text = m_PresentationField.Description;
            m_Caption.Text = $"{m_PresentationField.Engineer} {m_PresentationField.DateTime}".Trim();
        }
    }
}
