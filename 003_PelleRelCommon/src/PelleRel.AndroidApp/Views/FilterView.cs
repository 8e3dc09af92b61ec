using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Google.Android.Material.Chip;
using PelleRel.Common;

namespace PelleRel.AndroidApp.Views
{
    /// <summary>
    /// Shows one filter set of a summary list: a button that opens the choice of filters and a chip per chosen filter.
    /// </summary>
    public class FilterView : Java.Lang.Object, View.IOnClickListener
    {
        #region Private properties

        private readonly Context m_Context;
        private readonly Button m_ButtonPick;
        private readonly ChipGroup m_ChipGroup;

        #endregion

        #region Public events

        /// <summary>
        /// The user asked to choose filters for the set
        /// </summary>
        public event EventHandler<FilterSet> FilterSelectionSelected;

        /// <summary>
        /// The user is removing the filter of a chip
        /// </summary>
        public event EventHandler<FilterPresentationItem> BeforeChipDelete;

        /// <summary>
        /// The user removed the filter of a chip
        /// </summary>
        public event EventHandler<FilterSet> ChipDeleted;

        #endregion

        #region Public properties

        public View ItemView { get; }

        public FilterSet FilterSet { get; }

        #endregion

        #region Ctor

        public FilterView(Context _Context, FilterSet _FilterSet, ViewGroup _Parent)
        {
            m_Context = _Context;
            FilterSet = _FilterSet;

            ItemView = LayoutInflater.From(_Context).Inflate(Resource.Layout.view_filter, _Parent, false);

            m_ButtonPick = ItemView.FindViewById<Button>(Resource.Id.button_pick);
            m_ButtonPick.Text = _FilterSet.Label;
            m_ButtonPick.Click += (sender, e) => FilterSelectionSelected?.Invoke(this, FilterSet);

            m_ChipGroup = ItemView.FindViewById<ChipGroup>(Resource.Id.chipGroup);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Shows the chip of the filter at _Index of the set
        /// </summary>
        public void AddChip(int _Index)
        {
            // The ChipGroup child index is used as the index into FilterSet.Items, so chips must
            // be added in Items order. An out of range _Index throws before any chip is made.
            FilterPresentationItem item = FilterSet.Items[_Index];

            var chip = new Chip(m_Context);
            chip.Text = item.DisplayValue;
            chip.Checkable = false;
            chip.CloseIconVisible = true;
            // The chip carries the filter value, while its text shows the display value.
            chip.Tag = item.Value;
            // This is the only place this object is registered as a click listener, so OnClick
            // only ever sees chip close icons.
            chip.SetOnCloseIconClickListener(this);
            m_ChipGroup.AddView(chip);
        }

        /// <summary>
        /// Removes the filter at _Index from the set and its chip
        /// </summary>
        public void DeleteChip(int _Index)
        {
            // The item and its chip are removed at the same index, which keeps the set and the
            // chips aligned for later clicks.
            FilterSet.RemoveAt(_Index);
            m_ChipGroup.RemoveView(m_ChipGroup.GetChildAt(_Index));
        }

        /// <summary>
        /// The close icon of a chip was clicked
        /// </summary>
        public void OnClick(View _View)
        {
            // The chip's position in the group is taken to be the position of its item in the set.
            int index = m_ChipGroup.IndexOfChild(_View);

            // BeforeChipDelete fires while the item is still in the set. ChipDeleted fires after
            // both the item and its chip are gone.
            BeforeChipDelete?.Invoke(this, FilterSet.Items[index]);
            DeleteChip(index);
            ChipDeleted?.Invoke(this, FilterSet);
        }

        #endregion
    }
}
