using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace BRARENEX.AndroidBase
{
    /// <summary>
    /// Fragment showing a list of presentation fields through a <see cref="PresentationFieldAdapter"/>.
    /// </summary>
    public class PresentationFieldFragment : Fragment
    {
        #region Local Members
        /// <summary>
        /// The adapter of the fields.
        /// </summary>
        private readonly PresentationFieldAdapter m_Adapter;
        /// <summary>
        /// Whether a divider separates the fields.
        /// </summary>
        private readonly bool m_ShowDivider;
        /// <summary>
        /// Whether the list scrolls with its parent.
        /// </summary>
        private readonly bool m_NestedScrollingEnabled;
        /// <summary>
        /// The list of the fields.
        /// </summary>
        private RecyclerView m_RecyclerView;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="PresentationFieldFragment"/> class; the framework rebuilds the
        /// fragment of a recreated activity through it.
        /// </summary>
        public PresentationFieldFragment()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PresentationFieldFragment"/> class.
        /// </summary>
        /// <param name="_Adapter">The adapter of the fields.</param>
        /// <param name="_ShowDivider">Whether a divider separates the fields.</param>
        /// <param name="_NestedScrollingEnabled">Whether the list scrolls with its parent.</param>
        public PresentationFieldFragment(PresentationFieldAdapter _Adapter, bool _ShowDivider = true, bool _NestedScrollingEnabled = true)
        {
            m_Adapter = _Adapter;
            m_ShowDivider = _ShowDivider;
            m_NestedScrollingEnabled = _NestedScrollingEnabled;
        }

        public override View OnCreateView(LayoutInflater _Inflater, ViewGroup _Container, Bundle _SavedInstanceState)
        {
            View l_View = _Inflater.Inflate(Resource.Layout.fragment_presentation_fields, _Container, false);

            m_RecyclerView = l_View.FindViewById<RecyclerView>(Resource.Id.recycler_view);
            m_RecyclerView.SetLayoutManager(new LinearLayoutManager(Context));
            m_RecyclerView.NestedScrollingEnabled = m_NestedScrollingEnabled;

            if (m_ShowDivider)
            {
                m_RecyclerView.AddItemDecoration(new DividerItemDecoration(Context, DividerItemDecoration.Vertical));
            }

            m_RecyclerView.SetAdapter(m_Adapter);

            return l_View;
        }

        /// <summary>
        /// Rebinds every field.
        /// </summary>
        public void NotifyDataSetChanged()
        {
            m_Adapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Rebinds the field at the index.
        /// </summary>
        public void NotifyItemChanged(int _Index)
        {
            m_Adapter.NotifyItemChanged(_Index);
        }
    }
}
