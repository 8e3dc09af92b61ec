/*
 * Binds a selectable-entity presentation field to one recycler row. Typed text feeds a type-ahead
 * popup list, barcodes can be entered with Enter/Tab or through a camera scan, and a slide-out
 * panel shows the field's previous value. The constructor looks up views and wires handlers once
 * per holder, and BindField must run before any handler fires because every handler reads m_Field.
 * Focus drives most of the flow: gaining focus opens the row and shows the keyboard and popup,
 * while losing it closes them and resets or clears the value unless ExplicitFocuschange was set
 * first. Selections, pins, checkbox changes and scans are written back to the field object.
 */
using System;
using Android.Animation;
using Android.Content;
using Android.Gms.Vision.Barcodes;
using Android.Graphics.Drawables;
using Android.Media;
using Android.Text;
using Android.Views;
using Android.Views.Animations;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.TextField;
using BRARENEX.AndroidBase.Helpers;
using BRARENEX.MobileBase;
using BRARENEX.MobileBase.Interface;
using BRARENEX.MobileBase.PresentationFields;
using Xamarin.Essentials;

namespace BRARENEX.AndroidBase.ViewHolders
{
    public class SelectableEntityInputViewViewHolder : BasePresentationFieldViewHolder, IPresentationFieldViewHolder, TextView.IOnEditorActionListener
    {
        /// <summary>
        /// Field currently bound by BindField; every event handler reads it, so none of them may
        /// run before the first bind.
        /// </summary>
        private SelectableEntityPresentationField m_Field;
        /// <summary>
        /// Row position captured at bind time; passed to the focus events and to the barcode
        /// callbacks on the field.
        /// </summary>
        private int m_Position;
        private TextInputLayout m_Text_Input_Layout;
        private EditText m_Text_Input;
        private ImageButton m_Button_Back;
        private ImageButton m_Button_Pick;
        private ImageButton m_Button_Clear;
        private ImageButton m_Button_Pin;
        private CheckBox m_Check_Box;
        private TextView m_TextGroupLabel;
        /// <summary>
        /// Popup content is inflated once per holder in the constructor and reused by every bind;
        /// only the adapter behind its list is replaced.
        /// </summary>
        private View  m_PopupView;
        private TextView m_PopupHeader;
        private TextView m_PopupFooter;
        private RelativeLayout m_PopupFooterLayout;
        private RecyclerView m_PopupListSelectItem;
        private SelectableItemAdapter m_Selectable_Item_Adapter;
        /// <summary>
        /// Created lazily on the first ShowDropDown call, so DismissDropDown must tolerate it still
        /// being null.
        /// </summary>
        private PopupWindow m_Popup_Window;
        private RelativeLayout m_PresentationFieldLine;
        private RelativeLayout m_PresentationFieldLayout;
        
        private Button m_Button_OpenHiddenField;
        private RelativeLayout m_PresentationFieldHidden;
        private TextInputLayout m_Text_Input_Layout_Hidden;
        private EditText m_Text_Input_Hidden;
        private ImageButton m_Button_Clear_Hidden;
        private ImageButton m_Button_Barcode;

        private View m_ItemView;
        /// <summary>
        /// True when the previous value shown in the slide-out matches the current display value;
        /// set by Slideout_Background_ColorChange and read by Button_Open_Hidden_Field_Click to
        /// decide whether sliding is allowed.
        /// </summary>
        private bool m_TextIdentical;
        /// <summary>
        /// Holds the text input's own background while the field is read-only, so BindField can put
        /// it back when a later bind is editable.
        /// </summary>
        private Drawable m_SavedBackground;


        /// <summary>
        /// Raised by SetVisibility with the row position when the row changes from closed to open.
        /// </summary>
        public event EventHandler<int> ItemHasFocus;

        /// <summary>
        /// Raised by SetVisibility with the row position when an open row loses focus.
        /// </summary>
        public event EventHandler<int> ItemLostFocus;

        /// <summary>
        /// Set to true just before an action clears focus on purpose (back button, list selection);
        /// the focus-loss handler then skips its reset/clear logic and sets the flag back to false.
        /// </summary>
        public bool ExplicitFocuschange { get; set; }

        public SelectableEntityInputViewViewHolder(View _ItemView) 
            : base (_ItemView)
        {
            m_Text_Input_Layout = _ItemView.FindViewById<TextInputLayout>(Resource.Id.text_input_layout);
            m_Text_Input = _ItemView.FindViewById<EditText>(Resource.Id.text_input);
            m_TextGroupLabel = _ItemView.FindViewById<TextView>(Resource.Id.text_group_label);
            m_Button_Back = _ItemView.FindViewById<ImageButton>(Resource.Id.button_back);
            m_Button_Clear = _ItemView.FindViewById<ImageButton>(Resource.Id.button_clear);
            m_Button_Pick = _ItemView.FindViewById<ImageButton>(Resource.Id.button_pick);
            m_Button_Pin = _ItemView.FindViewById<ImageButton>(Resource.Id.button_pin);
            m_Check_Box = _ItemView.FindViewById<CheckBox>(Resource.Id.presentation_field_checkbox);
            m_PresentationFieldLine = _ItemView.FindViewById<RelativeLayout>(Resource.Id.presentation_field_line);
            m_PresentationFieldLayout = _ItemView.FindViewById<RelativeLayout>(Resource.Id.presentation_field_layout);
            // Back, clear and checkbox start hidden; SetVisibility and BindField decide later
            // whether they appear.
            m_Button_Back.Visibility = ViewStates.Gone;
            m_Button_Clear.Visibility = ViewStates.Gone;
            m_Check_Box.Visibility = ViewStates.Gone;
            m_ItemView = _ItemView;
            m_PresentationFieldHidden = _ItemView.FindViewById<RelativeLayout>(Resource.Id.presentation_field_hidden);
            m_Text_Input_Layout_Hidden = _ItemView.FindViewById<TextInputLayout>(Resource.Id.text_input_layout_hidden);
            m_Text_Input_Hidden = _ItemView.FindViewById<EditText>(Resource.Id.text_input_hidden);
            m_Button_Clear_Hidden = _ItemView.FindViewById<ImageButton>(Resource.Id.button_clear_hidden);
            m_Button_OpenHiddenField = _ItemView.FindViewById<Button>(Resource.Id.button_open_hidden_field);
            m_Button_OpenHiddenField.SetMinHeight(m_PresentationFieldHidden.Height);
            m_PresentationFieldHidden.Visibility = ViewStates.Gone;
            m_PresentationFieldLayout.Visibility = ViewStates.Visible;
            m_Button_Barcode = _ItemView.FindViewById<ImageButton>(Resource.Id.button_barcode);
            // Inflated with a null root because the view is handed to a PopupWindow instead of
            // being attached to this row.
            m_PopupView = LayoutInflater.From(m_Text_Input.Context).Inflate(Resource.Layout.view_list_selection_popup, null);
            m_PopupListSelectItem = m_PopupView.FindViewById<RecyclerView>(Resource.Id.list_select_item);
            m_PopupListSelectItem.ContentDescription = global::MobileBase.ElementIdentifiers.Typeahead.ListTypeahead;
            m_PopupHeader = m_PopupView.FindViewById<TextView>(Resource.Id.popup_header);
            m_PopupFooter = m_PopupView.FindViewById<TextView>(Resource.Id.popup_footer);
            m_PopupFooter.ContentDescription = global::MobileBase.ElementIdentifiers.Typeahead.ViewCaptureEntity;
            m_PopupFooter.Click += AddEntityPopup_Click;
            m_PopupFooterLayout = m_PopupView.FindViewById<RelativeLayout>(Resource.Id.footer_layout);
            LinearLayoutManager _Layout_Manager = new LinearLayoutManager(m_PopupView.Context);
            m_PopupListSelectItem.SetLayoutManager(_Layout_Manager);
            m_Button_Pick.Click += Button_pick_Click;
            m_Button_Pin.Click += Button_pin_Click;
            m_Button_Back.Click += Button_Back_Click;
            m_Button_Clear.Click += Button_Clear_Click;
            // Handlers are attached here, once per holder, so rebinding a recycled row does not
            // stack duplicate subscriptions on these views.
            m_Text_Input.FocusChange += Text_input_FocusChange;
            m_Text_Input.TextChanged += Text_input_TextChanged;
            m_Text_Input.KeyPress += M_Text_Input_KeyPress;
            m_Check_Box.CheckedChange += Check_Box_CheckedChange;
            m_Button_Barcode.Click += Button_Barcode_ClickAsync;
            m_Button_Clear_Hidden.Click += Button_Clear_Hidden_Click;
            m_Text_Input_Hidden.Click += Presentation_Field_Hidden_Click;
            m_Button_OpenHiddenField.Click += Button_Open_Hidden_Field_Click;
            m_Text_Input.SetOnEditorActionListener(this);
        }

        /// <summary>
        /// Treats Enter or Tab as the end of a barcode typed or wedged into the text box, acting
        /// only on key-up so one press is handled once. A match plays the positive sound; a miss
        /// sets an error on the field, clears focus and plays the negative sound. Each MediaPlayer
        /// releases itself when playback completes.
        /// </summary>
        private void M_Text_Input_KeyPress(object _Sender, View.KeyEventArgs _E)
        {
            if (_E.KeyCode == Keycode.Enter || _E.KeyCode == Keycode.Tab)
            {
                if (_E.Event.Action == KeyEventActions.Up)
                {
                    if (m_Field.SelectItemByBarcode(m_Text_Input.Text, true))
                    {
                        var player = MediaPlayer.Create(m_Context, Resource.Raw.audit_scan_positive);
                        player.Completion += (_Player, _Args) => player.Release();
                        player.Start();
                    }
                    else
                    {
                        m_Field.ErrorMessage = "Could not find entity.";
                        // Clearing focus here runs Text_input_FocusChange with ExplicitFocuschange
                        // still false, so with text present the field's value is reset.
                        m_Text_Input.ClearFocus();
                        var player = MediaPlayer.Create(m_Context, Resource.Raw.audit_scan_negative);
                        player.Completion += (_Player, _Args) => player.Release();
                        player.Start();
                    }
                }
            }
            else
            {
                // Keys other than Enter and Tab are marked unhandled so the EditText still
                // processes them normally.
                _E.Handled = false;
            }
        }

        public void BindField(FoundationPresentationField _Field, int _Position)
        {
            // The cast yields null for any other field type, and the lines that follow dereference
            // m_Field directly.
            m_Field = _Field as SelectableEntityPresentationField;
            m_Position = _Position;
            m_Text_Input_Layout.ContentDescription = global::MobileBase.ElementIdentifiers.Field.AndroidTextInputLayout(m_Field.AccessibilityContext); 
            m_Text_Input.ContentDescription = global::MobileBase.ElementIdentifiers.Field.TextFieldInput(m_Field.AccessibilityContext);
            m_Button_Back.ContentDescription = global::MobileBase.ElementIdentifiers.Field.ButtonBack(m_Field.AccessibilityContext);
            m_Button_Barcode.ContentDescription = global::MobileBase.ElementIdentifiers.Field.ButtonBarcode(m_Field.AccessibilityContext);
            m_Button_Pick.ContentDescription = global::MobileBase.ElementIdentifiers.Field.ButtonPicker(m_Field.AccessibilityContext);
            m_Button_Pin.ContentDescription = global::MobileBase.ElementIdentifiers.Field.ButtonPin(m_Field.AccessibilityContext);
            m_Button_Clear.ContentDescription = global::MobileBase.ElementIdentifiers.Field.ButtonDelete(m_Field.AccessibilityContext);

            // A new adapter is built on each bind over the bound field's List, and its SelectItem
            // event is subscribed here; the popup list is switched over to it.
            m_Selectable_Item_Adapter = new SelectableItemAdapter(m_Field.List);
            m_Selectable_Item_Adapter.SelectItem += SelectableItemAdapter_SelectItem;
            m_PopupListSelectItem.SetAdapter(m_Selectable_Item_Adapter);
            m_Check_Box.Checked = m_Field.Checked;
            m_Check_Box.Enabled = m_Field.Enabled;
            m_Text_Input_Hidden.Focusable = false;
            m_Text_Input_Hidden.Clickable = true;
            m_Text_Input_Hidden.Text = m_Field.PreviousDisplayValue;
            m_Text_Input_Layout_Hidden.Hint = "Previous Value";
            // The barcode button is hidden first and only shown again below for an editable field
            // whose ShowBarcode is Always.
            m_Button_Barcode.Visibility = ViewStates.Gone;

            if (m_Field != null)
            {
                m_Text_Input_Layout.Hint = m_Field.Label;

                if (m_Field.IsMandatory)
                {
                    // An asterisk is appended to the label of mandatory fields, e.g. a label
                    // "Location" shows as "Location*".
                    m_Text_Input_Layout.Hint += "*";
                }

                m_Text_Input.Text = m_Field.DisplayValue;
            }

            if (m_Field.HasError)
            {
                m_Text_Input_Layout.Error = m_Field.ErrorMessage;
                m_Text_Input_Layout.ErrorEnabled = true;
                // Child 1 of the TextInputLayout is taken to be the error view so it can receive
                // its own identifier; this depends on the layout's child order.
                m_Text_Input_Layout.GetChildAt(1).ContentDescription =
                    global::MobileBase.ElementIdentifiers.Field.TextFieldInputErrorMessage(m_Field.AccessibilityContext);
            }
            else
            {
                m_Text_Input_Layout.ErrorEnabled = false;
                m_Text_Input_Layout.Error = null;
            }
            // The button that opens the previous-value panel is shown only for fields that are not
            // checkable, are checked and are enabled.
            m_Button_OpenHiddenField.Visibility = !m_Field.IsCheckable && m_Field.Checked && m_Field.Enabled ? ViewStates.Visible : ViewStates.Gone;

            if (string.IsNullOrEmpty(m_Field.GroupLabel))
            {
                m_TextGroupLabel.Visibility = ViewStates.Gone;
            }
            else
            {
                m_TextGroupLabel.Text = m_Field.GroupLabel;
                m_TextGroupLabel.Visibility = ViewStates.Visible;
            }
            m_Button_Pin.Visibility = m_Field.IsPinnable && m_Field.Enabled && !m_Field.ReadOnly ? ViewStates.Visible : ViewStates.Gone;
            m_Button_Pin.SetImageResource(m_Field.IsPinned ? Resource.Drawable.ic_pin_black_36dp : Resource.Drawable.ic_pin_outline_black_36dp);
            // Pinned shows the filled icon upright (0 degrees), unpinned shows the outline icon
            // turned 90 degrees; Button_pin_Click animates between these same two angles.
            m_Button_Pin.Rotation = m_Field.IsPinned ? 0 : 90;
            m_Check_Box.Visibility = m_Field.IsCheckable ? ViewStates.Visible : ViewStates.Gone;
            m_PresentationFieldLayout.Background = BackgroundDrawable(m_Field.ReadOnly, m_Field.Enabled);

            // Input is locked when the field is read-only, disabled, or checkable but unchecked;
            // pick and barcode buttons are then hidden as well.
            if (m_Field.ReadOnly || (m_Field.IsCheckable && !m_Field.Checked) || !m_Field.Enabled)
            {
                m_Text_Input.Enabled = false;
                m_Button_Pick.Visibility = ViewStates.Gone;
                m_Button_Barcode.Visibility = ViewStates.Gone;
            }
            else
            {
                m_Text_Input.Focusable = true;
                m_Text_Input.Enabled = true;
                m_Button_Pick.Visibility = ViewStates.Visible;
                switch (m_Field.ShowBarcode)
                {
                    case global::MobileBase.ShowBarcode.None:
                        m_Button_Barcode.Visibility = ViewStates.Gone;
                        break;
                    // For OnFocus the button starts hidden; Text_input_FocusChange shows it when
                    // the input gains focus.
                    case global::MobileBase.ShowBarcode.OnFocus:
                        m_Button_Barcode.Visibility = ViewStates.Gone;
                        break;
                    case global::MobileBase.ShowBarcode.Always:
                        m_Button_Barcode.Visibility = ViewStates.Visible;
                        break;
                }
            }

            // Read-only fields lose the input's background so they look like plain text; the first
            // non-null background is saved so an editable bind can restore it.
            if (m_Field.ReadOnly)
            {
                if (m_Text_Input.Background != null)
                {
                    m_SavedBackground = m_Text_Input.Background;
                    m_Text_Input.Background = null;
                }
            }
            else
            {
                m_Text_Input.Background = m_SavedBackground;
            }

            // Each bind starts from the closed-row margins and refreshes the slide-out button
            // colour against the new values.
            SetMargins(false);
            Slideout_Background_ColorChange();
        }

        private void Button_Clear_Click(object _Sender, EventArgs _EventArgs)
        {
            // The text box is emptied before the field is cleared, so a TextChanged pass sees
            // empty text and hides the clear button.
            m_Text_Input.Text = "";
            m_Field.ClearValue(true);
        }

        private void Button_Back_Click(object _Sender, EventArgs _EventArgs)
        {
            // The flag is set before ClearFocus so the focus-loss handler does not reset or clear
            // the value a second time after ResetValue.
            ExplicitFocuschange = true;
            m_Field.ResetValue();
            m_Text_Input.ClearFocus();
        }

        private void Button_pick_Click(object _Sender, EventArgs _EventArgs)
        {
            // No explicit flag here, so losing focus resets the value when text is present before
            // the picker is opened for this adapter position.
            m_Text_Input.ClearFocus();
            m_Field.OnPickerSelected(AdapterPosition);
        }

        private void Presentation_Field_Hidden_Click(Object _Sender, EventArgs _EventArgs)
        {
            m_Text_Input.ClearFocus();
            SlideoutAction();
        }

        /// <summary>
        /// Sliding is skipped when the previous value equals the current one, since the panel would
        /// show nothing new.
        /// </summary>
        private void Button_Open_Hidden_Field_Click(Object _Sender, EventArgs _EventArgs)
        {
            if (!m_TextIdentical)
            {
                m_Text_Input.ClearFocus();
                SlideoutAction();
            }
        }

        private void Button_Clear_Hidden_Click(Object _Sender, EventArgs _EventArgs)
        {
            m_Text_Input.ClearFocus();
            SlideoutAction();
        }

        /// <summary>
        /// Runs for both gaining and losing focus. Gaining shows the type-ahead for the current
        /// text and forces the soft keyboard. Losing dismisses the popup and, unless
        /// ExplicitFocuschange was set, resets a non-empty entry to the field's value or clears the
        /// field when both text and display value are empty. The flag is always set back to false
        /// on loss.
        /// </summary>
        private void Text_input_FocusChange(object _Sender, View.FocusChangeEventArgs _EventArgs)
        {
            SetVisibility(_EventArgs.HasFocus, m_Text_Input.Text.Length > 0);
            // Only in OnFocus mode does the barcode button follow focus; Always and None were
            // settled in BindField.
            if (m_Field.ShowBarcode == global::MobileBase.ShowBarcode.OnFocus)
            {
                SetBarcodeButtonVisibilityDependingOnFocus(_EventArgs.HasFocus);
            }
            if (_EventArgs.HasFocus)
            {
                ShowDropDown(m_Text_Input.Text);
            }
            else
            {
                DismissDropDown();
                // Leftover typed text that was never turned into a selection is discarded by
                // restoring the field's stored value.
                if (m_Text_Input.Text.Length > 0 && !ExplicitFocuschange)
                {
                    m_Field.ResetValue();
                }
                if (m_Text_Input.Text.Length == 0 && !ExplicitFocuschange && string.IsNullOrEmpty(m_Field.DisplayValue))
                {
                    m_Field.ClearValue(true);
                }
                ExplicitFocuschange = false;
            }
            InputMethodManager _Imm = (InputMethodManager)m_ItemView.Context.GetSystemService(Context.InputMethodService);

            if (_EventArgs.HasFocus)
            {
                _Imm.ShowSoftInput(m_Text_Input, ShowFlags.Forced);
            }
            else
            {
                _Imm.HideSoftInputFromWindow(m_ItemView.WindowToken, HideSoftInputFlags.None);
            }
        }

        /// <summary>
        /// Updates button visibility and the type-ahead as the user types, then shrinks the font
        /// for long text. Up to 27 characters use the full text_size; from 28 on, each character
        /// beyond 28 removes one scaled-density unit of pixels, clamped at text_size_minimum. For
        /// example, 38 characters at ScaledDensity 2 remove 20 px, so 48 px becomes 28 px, raised
        /// to a 32 px minimum if that is larger.
        /// </summary>
        private void Text_input_TextChanged(object _Sender, TextChangedEventArgs _EventArgs)
        {
            string _Text = _EventArgs.Text.ToString();

            SetVisibility(m_Text_Input.HasFocus, _Text.Length > 0);
            // The popup is refreshed only while the input has focus, so setting Text during
            // BindField does not open it.
            if (m_Text_Input.HasFocus)
            {
                ShowDropDown(_EventArgs.Text.ToString());
            }
            int _Max_Size = (int)m_Text_Input.Context.Resources.GetDimension(Resource.Dimension.text_size);
            int _Min_Size = (int)m_Text_Input.Context.Resources.GetDimension(Resource.Dimension.text_size_minimum);
            int _Step_Size = 28;

            if (_Text.Length < _Step_Size)
            {
                m_Text_Input.SetTextSize(Android.Util.ComplexUnitType.Px, _Max_Size);
            }
            else
            {
                int _Reduction_Size = (int)((_Text.Length - _Step_Size) * m_Text_Input.Context.Resources.DisplayMetrics.ScaledDensity);

                if (_Max_Size - _Reduction_Size < _Min_Size)
                {
                    _Max_Size =_Min_Size;
                    m_Text_Input.SetTextSize(Android.Util.ComplexUnitType.Px, _Max_Size);
                }
                else
                {
                    _Max_Size -= _Reduction_Size;
                    m_Text_Input.SetTextSize(Android.Util.ComplexUnitType.Px, _Max_Size);
                }
            }
        }

        /// <summary>
        /// Called when a popup item is picked. The flag is set first so the focus loss that follows
        /// keeps the new selection instead of resetting it; the slide-out colour is then recomputed
        /// against the new display value.
        /// </summary>
        private void SelectableItemAdapter_SelectItem(object _Sender, IListableEntity _Item)
        {
            ExplicitFocuschange = true;
            
            m_Field.SelectItem(_Item.Code, true);
            m_Text_Input.ClearFocus();
           
            Slideout_Background_ColorChange();
        }

        private void Button_pin_Click(object _Sender, EventArgs _EventArgs)
        {
            // Toggles the pin on the field and animates the icon between the angles set in
            // BindField: unpinning turns it from 0 to 90 degrees, pinning from 90 back to 0. Only
            // unpinning calls ClearPin on the field.
            if (m_Field.IsPinned)
            {
                m_Field.ClearPin();
                m_Field.IsPinned = false;
                m_Button_Pin.SetImageResource(Resource.Drawable.ic_pin_outline_black_36dp);
                m_Button_Pin.Rotation = 0f;
                m_Button_Pin.Animate().Rotation(90f).SetInterpolator(new AccelerateDecelerateInterpolator());

            }    
            else
            {
                m_Field.IsPinned = true;
                m_Button_Pin.SetImageResource(Resource.Drawable.ic_pin_black_36dp);
                m_Button_Pin.Rotation = 90;
                m_Button_Pin.Animate().Rotation(0f).SetInterpolator(new AccelerateDecelerateInterpolator());
            } 
        }

        private void AddEntityPopup_Click(object _Sender, EventArgs _EventArgs)
        {
            m_Text_Input.ClearFocus();
        }

        /// <summary>
        /// Asks the field to fill its type-ahead for the given text and header, then decides
        /// whether the popup shows. With items it is shown if hidden and the adapter is refreshed.
        /// With no items it opens only once the input holds two or more characters, e.g. "ab" shows
        /// "No Items Found" while "a" does not, unless the popup is already open.
        /// </summary>
        private void ShowDropDown(string _TypeAhead)
        {
            if (m_Popup_Window == null)
            {
                // The popup width comes from the input's current width, and the window is created
                // once, so later width changes of the input are not applied to it.
                m_Text_Input.Measure(0, 0);
                m_Popup_Window = new PopupWindow(m_PopupView, m_Text_Input.Width, ViewGroup.LayoutParams.WrapContent);
                m_Popup_Window.SoftInputMode = SoftInput.AdjustResize;
                m_Popup_Window.InputMethodMode = InputMethod.Needed;
                m_Popup_Window.Elevation = 20;
            } 

            // The footer is hidden each time; nothing in this holder shows it again.
            m_PopupFooter.Text = null;
            m_PopupFooterLayout.Visibility = ViewStates.Gone;

            string _Header;
            m_Field.PopulateTypeAhead(_TypeAhead, out _Header);
            m_PopupHeader.Text = _Header;

            if (m_Field.List.Count > 0)
            {
                if (!m_Popup_Window.IsShowing)
                {
                    m_Popup_Window.ShowAsDropDown(m_Text_Input, 0, 0);
                }
                 
                m_Selectable_Item_Adapter.NotifyDataSetChanged();
            }
            else
            {
                if (m_Text_Input.Text.Length >= 2)
                {
                    if (!m_Popup_Window.IsShowing)
                    {
                        m_Popup_Window.ShowAsDropDown(m_Text_Input, 0, 0);
                    }
                    m_PopupHeader.Text = "No Items Found";
                }
                else if (m_Popup_Window.IsShowing)
                {
                    m_PopupHeader.Text = "No Items Found";
                }
                m_Selectable_Item_Adapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Safe to call before the popup exists or while it is already closed.
        /// </summary>
        private void DismissDropDown()
        {
            if (m_Popup_Window == null)
            {
                return;
            }

            if (m_Popup_Window.IsShowing)
            {
                m_Popup_Window.Dismiss();
            }
        }

        /// <summary>
        /// Writes the checkbox state to the field, clears focus, then enables or disables the input
        /// and pick button to match. The background uses the input's new enabled state, and the
        /// field is notified last so it sees the updated Checked value.
        /// </summary>
        private void Check_Box_CheckedChange(object _Sender, EventArgs _EventArgs)
        {
            m_Field.Checked = m_Check_Box.Checked;
            m_Text_Input.ClearFocus();
            if (m_Check_Box.Checked)
            {
                m_Text_Input.Enabled = true;
                m_Button_Pick.Enabled = true;
                m_Button_Pick.Visibility = ViewStates.Visible;
            }
            else
            {
                m_Text_Input.Enabled = false;
                m_Button_Pick.Enabled = false;
                m_Button_Pick.Visibility = ViewStates.Gone;
            }
            m_PresentationFieldLayout.Background = BackgroundDrawable(m_Field.ReadOnly, m_Text_Input.Enabled);
            m_Field.OnCheckBoxChanged();
        }

        /// <summary>
        /// Closes the popup and keyboard, tells the field that capture was chosen for this row, and
        /// subscribes to scan results from a new vision fragment. Each scanned raw value has its
        /// unprintable characters stripped and is passed to the field on the main thread, because
        /// the scan event may arrive on another thread.
        /// </summary>
        private void Button_Barcode_ClickAsync(object _Sender, EventArgs _EventArgs)
        {
            DismissDropDown();

            InputMethodManager _Imm = (InputMethodManager)m_Text_Input.Context.GetSystemService(Context.InputMethodService);
            _Imm.HideSoftInputFromWindow(m_Text_Input.WindowToken, HideSoftInputFlags.None);

            m_Field.OnBarcodeCaptureSelected(m_Position);
            
            GoogleMobileVisionFragment _Google_Mobile_Vision_Fragment = new GoogleMobileVisionFragment(m_Context);
            _Google_Mobile_Vision_Fragment.BarcodeScanned += (object _ScanSender, Barcode _Barcode) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    m_Field.OnBarcodeCaptured(BarcodeHelper.StripUnprintable(_Barcode.RawValue), m_Position);
                });
            };
        }

        /// <summary>
        /// Keeps the field's IsOpen flag in step with focus. The first focus gain raises
        /// ItemHasFocus and widens the margins, and the first loss raises ItemLostFocus and
        /// restores them; repeated calls with the same focus raise nothing. Back shows while
        /// focused, clear only with focus and text, and pin only while unfocused on pinnable
        /// fields.
        /// </summary>
        protected  void SetVisibility(bool _HasFocus, bool _HasText)
        {
            if (m_Field.IsOpen && _HasFocus == false)
            {
                ItemLostFocus?.Invoke(this, m_Position);
                m_Field.IsOpen = false;
                SetMargins(false);
            }
            if (m_Field.IsOpen == false && _HasFocus)
            {
                ItemHasFocus?.Invoke(this, m_Position);
                m_Field.IsOpen = true;
                SetMargins(true);
            }
            m_Button_Back.Visibility = _HasFocus ? ViewStates.Visible : ViewStates.Gone;
            m_Button_Clear.Visibility = _HasFocus && _HasText ? ViewStates.Visible: ViewStates.Gone;
            m_Button_Pin.Visibility = _HasFocus == false && m_Field.IsPinnable ? ViewStates.Visible : ViewStates.Gone;
        }

        private void SetBarcodeButtonVisibilityDependingOnFocus(bool _HasFocus)
        {
            if (_HasFocus) 
            {
                m_Button_Barcode.Visibility = m_Field.Enabled && !m_Field.ReadOnly ? ViewStates.Visible : ViewStates.Gone;
            }
            else
            {
                m_Button_Barcode.Visibility = ViewStates.Gone;
            }
            
        }

        /// <summary>
        /// Margins are raw pixel values: an open row leaves 80 on the left and 180 on the right, a
        /// closed pinnable row leaves 180 on the right, and any other closed row has none.
        /// </summary>
        private void SetMargins(bool _IsOpen)
        {
            RelativeLayout.LayoutParams _LayoutParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            if (_IsOpen)
            {
                _LayoutParams.SetMargins(80, 0, 180, 0);
                m_Text_Input_Layout.LayoutParameters = _LayoutParams;
            }
            else
            {
                if (m_Field.IsPinnable)
                {
                    _LayoutParams.SetMargins(0, 0, 180, 0);
                    m_Text_Input_Layout.LayoutParameters = _LayoutParams;
                }
                else
                {
                    _LayoutParams.SetMargins(0, 0, 0, 0);
                    m_Text_Input_Layout.LayoutParameters = _LayoutParams;
                }

            }
        }

        void Slideout_Background_ColorChange()
        {
            // An empty current value also counts as identical when the previous-value box holds
            // the field's NoValueDisplay text.
            if (m_Text_Input_Hidden.Text == m_Field.DisplayValue || (m_Text_Input_Hidden.Text == m_Field.NoValueDisplay && m_Field.DisplayValue == "") )
            {
                m_TextIdentical = true;
                m_Button_OpenHiddenField.SetBackgroundColor(HiddenFieldColor(m_TextIdentical));
            }
            else
            {
                m_TextIdentical = false;
                m_Button_OpenHiddenField.SetBackgroundColor(HiddenFieldColor(m_TextIdentical));
            }
        }  
        /// <summary>
        /// Toggles the previous-value panel by animating its width. Opening measures it
        /// unconstrained, animates from that width up to the main layout's width and hides the main
        /// layout when finished. Closing shows the main layout again, animates the panel from its
        /// current width down to 0, then hides it.
        /// </summary>
        void SlideoutAction()
        {
            if (m_PresentationFieldHidden.Visibility == ViewStates.Gone)
            {
                int _WidthSpec = View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
                int _HeightSpec = View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
                m_PresentationFieldHidden.Measure(_WidthSpec, _HeightSpec);

                var _Animator = SlideAnimator(m_PresentationFieldHidden.MeasuredWidth, m_PresentationFieldLayout.MeasuredWidth);
                m_PresentationFieldHidden.Visibility = ViewStates.Visible;
                _Animator.Start();
                _Animator.SetDuration(150);
                _Animator.AnimationEnd += (object _Sender, EventArgs arg) =>
                {
                    m_PresentationFieldLayout.Visibility = ViewStates.Gone;
                };
            }
            else
            {
                var _PresentationFieldLayoutWidth = m_PresentationFieldHidden.Width;
                m_PresentationFieldLayout.Visibility = ViewStates.Visible;
                var _Animator = SlideAnimator(_PresentationFieldLayoutWidth, 0);
                _Animator.SetDuration(150);
                _Animator.Start();
                _Animator.AnimationEnd += (object _Sender, EventArgs arg) =>
                {
                    m_PresentationFieldHidden.Visibility = ViewStates.Gone;
                };
            }
        }

        /// <summary>
        /// Builds an integer animator whose every frame writes the current value into the hidden
        /// panel's layout width and re-assigns the params so the panel is laid out again; the
        /// caller sets the duration and starts it.
        /// </summary>
        ValueAnimator SlideAnimator(int start, int end)
        {
            ValueAnimator animator = ValueAnimator.OfInt(start, end);
            animator.Update += (object sender, ValueAnimator.AnimatorUpdateEventArgs e) =>
            {
                int value = (int)animator.AnimatedValue;
                ViewGroup.LayoutParams layoutParams = m_PresentationFieldHidden.LayoutParameters;
                layoutParams.Width = value;
                m_PresentationFieldHidden.LayoutParameters = layoutParams;
            };
            return animator;
        }
        
        /// <summary>
        /// Returns false so the editor action is not consumed here and the platform's default
        /// handling still runs.
        /// </summary>
        public bool OnEditorAction(TextView v, ImeAction actionId, KeyEvent e)
        {
            return false;
        }
    }
}
