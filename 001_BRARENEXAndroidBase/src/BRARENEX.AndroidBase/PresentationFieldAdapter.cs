/*
 * Feeds a RecyclerView with presentation fields. GetItemViewType maps each field's FieldType to
 * one of six local view-type numbers. OnCreateViewHolder inflates the layout and view holder for
 * that number. OnBindViewHolder then hands the field and its position to the holder through
 * IPresentationFieldViewHolder. Any FieldType not matched falls back to the text input holder.
 * Menu button taps are forwarded through ItemClick. DetailFields is read on every count, type
 * lookup and bind, so replacing or changing the list must be followed by a notify call on the
 * adapter.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using BRARENEX.AndroidBase.ViewHolders;
using BRARENEX.MobileBase.PresentationFields;

namespace BRARENEX.AndroidBase
{
    /// <summary>
    /// Adapter of a list of presentation fields: each field is shown by the view holder of its field type.
    /// </summary>
    public class PresentationFieldAdapter : RecyclerView.Adapter
    {
        #region View Types
        /// <summary>
        /// View-type numbers that RecyclerView carries from GetItemViewType to OnCreateViewHolder.
        /// They only need to be distinct within this adapter. The text type 0 is also the default
        /// branch in both switches, so both switches must stay in step.
        /// </summary>
        private const int c_ViewType_Text = 0;
        private const int c_ViewType_SelectableEntity = 1;
        private const int c_ViewType_List = 2;
        private const int c_ViewType_MenuButton = 3;
        private const int c_ViewType_Attachment = 4;
        private const int c_ViewType_Actions = 5;
        #endregion

        /// <summary>
        /// The fields shown.
        /// </summary>
        public List<FoundationPresentationField> DetailFields { get; set; }

        /// <summary>
        /// Occurs when a menu button field is tapped.
        /// </summary>
        public event EventHandler<FoundationPresentationField> ItemClick;

        public PresentationFieldAdapter(List<FoundationPresentationField> _DetailFields)
        {
            DetailFields = _DetailFields;
        }

        /// <summary>
        /// A null list shows no rows instead of throwing.
        /// </summary>
        public override int ItemCount => DetailFields?.Count ?? 0;

        /// <summary>
        /// Example: a field whose FieldType equals m_FieldType_List gives 2. OnCreateViewHolder
        /// then builds a ListItemInputViewViewHolder from view_spinner for it.
        /// </summary>
        public override int GetItemViewType(int _Position)
        {
            switch (DetailFields[_Position].FieldType)
            {
                case FoundationPresentationField.m_FieldType_SelectableEntity:
                    return c_ViewType_SelectableEntity;
                case FoundationPresentationField.m_FieldType_List:
                    return c_ViewType_List;
                case FoundationPresentationField.m_FieldType_MenuButton:
                    return c_ViewType_MenuButton;
                case FoundationPresentationField.m_FieldType_Attachment:
                    return c_ViewType_Attachment;
                case FoundationPresentationField.m_FieldType_Actions:
                    return c_ViewType_Actions;
                default:
                    return c_ViewType_Text;
            }
        }

        /// <summary>
        /// Each layout is inflated with attachToRoot false because RecyclerView attaches the row
        /// view itself.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup _Parent, int _ViewType)
        {
            LayoutInflater l_Inflater = LayoutInflater.From(_Parent.Context);

            switch (_ViewType)
            {
                case c_ViewType_SelectableEntity:
                    return new SelectableEntityInputViewViewHolder(l_Inflater.Inflate(Resource.Layout.view_selectable_item_input, _Parent, false));
                case c_ViewType_List:
                    return new ListItemInputViewViewHolder(l_Inflater.Inflate(Resource.Layout.view_spinner, _Parent, false));
                case c_ViewType_MenuButton:
                    var l_MenuButtonViewHolder = new MenuButtonViewHolder(l_Inflater.Inflate(Resource.Layout.view_menubutton, _Parent, false));
                    // The handler is attached once when the holder is created, not on each bind. A
                    // recycled menu button holder therefore keeps forwarding to ItemClick without
                    // piling up subscriptions.
                    l_MenuButtonViewHolder.ButtonClick += (_Sender, _Field) => ItemClick?.Invoke(_Sender, _Field);
                    return l_MenuButtonViewHolder;
                case c_ViewType_Attachment:
                    return new AttachmentViewHolder(l_Inflater.Inflate(Resource.Layout.view_attachment_input, _Parent, false));
                case c_ViewType_Actions:
                    return new ActionViewHolder(l_Inflater.Inflate(Resource.Layout.view_actions_list_item, _Parent, false));
                default:
                    return new TextInputViewViewHolder(l_Inflater.Inflate(Resource.Layout.view_text_input, _Parent, false));
            }
        }

        /// <summary>
        /// Every holder type returned by OnCreateViewHolder must implement
        /// IPresentationFieldViewHolder for this cast to succeed.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder _Holder, int _Position)
        {
            ((IPresentationFieldViewHolder)_Holder).BindField(DetailFields[_Position], _Position);
        }
    }
}
