/*
 * Shows a list-choice dialog in one of three modes, fixed by the constructor used: a custom
 * inflated layout of up to three rows with text, subtext and icon, a radio single-choice list, or
 * a multi-choice checkbox list. OnCreateDialog inflates the custom layout and wires its click
 * handlers in every mode. It then either attaches that layout to an AlertDialog.Builder or uses
 * the builder's own title, buttons and item lists instead. User actions reach callers through the
 * four public events: custom rows report their index 0, 1 or 2 through ItemClick, and the custom
 * negative button reports -1. The constructors only store their arguments in fields, so the
 * builder and dialog exist only after the framework calls OnCreateDialog.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRARENEX.AndroidBase.Helpers {

    /// <summary>
    /// The mode is set only by the constructor chosen, and it selects the branch that
    /// OnCreateDialog takes.
    /// </summary>
    public enum PopupListViewTypes {
        SINGLE_CHOICE_LIST,
        SINGLE_CHOICE_LIST_RADIO,
        MULTIPLE_CHOICE_LIST
    }

    public class PopupListViewFragment : DialogFragment {

        //--------------- FIELDS ---------------//
        private string m_Title, m_SubTitle, m_PositiveButtonText, m_NegativeButtonText;
        private List<string> m_List, m_SubList;
        private List<int> m_IconList;
        /// <summary>
        /// This context is used both to inflate the layout and to create the builder, in place of
        /// the fragment's own activity.
        /// </summary>
        private Context m_Context;
        private AlertDialog.Builder m_Builder;
        /// <summary>
        /// Per-item checked flags handed to the multi-choice list; only MULTIPLE_CHOICE_LIST mode
        /// reads them.
        /// </summary>
        private bool[] m_CheckedList;
        /// <summary>
        /// Index preselected in the radio list; only SINGLE_CHOICE_LIST_RADIO mode reads it.
        /// </summary>
        private int m_CheckedItem;
        private PopupListViewTypes m_ListType;
        private View m_View;
        private RelativeLayout m_DialogLayout1, m_DialogLayout2, m_DialogLayout3;
        /// <summary>
        /// The dialog is kept so the custom row and button handlers can dismiss it before raising
        /// their events.
        /// </summary>
        private Dialog m_Dialog;
        private TextView m_DialogTitle, m_DialogSubTitle, m_DialogText1, m_DialogSubText1, m_DialogText2,
            m_DialogSubText2, m_DialogText3, m_DialogSubText3, m_DialogNegativeButton;
        private ImageView m_DialogIcon1, m_DialogIcon2, m_DialogIcon3;


        //--------------- CONSTRUCTORS ---------------//
        /// <summary>
        /// Dialog constructor, both PositiveText and NegativeText are mandatory, and provide the List of option.
        /// </summary>
        public PopupListViewFragment(List<string> _List, bool[] _CheckedList, Context _Context, string _Title,
            string _PositiveText, string _NegativeText) {

            // Both texts are applied only when non-empty, so a null or empty text leaves that
            // button off the dialog.
            m_PositiveButtonText = _PositiveText;
            m_NegativeButtonText = _NegativeText;
            m_Title = _Title;
            m_List = _List;
            m_CheckedList = _CheckedList;
            m_Context = _Context;
            m_ListType = PopupListViewTypes.MULTIPLE_CHOICE_LIST;
        }

        /// <summary>
        /// Dialog Constructor, both PositiveText and NegativeText are mandatory, and provide the List of option.
        /// </summary>
        public PopupListViewFragment(List<string> _List, int _CheckedItem, Context _Context, string _Title,
         string _PositiveText, string _NegativeText) {

            m_PositiveButtonText = _PositiveText;
            m_NegativeButtonText = _NegativeText;
            m_Title = _Title;
            m_List = _List;
            m_CheckedItem = _CheckedItem;
            m_Context = _Context;
            m_ListType = PopupListViewTypes.SINGLE_CHOICE_LIST_RADIO;
        }

        /// <summary>
        /// Dialog Constructor, NegativeText is mandatory, and provide the List of options, its subtext and image.
        /// </summary>
        public PopupListViewFragment(List<string> _List, List<string> _SubList, List<int> _IconList, Context _Context, 
            string _Title, string _SubTitle, string _PositiveText = null, string _NegativeText = null) {

            // Both button texts default to null. In this mode only the negative text is used, and
            // only when non-empty; otherwise the layout's own button text stays.
            m_PositiveButtonText = _PositiveText;
            m_NegativeButtonText = _NegativeText;
            m_Title = _Title;
            m_SubTitle = _SubTitle;
            m_List = _List;
            m_SubList = _SubList;
            m_IconList = _IconList;
            m_Context = _Context;
            m_ListType = PopupListViewTypes.SINGLE_CHOICE_LIST;
        }


        //--------------- FUNCTIONS ---------------//
        public override Dialog OnCreateDialog(Bundle _SavedInstanceState) {

            // Inflation, view lookup and click wiring run in every mode, even though only the
            // custom mode shows this view.
            LayoutInflater layoutInflater = LayoutInflater.FromContext(m_Context);

            m_View = layoutInflater.Inflate(Resource.Layout.popup_custom_view_not_found, null);

            m_DialogTitle = m_View.FindViewById<TextView>(Resource.Id.dialog_title);
            m_DialogSubTitle = m_View.FindViewById<TextView>(Resource.Id.dialog_subtitle);

            m_DialogLayout1 = m_View.FindViewById<RelativeLayout>(Resource.Id.dialog_option1); ;
            m_DialogLayout2 = m_View.FindViewById<RelativeLayout>(Resource.Id.dialog_option2); ;
            m_DialogLayout3 = m_View.FindViewById<RelativeLayout>(Resource.Id.dialog_option3); ;

            m_DialogText1 = m_View.FindViewById<TextView>(Resource.Id.dialog_option1_text);
            m_DialogSubText1 = m_View.FindViewById<TextView>(Resource.Id.dialog_option1_subtext);

            m_DialogText2 = m_View.FindViewById<TextView>(Resource.Id.dialog_option2_text);
            m_DialogSubText2 = m_View.FindViewById<TextView>(Resource.Id.dialog_option2_subtext);

            m_DialogText3 = m_View.FindViewById<TextView>(Resource.Id.dialog_option3_text);
            m_DialogSubText3 = m_View.FindViewById<TextView>(Resource.Id.dialog_option3_subtext);

            m_DialogNegativeButton = m_View.FindViewById<Button>(Resource.Id.negative_button);

            m_DialogIcon1 = m_View.FindViewById<ImageView>(Resource.Id.dialog_option1_icon);
            m_DialogIcon2 = m_View.FindViewById<ImageView>(Resource.Id.dialog_option2_icon);
            m_DialogIcon3 = m_View.FindViewById<ImageView>(Resource.Id.dialog_option3_icon);

            m_DialogNegativeButton.Click += M_DialogNegativeButton_Click;
            m_DialogLayout1.Click += M_DialogLayout1_Click;
            m_DialogLayout2.Click += M_DialogLayout2_Click;
            m_DialogLayout3.Click += M_DialogLayout3_Click;

            // A new builder is made on each call, so SetTitle and the button setters act on the
            // builder of the latest OnCreateDialog.
            m_Builder = new AlertDialog.Builder(m_Context);

            switch(m_ListType) {
                case PopupListViewTypes.SINGLE_CHOICE_LIST:

                    // Custom Listview setup.

                    m_DialogTitle.Text = m_Title ?? "No Title";
                    // A null or empty subtitle hides the subtitle view rather than leaving a blank
                    // line.
                    if (string.IsNullOrEmpty(m_SubTitle)) {
                        m_DialogSubTitle.Visibility = ViewStates.Gone;
                    }
                    else {
                        m_DialogSubTitle.Text = m_SubTitle;
                        m_DialogSubTitle.Visibility = ViewStates.Visible;
                    }

                    // The title, subtitle and icon lists are applied separately, and only for
                    // counts 1 to 3. A count of 0 or above 3 sets nothing and hides no row. A row
                    // hidden by any list stays hidden, because nothing sets it back to Visible:
                    // with 3 titles and 2 subtitles, case 2 of the subtitle switch hides row 3.
                    if (m_List.Any()) {

                        switch (m_List.Count){
                            case 3:

                                m_DialogText1.Text = m_List.ToArray()[0];
                                m_DialogText2.Text = m_List.ToArray()[1];
                                m_DialogText3.Text = m_List.ToArray()[2];

                                break;
                            case 2:

                                m_DialogText1.Text = m_List.ToArray()[0];
                                m_DialogText2.Text = m_List.ToArray()[1];

                                m_DialogLayout3.Visibility = ViewStates.Gone;

                                break;
                            case 1:

                                m_DialogText1.Text = m_List.ToArray()[0];

                                m_DialogLayout2.Visibility = ViewStates.Gone;
                                m_DialogLayout3.Visibility = ViewStates.Gone;

                                break;
                        }
                    }

                    // Subtitles fill rows in the same order as titles, so element 0 goes under the
                    // first title.
                    if (m_SubList.Any()) {

                        switch (m_SubList.Count){
                            case 3:

                                m_DialogSubText1.Text = m_SubList.ToArray()[0];
                                m_DialogSubText2.Text = m_SubList.ToArray()[1];
                                m_DialogSubText3.Text = m_SubList.ToArray()[2];

                                break;
                            case 2:

                                m_DialogSubText1.Text = m_SubList.ToArray()[0];
                                m_DialogSubText2.Text = m_SubList.ToArray()[1];

                                m_DialogLayout3.Visibility = ViewStates.Gone;

                                break;
                            case 1:

                                m_DialogSubText1.Text = m_SubList.ToArray()[0];

                                m_DialogLayout2.Visibility = ViewStates.Gone;
                                m_DialogLayout3.Visibility = ViewStates.Gone;

                                break;
                        }
                    }

                    // Icons are drawable resource ids, and each icon shown is tinted black by a
                    // color filter.
                    if (m_IconList.Any()) {

                        switch (m_IconList.Count){
                            case 3:

                                m_DialogIcon1.SetImageResource(m_IconList.ToArray()[0]);
                                m_DialogIcon1.SetColorFilter(Color.Black);
                                m_DialogIcon2.SetImageResource(m_IconList.ToArray()[1]);
                                m_DialogIcon2.SetColorFilter(Color.Black);
                                m_DialogIcon3.SetImageResource(m_IconList.ToArray()[2]);
                                m_DialogIcon3.SetColorFilter(Color.Black);

                                break;
                            case 2:

                                m_DialogIcon1.SetImageResource(m_IconList.ToArray()[0]);
                                m_DialogIcon1.SetColorFilter(Color.Black);
                                m_DialogIcon2.SetImageResource(m_IconList.ToArray()[1]);
                                m_DialogIcon2.SetColorFilter(Color.Black);

                                m_DialogLayout3.Visibility = ViewStates.Gone;

                                break;
                            case 1:

                                m_DialogIcon1.SetImageResource(m_IconList.ToArray()[0]);
                                m_DialogIcon1.SetColorFilter(Color.Black);

                                m_DialogLayout2.Visibility = ViewStates.Gone;
                                m_DialogLayout3.Visibility = ViewStates.Gone;

                                break;
                        }
                    }

                    if (!string.IsNullOrEmpty(m_NegativeButtonText)) {
                        m_DialogNegativeButton.Text = m_NegativeButtonText;
                    }

                    // Only this mode attaches the inflated layout; the other two build the
                    // standard list and leave the layout unused.
                    m_Builder.SetView(m_View);

                    break;
                case PopupListViewTypes.SINGLE_CHOICE_LIST_RADIO:

                    // Material Default Listview code.

                    SetTitle();
                    SetPositiveButton();
                    SetNegativeButton();

                    // The event's current handlers are passed in as a delegate value here, so
                    // ItemClick subscribers added after the dialog is created are not called for
                    // these items. The same holds for MultiItemClick and both button events in the
                    // two builder modes.
                    m_Builder.SetSingleChoiceItems(m_List.ToArray(), m_CheckedItem, ItemClick);

                    break;
                case PopupListViewTypes.MULTIPLE_CHOICE_LIST:

                    // Material Default Listview code.

                    SetTitle();
                    SetPositiveButton();
                    SetNegativeButton();

                    // Each entry of the checked array sets the initial checkbox state of the item
                    // at the same index.
                    m_Builder.SetMultiChoiceItems(m_List.ToArray(), m_CheckedList, MultiItemClick);

                    break;
            }

            // The created dialog is stored so the custom click handlers can dismiss it.
            m_Dialog = m_Builder.Create();

            return m_Dialog;
        }

        /// <summary>
        /// Each row handler dismisses the dialog, then raises ItemClick with the row's zero-based
        /// index, so row 3 reports 2. The event is read at click time here, so subscribers added
        /// after creation are still called.
        /// </summary>
        private void M_DialogLayout3_Click(object _Sender, EventArgs _E) {
            m_Dialog?.Dismiss();
            ItemClick?.Invoke(_Sender, new DialogClickEventArgs(2));
        }

        private void M_DialogLayout2_Click(object _Sender, EventArgs _E) {
            m_Dialog?.Dismiss();
            ItemClick?.Invoke(_Sender, new DialogClickEventArgs(1));
        }

        private void M_DialogLayout1_Click(object _Sender, EventArgs _E) {
            m_Dialog?.Dismiss();
            ItemClick?.Invoke(_Sender, new DialogClickEventArgs(0));
        }

        /// <summary>
        /// -1 separates the custom negative button from row indexes 0 to 2.
        /// </summary>
        private void M_DialogNegativeButton_Click(object _Sender, EventArgs _E) {
            m_Dialog?.Dismiss();
            NegativeButtonClick?.Invoke(_Sender, new DialogClickEventArgs(-1));
        }

        /// <summary>
        /// These setters do nothing while m_Builder is null, which is before OnCreateDialog has
        /// run.
        /// </summary>
        public void SetTitle() {
            m_Builder?.SetTitle(m_Title);
        }
        public void SetPositiveButton() {
            // An empty text adds no positive button, so PositiveButtonClick can then never be
            // raised.
            if (!string.IsNullOrEmpty(m_PositiveButtonText)) {
                m_Builder?.SetPositiveButton(m_PositiveButtonText, PositiveButtonClick);
            }
        }
        public void SetNegativeButton() {
            if (!string.IsNullOrEmpty(m_NegativeButtonText)) {
                m_Builder?.SetNegativeButton(m_NegativeButtonText, NegativeButtonClick);
            }
        }

        //--------------- EVENTS ---------------//
        public event EventHandler<DialogClickEventArgs> ItemClick;
        /// <summary>
        /// Raised by the multi-choice list with the item index and its new checked state.
        /// </summary>
        public event EventHandler<DialogMultiChoiceClickEventArgs> MultiItemClick;
        public event EventHandler<DialogClickEventArgs> PositiveButtonClick;
        public event EventHandler<DialogClickEventArgs> NegativeButtonClick;

    }

}
