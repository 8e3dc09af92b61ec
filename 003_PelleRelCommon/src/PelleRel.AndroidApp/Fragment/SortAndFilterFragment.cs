/*
 * Builds the collapsible sort-and-filter panel for a summary list. A spinner picks the sort item,
 * and a grid of filter views, two per row, shows each filter set's chosen values as chips. Tapping
 * a filter opens one of three things: a tree picker activity for locations, people and cost
 * centres; a multi-choice popup built from lookup lists read from Realm for priority, work order
 * status, problem status and escalation; or a day-count dialog for service date. Each lookup list
 * has a parallel bool array of checked flags, and the chip add and delete paths keep those flags
 * in step with the chips. The Apply button hands the state to the summary list proxy, and
 * SlideAction animates the panel's height open or shut.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Android.Animation;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.AppCompat.Widget;
using BRARENEX.AndroidBase.Helpers;
using PelleRel.Common.LocalModel;
using Realms;
using PelleRel.Common;
using GalmeVio;
using PelleRel.AndroidApp.Adapters;
using PelleRel.AndroidApp.Views;
using People = PelleRel.Common.LocalModel.People;
using Entities = GalmeVio.G.Entities;
using PelleRel.Common.Diagnostics;
using PelleRel.AndroidApp.Activity;
using MobileBase;
using PelleRel.Common.Sync;

namespace PelleRel.AndroidApp.Fragment
{
    /// <summary>
    /// The filter sets, the sort provider, the remembered state and the apply step all live in the
    /// SummaryListProxy. This fragment only edits them and mirrors them in views.
    /// </summary>
    public class SortAndFilterFragment : AndroidX.Fragment.App.Fragment
    {
        private const int          c_TopInset = 0;
        private const int          c_BottomInset = 12;
        /// <summary>
        /// Number of filter views placed in each horizontal row by ConstructFilterArrangement. With
        /// five filter sets it gives rows of 2, 2 and 1.
        /// </summary>
        private const int          c_NumberOfItemsPerRow = 2;
        private LinearLayout       m_Filter_And_Sort_View;
        private AppCompatSpinner   m_Sort_By_Spinner;
        private LinearLayout       m_FilterHorizontalLayout;
        private LinearLayout       m_FilterVerticalLayout;
        private CheckBox           m_Remember_Me;
        private Button             m_ApplyButton;
        /// <summary>
        /// Each lookup keeps its display texts and its codes at the same indexes. Entry i of
        /// m_ListPriority and entry i of m_ListPriorityCode come from the same Priorities record,
        /// and the matching checked array has the same length.
        /// </summary>
        private readonly List<string>     m_ListPriority = new List<string>();
        private readonly List<string>     m_ListPriorityCode = new List<string>();
        private readonly List<string>     m_ListWorkOrderStatuses = new List<string>();
        private readonly List<string>     m_ListWorkOrderStatusesCode = new List<string>();
        private readonly List<string>     m_ListProblemStatuses = new List<string>();
        private readonly List<string>     m_ListProblemStatusesCode = new List<string>();
        private readonly List<string>     m_ListEscalation = new List<string>();
        private readonly List<string>     m_ListEscalationCode = new List<string>();
        /// <summary>
        /// Holds one FilterView per filter set. Chip updates find the right view by matching both
        /// entity type and sub entity type.
        /// </summary>
        private List<FilterView>          m_FilterViews;
        /// <summary>
        /// The filter view most recently found by NotifyFilterAdded or NotifyFilterRemoved.
        /// </summary>
        public FilterView                 m_FilterView;
        private View                      m_View;
        private FragmentActivity          m_Activity;
        /// <summary>
        /// Set when a filter is tapped. Frag_ItemClick, AddChipToFilterSet and
        /// RemoveChipFromFilterSet use this pair to find the filter set to change, so it must be
        /// set before a popup or dialog reports back.
        /// </summary>
        public string                     m_EntityType;
        public SummaryListProxy.SubType   m_EntitySubType;
        /// <summary>
        /// Created in PrepareLists with the length of the matching lookup list. It is passed to
        /// PopupListViewFragment as the popup's checked state and updated by the chip and popup
        /// handlers.
        /// </summary>
        private bool[]                    m_ListPriorityChecked;
        private bool[]                    m_ListWorkOrderStatusesChecked;
        private bool[]                    m_ListProblemStatusesChecked;
        private bool[]                    m_ListEscalationChecked;
        /// <summary>
        /// A copy of the checkbox taken in Bind. ApplyButton_Click reads the checkbox itself, so
        /// later toggles are not copied here.
        /// </summary>
        public  bool                      RememberMe;
        /// <summary>
        /// SlideOpen sets this at the start of its animation. SlideClose clears it only when its
        /// animation ends.
        /// </summary>
        private bool                      m_Expanded;
        private SummaryListProxy          m_SummaryListProxy { get; }
        /// <summary>
        /// Opened in the constructor and read only by PrepareLists to load the lookup tables.
        /// </summary>
        private readonly Realm            m_Realm;

        /// <summary>
        /// The given activity supplies the fragment manager and context for the popups and the
        /// service date dialog.
        /// </summary>
        public SortAndFilterFragment( SummaryListProxy _SummaryListProxy, FragmentActivity _Activity )
        {
            m_SummaryListProxy = _SummaryListProxy;
            m_Activity = _Activity;
            m_Realm = Realm.GetInstance( Configuration.GetRealmConfiguration() );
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
            // The order matters: PrepareLists must run before ConstructFilterArrangement, because
            // the latter ticks entries in the checked arrays by index.
            m_View = _Inflater.Inflate( Resource.Layout.fragment_filter_and_sort, _Container, false );

            m_Filter_And_Sort_View = m_View.FindViewById<LinearLayout >( Resource.Id.SortAndFilter );
            m_Sort_By_Spinner = m_View.FindViewById<AppCompatSpinner>( Resource.Id.SortBySpinner );
            ArrayAdapter<SortPresentationItem> sortItemsAdapter = new ArrayAdapter<SortPresentationItem>( m_Sort_By_Spinner.Context, Resource.Layout.support_simple_spinner_dropdown_item, m_SummaryListProxy.SortProvider.AvailableItems );
            sortItemsAdapter.SetDropDownViewResource( Resource.Layout.support_simple_spinner_dropdown_item );
            m_Sort_By_Spinner.Adapter = sortItemsAdapter;
            // Preselects the provider's current sort item by its position in AvailableItems. For
            // example, if the third item is selected, position 2 is shown.
            m_Sort_By_Spinner.SetSelection( Array.IndexOf( m_SummaryListProxy.SortProvider.AvailableItems, m_SummaryListProxy.SortProvider.SelectedItem ) );
            PrepareLists();
            m_FilterVerticalLayout = m_View.FindViewById<LinearLayout>( Resource.Id.verticalLayout );
            m_FilterViews = new List<FilterView>();
            ConstructFilterArrangement();
            m_Remember_Me = m_View.FindViewById<CheckBox>( Resource.Id.RememberMe );
            m_ApplyButton = m_View.FindViewById<Button>( Resource.Id.ApplyButton );
            m_ApplyButton.Click += ApplyButton_Click;
            // Selecting a spinner row writes the matching item back to the sort provider.
            m_Sort_By_Spinner.ItemSelected += Spinner_ItemSelected;
            // The panel starts hidden and collapsed, and SlideAction opens it.
            m_Filter_And_Sort_View.Visibility = ViewStates.Gone;
            m_Expanded = false;

            Bind();
            return m_View;
        }

        /// <summary>
        /// Loads each lookup table from Realm only while its list is empty. A later call on the
        /// same fragment keeps the lists and their checked flags. If a table has no records, its
        /// list stays empty and its checked array has length 0, so the next call reads the table
        /// again.
        /// </summary>
        private void PrepareLists()
        {
            if ( !m_ListPriority.Any() ) 
            {
                List<Priorities> priorities = m_Realm.All<Priorities>().ToList();

                foreach( Priorities p in priorities ) 
                {
                    m_ListPriority.Add( p.Data );
                    m_ListPriorityCode.Add( p.Code ); 
                }

                // All flags start false. ConstructFilterArrangement then ticks the values that
                // already have chips.
                m_ListPriorityChecked = new bool[m_ListPriority.Count];
            }

            if (!m_ListWorkOrderStatuses.Any())
            {
                List<WorkOrderStatuses> workorderstatuses = m_Realm.All<WorkOrderStatuses>().ToList();

                foreach (WorkOrderStatuses w in workorderstatuses)
                {
                    m_ListWorkOrderStatuses.Add(w.Description);
                    m_ListWorkOrderStatusesCode.Add(w.Code);
                }

                m_ListWorkOrderStatusesChecked = new bool[m_ListWorkOrderStatuses.Count];
            }

            if ( !m_ListProblemStatuses.Any() )
            {
                List<ProblemStatuses> problemstatuses = m_Realm.All<ProblemStatuses>().ToList();

                foreach ( ProblemStatuses p in problemstatuses )
                {
                    m_ListProblemStatuses.Add( p.Description );
                    m_ListProblemStatusesCode.Add( p.Code );
                }
                
                m_ListProblemStatusesChecked = new bool[m_ListProblemStatuses.Count];
            }

            if ( !m_ListEscalation.Any() )
            {
                List<ProblemEscalation> escalation = m_Realm.All<ProblemEscalation>().ToList();

                foreach ( ProblemEscalation e in escalation )
                {
                    m_ListEscalation.Add( e.Description );
                    m_ListEscalationCode.Add( e.Code );
                }

                m_ListEscalationChecked = new bool[m_ListEscalation.Count];
            }
        }

        /// <summary>
        /// Restores the remember checkbox from the proxy's saved state and copies it into
        /// RememberMe.
        /// </summary>
        void Bind()
        {
            m_Remember_Me.Checked = m_SummaryListProxy.GetFiltersAndSortRememberedState();
            RememberMe = m_Remember_Me.Checked;
        }

        /// <summary>
        /// Walks the filter sets in steps of c_NumberOfItemsPerRow and makes a new horizontal row
        /// at each step. When this finishes, m_FilterHorizontalLayout holds the last row built.
        /// </summary>
        private void ConstructFilterArrangement() 
        {
            List<FilterSet> filterSets = m_SummaryListProxy.FilterProvider.AvailableFilterSets;

            for ( int i = 0; i < filterSets.Count; i += c_NumberOfItemsPerRow ) 
            {
                m_FilterHorizontalLayout = new LinearLayout( Context );

                // Skip and Take pick the sets for this row. With three sets, i = 0 takes sets 0
                // and 1, and i = 2 takes set 2.
                foreach ( FilterSet filterSet in filterSets.Skip( i ).Take( c_NumberOfItemsPerRow ) )
                {
                    FilterView filterView = new FilterView( Context, filterSet, m_FilterHorizontalLayout );
                    filterView.FilterSelectionSelected += FilterButton_Click;
                    m_FilterHorizontalLayout.AddView( filterView.ItemView ); 
                    m_FilterViews.Add( filterView ); 

                    // pos is the index of each existing item in this set. Each item gets a chip at
                    // that index through NotifyFilterAdded. For lookup-backed sets, the lookup
                    // entry with the same display text is ticked. A text not found in the lookup
                    // gives -1 and leaves the flags untouched.
                    int pos = 0;
                    foreach ( FilterPresentationItem filterPresentationItem in filterSet.Items )
                    {
                        // Priority is matched either by the literal "Priority" or by the enum
                        // name.
                        if ( filterSet.EntityType.Equals( "Priority" ) || filterSet.EntityType.Equals( Entities.Priority.ToString() ) ) 
                        {
                            int index = m_ListPriority.IndexOf( filterPresentationItem.DisplayValue );
                            if ( index >= 0 ) m_ListPriorityChecked[index] = true;
                        }
                        else if ( filterSet.EntityType.Equals( Entities.WorkOrderStatuses.ToString() ) ) 
                        {
                            int index = m_ListWorkOrderStatuses.IndexOf( filterPresentationItem.DisplayValue );
                            if ( index >= 0 ) m_ListWorkOrderStatusesChecked[index] = true;
                        }
                        else if ( filterSet.EntityType.Equals( Entities.ProblemStatuses.ToString() ) )
                        {
                            int index = m_ListProblemStatuses.IndexOf( filterPresentationItem.DisplayValue );
                            if ( index >= 0 ) m_ListProblemStatusesChecked[index] = true;
                        }
                        else if ( filterSet.EntityType.Equals( Entities.ProblemEscalation.ToString() ) )
                        {
                            int index = m_ListEscalation.IndexOf( filterPresentationItem.DisplayValue );
                            if ( index >= 0 ) m_ListEscalationChecked[index] = true;
                        }

                        NotifyFilterAdded( filterSet, pos++ );
                    }
                }

                m_FilterVerticalLayout.AddView( m_FilterHorizontalLayout );
            }
        }
        
        /// <summary>
        /// Stores the tapped set's entity type and sub type for the later callbacks, then picks the
        /// editor by entity type. An entity type not handled below throws.
        /// </summary>
        private void FilterButton_Click( object _Sender, FilterSet _FilterSet )
        {
            m_EntityType = _FilterSet.EntityType;
            m_EntitySubType = _FilterSet.SubEntityType;
            PelleRelTreePickerActivity.IntentRequestData intentRequestData = new PelleRelTreePickerActivity.IntentRequestData()
                                  
                                  {
                                      EntityType = _FilterSet.EntityType,
                                      FieldLabel = _FilterSet.Label,
                                      Position = _FilterSet.Items.Count(),
                                      MultiSelect = true,
                                      SelectionType = TreeSelectionType.List
                                  };

            // For locations, people and cost centres, if sync has not yet completed for that data,
            // a snackbar is shown and nothing opens. Otherwise the tree picker starts with request
            // code 5, and the hosting activity receives its result.
            if ( _FilterSet.EntityType.Equals( Entities.Locations.ToString() ) )
            {
                if (SyncManager.Instance.IsLocationsComplete == false )
                {
                    ActionDisplayWaitingForDataMessage();
                    return;
                }

                intentRequestData.FieldType = "FieldType_SelectableEntity";
                Activity.StartActivityForResult( intentRequestData.CreateIntent( Activity ), 5 );
            }
            else if ( _FilterSet.EntityType.Equals( Entities.People.ToString() ) )
            {
                if (SyncManager.Instance.IsPeopleComplete == false)
                {
                    ActionDisplayWaitingForDataMessage();
                    return;
                }

                intentRequestData.FieldType = "FieldType_SelectableEntity";
                Activity.StartActivityForResult( intentRequestData.CreateIntent( Activity ), 5 );
            }
            else if ( _FilterSet.EntityType.Equals( Entities.CostCentres.ToString() ) )
            {
                if ( SyncManager.Instance.IsCostCentresComplete == false )
                {
                    ActionDisplayWaitingForDataMessage();
                    return;
                }

                intentRequestData.FieldType = "FieldType_SelectableEntity";
                Activity.StartActivityForResult( intentRequestData.CreateIntent( Activity ), 5 );
            }
            else if ( _FilterSet.EntityType.Equals( "Priority" ) ) 
            {
                // The popup gets the priority texts and their checked array. Its multi-choice
                // clicks go to Frag_ItemClick, which reads m_EntityType to know which lookup they
                // belong to.
                PopupListViewFragment frag = new PopupListViewFragment( m_ListPriority, m_ListPriorityChecked, m_Activity, _FilterSet.Label, "Done", null );
                frag.MultiItemClick += Frag_ItemClick;
                frag.Show( m_Activity.FragmentManager, "Priority" );
            }
            else if ( _FilterSet.EntityType.Equals( Entities.WorkOrderStatuses.ToString() ) )
            {
                PopupListViewFragment frag = new PopupListViewFragment( m_ListWorkOrderStatuses, m_ListWorkOrderStatusesChecked, m_Activity, _FilterSet.Label, "Done", null );
                frag.MultiItemClick += Frag_ItemClick;
                frag.Show( m_Activity.FragmentManager, Entities.WorkOrderStatuses.ToString() );
            }
            else if ( _FilterSet.EntityType.Equals( Entities.ProblemStatuses.ToString() ) )
            {
                PopupListViewFragment frag = new PopupListViewFragment( m_ListProblemStatuses, m_ListProblemStatusesChecked, m_Activity, _FilterSet.Label, "Done", null );
                frag.MultiItemClick += Frag_ItemClick;
                frag.Show( m_Activity.FragmentManager, Entities.ProblemStatuses.ToString() );
            }
            else if ( _FilterSet.EntityType.Equals( Entities.ProblemEscalation.ToString() ) )
            {
                PopupListViewFragment frag = new PopupListViewFragment( m_ListEscalation, m_ListEscalationChecked, m_Activity, _FilterSet.Label, "Done", null );
                frag.MultiItemClick += Frag_ItemClick;
                frag.Show( m_Activity.FragmentManager, Entities.ProblemEscalation.ToString() );
            }
            else if ( _FilterSet.EntityType.Equals( "ServiceDate" ) )
            {
                // alertDialog is declared before the builder so the Cancel lambda can refer to it.
                // It is assigned after Create.
                Android.App.AlertDialog alertDialog = null;
                var layoutInflater = LayoutInflater.From( m_Activity );
                var promptView = layoutInflater.Inflate( Resource.Layout.serviceday_picker, null );
                var alertDialogBuilder = new Android.App.AlertDialog.Builder( m_Activity );
                alertDialogBuilder.SetView( promptView );
                var userInput = promptView.FindViewById<EditText>( Resource.Id.userInput );
                // The dialog cannot be dismissed by tapping outside or pressing back, only by its
                // buttons. Set adds a chip whose display text wraps the typed value and whose code
                // is the raw text. For example, input 7 gives "Next 7 days" with code "7".
                alertDialogBuilder.SetCancelable( false )
                                  .SetPositiveButton( "Set", ( _O, _Args ) =>
                                                             {
                                                                 AddChipToFilterSet( "Next " + userInput?.Text + " days", userInput?.Text );
                                                             })
                                .SetNegativeButton("Cancel",
                                    (_O, _Args) =>
                                    {
                                        alertDialog?.Cancel();
                                    });

                alertDialog = alertDialogBuilder.Create();
                alertDialog?.Show();
            }
            else
            {
                throw new Exception( $"Filter '{_FilterSet.Label}' not supported" );
            }
        }

        /// <summary>
        /// Shows a short snackbar on the fragment's view when a picker's data has not finished
        /// syncing.
        /// </summary>
        public void ActionDisplayWaitingForDataMessage()
        {
            Log.Debug("SortAndFilterFragment ActionDisplayWaitingForDataMessage");

            SnackBar.ShowSnackBar(m_View, Labeller.Get(MainMenuLabels.label_data_changed), (int)ToastLength.Short);
        }

        /// <summary>
        /// Finds the filter set for the current entity type and sub type, then the first item whose
        /// display text equals _Item. The chip at that item's index in the set is removed.
        /// </summary>
        private void RemoveChipFromFilterSet( string _Item ) 
        {
            FilterSet filterSet = m_SummaryListProxy.FilterProvider.AvailableFilterSets.FirstOrDefault(s => s.EntityType.Equals(m_EntityType) && s.SubEntityType == m_EntitySubType );
            FilterPresentationItem filterPresentationItem = filterSet.Items.FirstOrDefault(i => i.DisplayValue.Equals(_Item) );
            int chipIndex = filterSet.Items.IndexOf( filterPresentationItem );
            NotifyFilterRemoved( filterSet, chipIndex ); 
        } 

        /// <summary>
        /// Finds the view for the set by entity type and sub type, deletes the chip at _ChipIndex,
        /// detaches ChipDelete_Click, and animates the panel to its new height.
        /// </summary>
        private void NotifyFilterRemoved( FilterSet _FilterSet, int _ChipIndex )
        { 
            m_FilterView = m_FilterViews.Find( f => f.FilterSet.EntityType == _FilterSet.EntityType && f.FilterSet.SubEntityType == _FilterSet.SubEntityType );
            m_FilterView.DeleteChip( _ChipIndex );
            m_FilterView.ChipDeleted -= ChipDelete_Click;
            m_FilterHorizontalLayout.Invalidate();
            RefreshChipView( );
        }

        /// <summary>
        /// Public so callers outside this fragment can add a chip for an item they have put in a
        /// set. Subscribes ChipDeleted and BeforeChipDelete on each call, then animates the panel
        /// to fit the new chip.
        /// </summary>
        public  void NotifyFilterAdded( FilterSet _FilterSet, int _ChipIndex )
        {
            m_FilterView = m_FilterViews.Find( f => f.FilterSet.EntityType == _FilterSet.EntityType && f.FilterSet.SubEntityType == _FilterSet.SubEntityType );
            m_FilterView.AddChip( _ChipIndex );
            m_FilterView.ChipDeleted += ChipDelete_Click;
            m_FilterView.BeforeChipDelete += M_FilterView_BeforeChipDelete;
            m_FilterHorizontalLayout.Invalidate();
            RefreshChipView();
        }

        /// <summary>
        /// Runs before a chip is removed from a filter view. It clears the checked flag of the
        /// lookup entry with the same display text, so the popup opens with that row unticked. It
        /// uses the sender's filter set instead of m_EntityType, because a chip can be deleted on
        /// any filter view.
        /// </summary>
        private void M_FilterView_BeforeChipDelete( object _Sender, FilterPresentationItem _Item )
        {
            FilterView sender = _Sender as FilterView;
            
            if ( sender.FilterSet.EntityType.Equals("Priority") )
            {
                int index = m_ListPriority.IndexOf(_Item.DisplayValue);
                if ( index >= 0 ) m_ListPriorityChecked[index] = false;
            }
            else if ( sender.FilterSet.EntityType.Equals( Entities.WorkOrderStatuses.ToString() ) )
            {
                int index = m_ListWorkOrderStatuses.IndexOf( _Item.DisplayValue );
                if ( index >= 0 ) m_ListWorkOrderStatusesChecked[index] = false;
            }
            else if ( sender.FilterSet.EntityType.Equals( Entities.ProblemStatuses.ToString() ) )
            {
                int index = m_ListProblemStatuses.IndexOf( _Item.DisplayValue );
                if ( index >= 0 ) m_ListProblemStatusesChecked[index] = false;
            }
            else if ( sender.FilterSet.EntityType.Equals( Entities.ProblemEscalation.ToString() ) )
            {
                int index = m_ListEscalation.IndexOf( _Item.DisplayValue );
                if ( index >= 0 ) m_ListEscalationChecked[index] = false;
            }
        }

        /// <summary>
        /// Adds a new item with the given display text and code to the current filter set, then
        /// shows a chip at the index the item now has in the set.
        /// </summary>
        private void AddChipToFilterSet(string _Item, string _Code)
        {
            FilterSet filterSet = m_SummaryListProxy.FilterProvider.AvailableFilterSets.FirstOrDefault(s => s.EntityType.Equals(m_EntityType) && s.SubEntityType == m_EntitySubType);
            FilterPresentationItem filterPresentation = new FilterPresentationItem(_Item, _Code);
            filterSet.Add(filterPresentation);
            int chipIndex = filterSet.Items.IndexOf(filterPresentation);
            NotifyFilterAdded(filterSet, chipIndex);
        }

        /// <summary>
        /// e.Which is the row index in the popup, and it indexes the display list, code list and
        /// checked array of the current lookup alike. For example, ticking row 1 of the priorities
        /// adds a chip with m_ListPriority[1] and m_ListPriorityCode[1]. Unticking it removes the
        /// chip whose text equals m_ListPriority[1].
        /// </summary>
        void Frag_ItemClick(object sender, DialogMultiChoiceClickEventArgs e)
        {
            if ( m_EntityType.Equals("Priority") ) 
            {
                m_ListPriorityChecked[e.Which] = e.IsChecked;

                if( e.IsChecked )
                {
                    AddChipToFilterSet( m_ListPriority.ToArray()[e.Which], m_ListPriorityCode.ToArray()[e.Which] );
                }
                else if ( !e.IsChecked )
                {
                    RemoveChipFromFilterSet( m_ListPriority.ToArray()[e.Which] );
                }
            }
            else if ( m_EntityType.Equals( Entities.WorkOrderStatuses.ToString() ) )
            {
                m_ListWorkOrderStatusesChecked[e.Which] = e.IsChecked;

                if (e.IsChecked)
                {
                    AddChipToFilterSet(m_ListWorkOrderStatuses.ToArray()[e.Which], m_ListWorkOrderStatusesCode.ToArray()[e.Which]);
                }
                else if (!e.IsChecked)
                {
                    RemoveChipFromFilterSet(m_ListWorkOrderStatuses.ToArray()[e.Which]);
                }
            }
            else if ( m_EntityType.Equals( Entities.ProblemStatuses.ToString() ) )
            {
                m_ListProblemStatusesChecked[e.Which] = e.IsChecked;

                if (e.IsChecked)
                {
                    AddChipToFilterSet(m_ListProblemStatuses.ToArray()[e.Which], m_ListProblemStatusesCode.ToArray()[e.Which]);
                }
                else if (!e.IsChecked)
                {
                    RemoveChipFromFilterSet(m_ListProblemStatuses.ToArray()[e.Which]);
                }
            }
            else if ( m_EntityType.Equals( Entities.ProblemEscalation.ToString() ) )
            {
                m_ListEscalationChecked[e.Which] = e.IsChecked;

                if (e.IsChecked)
                {
                    AddChipToFilterSet(m_ListEscalation.ToArray()[e.Which], m_ListEscalationCode.ToArray()[e.Which] );
                }
                else if (!e.IsChecked)
                {
                    RemoveChipFromFilterSet(m_ListEscalation.ToArray()[e.Which]);
                }
            }
        }
        
        /// <summary>
        /// The spinner position maps straight to AvailableItems, because the adapter was built from
        /// that same array.
        /// </summary>
        void Spinner_ItemSelected( object _Sender, AdapterView.ItemSelectedEventArgs _EventArgs )
        {
            SortPresentationItem sortPresentationItem =  m_SummaryListProxy.SortProvider.AvailableItems[_EventArgs.Position];
            m_SummaryListProxy.SortProvider.SelectedItem = sortPresentationItem;
        }

        /// <summary>
        /// Passes the checkbox's current state and false to the proxy, which applies the search,
        /// filters and sort and refreshes the list.
        /// </summary>
        void ApplyButton_Click( object _Sender, EventArgs _E )
        {
            m_SummaryListProxy.ApplySearchFiltersSortThenRefresh( m_Remember_Me.Checked, false );  
        }

        /// <summary>
        /// Measures with unspecified width and height, so the result is the height the panel's
        /// content needs whatever its current layout height. The slide animations use it as their
        /// target.
        /// </summary>
        private int GetMeasuredHeight()
        {
            int widthMeasureSpec = View.MeasureSpec.MakeMeasureSpec( 0, MeasureSpecMode.Unspecified );
            int heightMeasureSpec = View.MeasureSpec.MakeMeasureSpec( 0, MeasureSpecMode.Unspecified );
            m_Filter_And_Sort_View.Measure( widthMeasureSpec, heightMeasureSpec );
            return m_Filter_And_Sort_View.MeasuredHeight;
        }

        /// <summary>
        /// Makes the panel visible and animates its height from 0 to its measured height.
        /// m_Expanded is set at once, so a second SlideAction during the animation starts a close.
        /// </summary>
        private void SlideOpen()
        {
            var valueAnimator = SlideAnimator( 0, GetMeasuredHeight() ); 
            m_Filter_And_Sort_View.Visibility = ViewStates.Visible;
            m_Expanded = true;
            valueAnimator.Start(); 
            valueAnimator.SetDuration( 300 );
            valueAnimator.AnimationEnd += ( IntentSender, arg ) =>
            { 
            };
        }

        /// <summary>
        /// Animates from the current height to 0. The panel is hidden and m_Expanded cleared only
        /// when the animation ends, so a SlideAction during the close calls SlideClose again.
        /// </summary>
        private void SlideClose()
        { 
            var valueAnimator = SlideAnimator( m_Filter_And_Sort_View.Height, 0 );
            valueAnimator.SetDuration( 300 );
            valueAnimator.Start(); 
            valueAnimator.AnimationEnd += ( IntentSender, arg ) =>
            {
                m_Filter_And_Sort_View.Visibility = ViewStates.Gone;
                m_Expanded = false;
            };
        }

        /// <summary>
        /// Toggles the panel. Callers outside this fragment use this to show or hide it.
        /// </summary>
        public void SlideAction()
        {
            if ( !m_Expanded )
                SlideOpen();
            else
                SlideClose();
        }

        /// <summary>
        /// Returns an unstarted animator. On each frame it writes the animated int into the panel's
        /// layout height and reassigns the layout parameters, so the new height is laid out.
        /// </summary>
        private ValueAnimator SlideAnimator( int _Start, int _End )
        {   
            ValueAnimator animator = ValueAnimator.OfInt( _Start, _End );
            animator.Update += ( sender, e ) =>
                               {   int value = ( int ) animator.AnimatedValue;
                                   ViewGroup.LayoutParams layoutParams = m_Filter_And_Sort_View.LayoutParameters;
                                   layoutParams.Height = value;
                                   m_Filter_And_Sort_View.LayoutParameters = layoutParams;
                               };
            return animator;
        }

        /// <summary>
        /// A deleted chip changes only the panel's needed height, so this just resizes.
        /// </summary>
        private void ChipDelete_Click( object _Sender, FilterSet _Set )
        {
            RefreshChipView();
        }
        
        /// <summary>
        /// Animates from the panel's current height to the height its content now needs, so the
        /// panel grows or shrinks as chips are added or removed.
        /// </summary>
        private void RefreshChipView( )
        { 
            var valueAnimator = SlideAnimator( m_Filter_And_Sort_View.Height, GetMeasuredHeight() );
            valueAnimator.Start(); 
            valueAnimator.SetDuration( 100 );
            valueAnimator.AnimationEnd += ( IntentSender, arg ) =>
            {
            };
            m_Filter_And_Sort_View.Invalidate();
        }
    }
}
