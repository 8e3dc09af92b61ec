/*
 * Shows a summary list in a RecyclerView with a linear layout manager and divider lines, using an
 * adapter supplied by the creator. Owners report data changes through NotifyDataSetChanged and
 * NotifyItemChanged, which pass them to the adapter when one is set.
 */
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;

namespace PelleRel.AndroidApp.Fragment
{
    public class SummaryListFragment : AndroidX.Fragment.App.Fragment
    {
        private RecyclerView.Adapter m_SummaryListAdapter;
        private RecyclerView         m_RecyclerView;
        private LinearLayoutManager  m_LayoutManager;
        private View                 m_View;

        /// <summary>
        /// This constructor leaves the adapter null, so Bind sets no adapter and the notify methods
        /// do nothing.
        /// </summary>
        public SummaryListFragment()
        {
        }

        /// <summary>
        /// _Activity is not kept. The layout manager uses the fragment's own Activity.
        /// </summary>
        public SummaryListFragment( RecyclerView.Adapter _SummaryListAdapter, FragmentActivity _Activity )
        {
            m_SummaryListAdapter = _SummaryListAdapter;
        }

        public override void OnCreate( Bundle _SavedInstanceState )
        {
            base.OnCreate( _SavedInstanceState );
        }

        public override void OnPause()
        {
            base.OnPause();
        }

        public override View OnCreateView( LayoutInflater _Inflater, ViewGroup _Container, Bundle _SavedInstanceState )
        {
            base.OnCreateView( _Inflater, _Container, _SavedInstanceState );

            try
            {
                m_View = _Inflater.Inflate( Resource.Layout.fragment_summarylist, _Container, false );
                m_LayoutManager = new LinearLayoutManager( Activity );
                m_RecyclerView = m_View.FindViewById<RecyclerView>( Resource.Id.recyclerView );
                m_RecyclerView.SetLayoutManager( m_LayoutManager );
                // The divider follows the layout manager's orientation, which is vertical for a
                // default LinearLayoutManager.
                var dividerItemDecoration = new DividerItemDecoration( m_RecyclerView.Context, m_LayoutManager.Orientation );
                m_RecyclerView.AddItemDecoration( dividerItemDecoration );

                Bind();
            }
            catch ( System.Exception )
            {
                throw;
            }


            return m_View;
        }

        /// <summary>
        /// Redraws every row after a configuration change such as rotation.
        /// </summary>
        public override void OnConfigurationChanged( Configuration _NewConfig )
        {
            m_SummaryListAdapter?.NotifyDataSetChanged();
            base.OnConfigurationChanged( _NewConfig );
        }

        public void NotifyDataSetChanged() 
        {
            m_SummaryListAdapter?.NotifyDataSetChanged();
        }

        public void NotifyItemChanged( int _Index ) 
        {
            m_SummaryListAdapter?.NotifyItemChanged( _Index ); 
        }

        /// <summary>
        /// Needs m_RecyclerView, so it works only after OnCreateView has run.
        /// </summary>
        public void Bind() 
        {
            m_RecyclerView.SetAdapter( m_SummaryListAdapter );
        }
    }
}
