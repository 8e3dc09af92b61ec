/*
 * Binds one SimplePresentationField to a text-input row and keeps the two in step. BindField
 * copies the field's label, value and flags into the views, chooses which side buttons are shown,
 * and then places them relative to each other. After that, the event handlers push the user's
 * edits back into the field through UpdateDisplayValue, UpdateRfidValue, SetDateValue,
 * SetTimeValue and Checked, and they reformat the text on focus changes. All handlers share
 * m_Field, m_Position and the mode flags (Is_Rfid, Is_Ascii, m_Truncate, m_Max_Length,
 * m_Datepickervisible), so BindField must run before any view event can reach them.
 */
using System;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Gms.Vision.Barcodes;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Views.InputMethods;
using Android.Widget;
using Google.Android.Material.TextField;
using BRARENEX.AndroidBase.Helpers;
using BRARENEX.MobileBase;
using BRARENEX.MobileBase.Essentials;
using BRARENEX.MobileBase.PresentationFields;
using BRARENEX.MobileBase.RFID;
using MobileBase;
using Xamarin.Essentials;


namespace BRARENEX.AndroidBase.ViewHolders
{
    /// <summary>
    /// Acts as its own time-set listener, so ShowTimePicker can pass this and results arrive in
    /// OnTimeSet. It is also a dialog click listener (OnClick) and an editor-action listener
    /// registered on the input in the constructor.
    /// </summary>
    public class TextInputViewViewHolder : BasePresentationFieldViewHolder, IPresentationFieldViewHolder, TimePickerDialog.IOnTimeSetListener, IDialogInterfaceOnClickListener, TextView.IOnEditorActionListener
    {
        /// <summary>
        /// Set by BindField through an as-cast. Every handler dereferences it without a check, so
        /// the bound field must be a SimplePresentationField.
        /// </summary>
        private SimplePresentationField m_Field;
        /// <summary>
        /// The row position given at bind time. It is passed back to the field's barcode and RFID
        /// callbacks so the field can tell which row asked.
        /// </summary>
        private int m_Position;
        private TextView m_TextGroupLabel;
        private TextInputLayout m_TextInputLayout;
        private EditText m_Text_Input;
        private ImageButton m_Button_Pick;
        private ImageButton m_Button_Back;
        private ImageButton m_Button_Clear;
        private ImageButton m_Button_Barcode;
        private ImageButton m_Button_Rfid;
        private ImageButton m_Button_Track;
        private ImageButton m_Button_Ascii;
        private ImageButton m_Button_Pin;
        /// <summary>
        /// Combined with CurrencyPrecision to form a standard .NET format string; for example,
        /// precision 2 gives "C2", which shows two decimals plus the culture's currency symbol.
        /// </summary>
        private const string CurrencyFormatMask = "C";
        /// <summary>
        /// Combined with DecimalPrecision to form a fixed-point format; for example, precision 3
        /// gives "F3", so 1.5 shows as "1.500".
        /// </summary>
        private const string DoubleFormatMask = "F";
        /// <summary>
        /// Set in BindField from the field type. It lowers the font-shrink threshold to 30
        /// characters, allows the RFID and track buttons, and reserves a right margin in
        /// SetMargins.
        /// </summary>
        private bool Is_Rfid { get; set; }
        /// <summary>
        /// True while the input shows the ASCII form of an RFID value and false while it shows hex.
        /// It is first set in FormatFieldTextDependingOnType, toggled by the ASCII button, and sent
        /// to the field with every UpdateRfidValue call.
        /// </summary>
        private bool Is_Ascii { get; set; }
        private CheckBox m_Check_Box;
        private View m_ItemView;
        private RelativeLayout m_PresentationFieldLine;
        private RelativeLayout m_PresentationFieldLayout;
        private EditText m_Input;
        private InputMethodManager m_InputMethodManager;
        /// <summary>
        /// Holds the EditText's background while a read-only bind removes it, so a later editable
        /// bind can put it back.
        /// </summary>
        private Drawable m_SavedBackground;
        /// <summary>
        /// The length limit Truncate(false) applies; 0 means no limit. SetInputTypes resets it on
        /// each bind and sets 20 only for code fields.
        /// </summary>
        private int m_Max_Length;
        /// <summary>
        /// True after Tab or Enter has locked the input to its current length. The TextChanged
        /// handler releases the lock once the text differs from the field's DisplayValue.
        /// </summary>
        private bool m_Truncate;
        /// <summary>
        /// Stops a second date dialog from being shown while one is open. DateSet, cancel and each
        /// date-field bind clear it.
        /// </summary>
        private bool m_Datepickervisible;

        /// <summary>
        /// Looks up every child view once, hides the buttons that only appear on focus or after
        /// binding, and wires all handlers. The handlers read m_Field when the event fires, so they
        /// follow whichever field was bound last.
        /// </summary>
        public TextInputViewViewHolder(View _ItemView) : base(_ItemView)
        {
            m_TextInputLayout = _ItemView.FindViewById<TextInputLayout>(Resource.Id.text_input_layout);
            m_Text_Input = _ItemView.FindViewById<EditText>(Resource.Id.text_input);
            m_TextGroupLabel = _ItemView.FindViewById<TextView>(Resource.Id.text_group_label);
            m_Button_Back = _ItemView.FindViewById<ImageButton>(Resource.Id.button_back);
            m_Button_Clear = _ItemView.FindViewById<ImageButton>(Resource.Id.button_clear);
            m_Button_Barcode = _ItemView.FindViewById<ImageButton>(Resource.Id.button_barcode);
            m_Button_Rfid = _ItemView.FindViewById<ImageButton>(Resource.Id.button_rfid);
            m_Check_Box = _ItemView.FindViewById<CheckBox>(Resource.Id.presentation_field_checkbox);
            m_PresentationFieldLine = _ItemView.FindViewById<RelativeLayout>(Resource.Id.presentation_field_line);
            m_PresentationFieldLayout = _ItemView.FindViewById<RelativeLayout>(Resource.Id.presentation_field_layout);
            m_Button_Pick = _ItemView.FindViewById<ImageButton>(Resource.Id.button_pick);
            m_Button_Track = _ItemView.FindViewById<ImageButton>(Resource.Id.button_track);
            m_Button_Ascii = _ItemView.FindViewById<ImageButton>(Resource.Id.image_ascii);
            m_Button_Pin = _ItemView.FindViewById<ImageButton>(Resource.Id.button_pin);


            // These start hidden; SetBackAndClearButtonVisibility and SetButtonVisibility decide
            // later whether they appear.
            m_Button_Back.Visibility = ViewStates.Gone;
            m_Button_Clear.Visibility = ViewStates.Gone;
            m_Check_Box.Visibility = ViewStates.Gone;
            m_Button_Track.Visibility = ViewStates.Gone;

            // SetButtonVisibility detaches this handler while it sets Checked from the field, so
            // binding does not fire it.
            m_Check_Box.CheckedChange += M_Check_Box_CheckedChange;
            m_Button_Ascii.Click += MButtonAsciiClick;

            m_ItemView = _ItemView;
            m_Text_Input.SetOnEditorActionListener(this);
            // On every edit this handler refreshes the back and clear buttons, may release the
            // length lock, shrinks the font for long text, and clears any error shown by
            // SetFieldError.
            m_Text_Input.TextChanged += (sender, e) =>
            {
                var _Text = e.Text.ToString();

                SetBackAndClearButtonVisibility(m_Text_Input.HasFocus, _Text.Length > 0);

                // When Truncate(true) has locked the length and the text no longer matches the
                // field's DisplayValue, this lifts the lock and brings back the m_Max_Length
                // filter.
                if (m_Truncate)
                    if (m_Text_Input.Text != m_Field.DisplayValue)
                        Truncate(false);

                int _TextSize = (int) _ItemView.Context.Resources.GetDimension(Resource.Dimension.text_size);
                int _MinimumTextSize = (int) _ItemView.Context.Resources.GetDimension(Resource.Dimension.text_size_minimum);
                int _MaximumTextSize;

                // RFID values start shrinking two characters earlier than other text.
                if (Is_Rfid)
                    _MaximumTextSize = 30;
                else    
                    _MaximumTextSize = 32;
                    
                // Multi-line inputs always keep the full size, whatever their length.
                if (_Text.Length < _MaximumTextSize || m_Text_Input.MinLines > 1)
                {
                    m_Text_Input.SetTextSize(ComplexUnitType.Px, _TextSize);
                }

                else
                {
                    // Each character over the threshold costs ScaledDensity pixels. For example,
                    // text_size 48px, 40 characters, not RFID (threshold 32) and ScaledDensity 2.0
                    // give an offset of (40-32)*2 = 16, so the size becomes 32px; if the minimum
                    // were 36px, the clamp below would apply instead.
                    var _Offset = (int) ((_Text.Length - _MaximumTextSize) * _ItemView.Context.Resources.DisplayMetrics.ScaledDensity);
                    if (_TextSize - _Offset < _MinimumTextSize)
                    {
                        _TextSize = _MinimumTextSize;
                        m_Text_Input.SetTextSize(ComplexUnitType.Px, _TextSize);
                    }

                    else
                    {
                        _TextSize -= _Offset;
                        m_Text_Input.SetTextSize(ComplexUnitType.Px, _TextSize);
                    }
                }

                // Any edit removes the error text, because the user is now changing the value it
                // referred to.
                m_TextInputLayout.ErrorEnabled = false;
                m_TextInputLayout.Error = null;
            };

            // Tab or Enter is acted on only at key-up. It locks the input to its current length
            // and clears focus, which runs Text_input_FocusChange to hide the keyboard and commit
            // the text.
            m_Text_Input.KeyPress += (sender, e) =>
            {
                var _KeyCode = e.KeyCode;

                if (_KeyCode == Keycode.Tab || _KeyCode == Keycode.Enter)
                {
                    if (e.Event.Action == KeyEventActions.Up)
                    {
                        Truncate(true);

                        m_Text_Input.ClearFocus();

                        e.Handled = true;
                        return;
                    }
                }

                // All other keys, and the key-down of Tab and Enter, go on to the default
                // handling.
                e.Handled = false;
            };

            m_Button_Back.Click += Button_Back_Click;
            m_Button_Clear.Click += Button_Clear_Click;
            m_Text_Input.FocusChange += Text_input_FocusChange;
            m_Text_Input.Click += Text_Input_Click;
            m_Text_Input.LongClick += Text_InputOnLongClick;
            m_Button_Pin.Click += Button_pin_Click;
            // Clears focus first, so the focus handler commits any typed text before the scan. It
            // then tells the field that capture began and creates the scanner fragment.
            m_Button_Barcode.Click += async (sender, e) =>
            {
                m_Text_Input.ClearFocus();
                m_Field.OnBarcodeCaptureSelected(m_Position);
                GoogleMobileVisionFragment _GoogleMobileVisionFragment = new GoogleMobileVisionFragment(m_Context);
                _GoogleMobileVisionFragment.BarcodeScanned += (_Sender, _Barcode) =>
                {
                    // Strips unprintable characters with BarcodeHelper and hands the result to the
                    // field on the main thread, together with this row's position.
                    MainThread.BeginInvokeOnMainThread(() => { m_Field.OnBarcodeCaptured(BarcodeHelper.StripUnprintable(_Barcode.RawValue), m_Position); });
                };
            };
            m_Button_Pick.Click += Button_Pick_Click;
            // RFID capture is left entirely to the field; this row only reports its position.
            m_Button_Rfid.Click += (sender, e) => { m_Field.OnRfidCaptureSelected(m_Position); };
            m_Button_Track.Click += M_Button_Track_Click;
        }

        /// <summary>
        /// Long presses are only forwarded; the field decides what they do.
        /// </summary>
        private void Text_InputOnLongClick(object _Sender, View.LongClickEventArgs _E)
        {
            m_Field.OnLongPressPerformed();
        }

        /// <summary>
        /// Toggles pinning. Unpinning calls ClearPin before clearing the flag. The icon turns 90→0
        /// degrees when pinned and 0→90 when unpinned, ending at the same rotations
        /// SetButtonVisibility uses at bind time (0 when pinned, 90 when not).
        /// </summary>
        private void Button_pin_Click(object _Sender, EventArgs _EventArgs)
        {
            if (m_Field.IsPinned)
            {
                m_Field.ClearPin();
                m_Field.IsPinned = false;
                m_Button_Pin.SetImageResource(Resource.Drawable.ic_pin_outline_black_36dp);
                m_Button_Pin.Rotation = 0;
                m_Button_Pin.Animate().Rotation(90).SetInterpolator(new AccelerateDecelerateInterpolator());
            }


            else
            {
                m_Field.IsPinned = true;
                m_Button_Pin.SetImageResource(Resource.Drawable.ic_pin_black_36dp);
                m_Button_Pin.Rotation = 90;
                m_Button_Pin.Animate().Rotation(0).SetInterpolator(new AccelerateDecelerateInterpolator());
            }
        }

        /// <summary>
        /// Switches an RFID value between its hex and ASCII forms through the ToHex and ToAscii
        /// string extensions. If the conversion gives an empty string, the text and mode stay as
        /// they were. In either case the current text and mode are then sent to the field. Black
        /// marks ASCII mode and light gray marks hex.
        /// </summary>
        private void MButtonAsciiClick(object sender, EventArgs e)
        {
            // Disabled fields ignore the toggle, so their displayed value never changes form.
            if (!m_Field.Enabled)
                return;

            if (Is_Ascii)
            {
                var _HexText = m_Text_Input.Text.ToHex();
                if (!string.IsNullOrEmpty(_HexText))
                {
                    m_Text_Input.Text = _HexText;
                    m_Button_Ascii.SetColorFilter(Color.LightGray);
                    Is_Ascii = false;
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(m_Text_Input.Text.ToAscii()))
                {
                    m_Text_Input.Text = m_Text_Input.Text.ToAscii();
                    m_Button_Ascii.SetColorFilter(Color.Black);
                    Is_Ascii = true;
                }
            }

            m_Field.UpdateRfidValue(m_Text_Input.Text, Is_Ascii);
        }

        private void M_Button_Track_Click(object sender, EventArgs e)
        {
            m_Field.OnRfidLocateSelected(m_Position);
        }

        /// <summary>
        /// Date and time inputs are made non-focusable by SetInputTypes, so a click here is what
        /// opens their picker. Read-only and disabled fields open nothing.
        /// </summary>
        private void Text_Input_Click(object sender, EventArgs e)
        {
            if (!m_Field.Enabled || m_Field.ReadOnly)
                return;

            switch (m_Field.FieldType)
            {
                case FoundationPresentationField.m_FieldType_Date:
                case FoundationPresentationField.m_FieldType_DateTime:
                    // A new dialog is built on every click, but it is shown only when
                    // m_Datepickervisible is false, which keeps repeated taps from stacking
                    // dialogs.
                    var _DatePicker = new DatePickerDialog(m_Context);
                    _DatePicker.DateSet += DatePicker_DateSet;
                    _DatePicker.CancelEvent += DatePickerOnCancelEvent;
                    // DatePickerDialog months run from 0, so March (Month 3) is passed as 2.
                    if (m_Field.Value != null && m_Field.Value is DateTime _DateValue)
                        _DatePicker.UpdateDate(_DateValue.Year, _DateValue.Month - 1, _DateValue.Day);

                    if (!m_Datepickervisible)
                    {
                        _DatePicker.Show();
                        // The identifiers are set after Show, once the dialog's window and buttons
                        // exist.
                        _DatePicker.Window.DecorView.ContentDescription = global::MobileBase.ElementIdentifiers.Dialog.ScreenDateTimePicker;
                        _DatePicker.GetButton((int) DialogButtonType.Positive).ContentDescription = global::MobileBase.ElementIdentifiers.Dialog.ButtonSelectDateTimePicker;
                        _DatePicker.GetButton((int) DialogButtonType.Negative).ContentDescription = global::MobileBase.ElementIdentifiers.Dialog.ButtonCancelDateTimePicker;
                    }

                    // Stays true until DatePicker_DateSet or the cancel handler clears it.
                    m_Datepickervisible = true;
                    break;

                case FoundationPresentationField.m_FieldType_Time:
                    ShowTimePicker();
                    break;
            }
        }

        private void DatePickerOnCancelEvent(object _Sender, EventArgs _E)
        {
            m_Datepickervisible = false;
        }


        /// <summary>
        /// The order of these steps matters. Is_Rfid must be known before the buttons and margins
        /// are set. SetButtonVisibility can rewrite ReadOnly for secondary-text fields before the
        /// later steps read it. SetInputTypes sets m_Max_Length before Truncate(false) uses it.
        /// SetFieldLines runs after SetInputTypes so its multi-line InputType wins. The
        /// Set…PositionDynamically calls come last, since they read the final visibilities.
        /// </summary>
        public void BindField(FoundationPresentationField _Field, int _Position)
        {
            m_Field = _Field as SimplePresentationField;
            m_Position = _Position;
            // Hidden on every bind; SetButtonVisibility shows it again only for text fields set to
            // ShowBarcode.Always.
            m_Button_Barcode.Visibility = ViewStates.Gone;

            Is_Rfid = !string.IsNullOrEmpty(m_Field.FieldType) && m_Field.FieldType == FoundationPresentationField.m_FieldType_Rfid;

            SetContentDescription();

            ShowFieldAsMandatory();

            FormatFieldTextDependingOnType();

            SetButtonVisibility();

            AdjustFieldLines();

            SetFieldBackground();

            SetFieldEnabledState();

            SetInputTypes();

            SetGroupLabelVisibility();

            SetFieldLines();

            SetFieldError();

            SetSuggestedPickButtonVisibility();

            // Runs after SetFieldEnabledState and SetInputTypes, because the default branch reads
            // FocusableInTouchMode as those two left it.
            SetPresentationFieldLayoutBackground(m_Field.FieldType);

            SetMargins(false);

            // Drops any length lock left from the previously bound field and applies this field's
            // own limit, if it has one.
            Truncate(false);

            SetClearButtonPositionDynamically();

            SetBarcodeButtonPositionDynamically();

            SetRfidButtonPositionDynamically();

            SetAsciiButtonPositionDynamically();
        }

        /// <summary>
        /// Gives each view an identifier built from the field's AccessibilityContext, so every
        /// row's elements can be told apart.
        /// </summary>
        private void SetContentDescription()
        {
            m_TextInputLayout.ContentDescription = global::MobileBase.ElementIdentifiers.Field.AndroidTextInputLayout(m_Field.AccessibilityContext);
            m_Text_Input.ContentDescription = global::MobileBase.ElementIdentifiers.Field.TextFieldInput(m_Field.AccessibilityContext);
            m_Button_Back.ContentDescription = global::MobileBase.ElementIdentifiers.Field.ButtonBack(m_Field.AccessibilityContext);
            m_Button_Barcode.ContentDescription = global::MobileBase.ElementIdentifiers.Field.ButtonBarcode(m_Field.AccessibilityContext);
            m_Button_Rfid.ContentDescription = global::MobileBase.ElementIdentifiers.Field.ButtonRfid(m_Field.AccessibilityContext);
            m_Button_Pin.ContentDescription = global::MobileBase.ElementIdentifiers.Field.ButtonPin(m_Field.AccessibilityContext);
            m_Button_Clear.ContentDescription = global::MobileBase.ElementIdentifiers.Field.ButtonDelete(m_Field.AccessibilityContext);
        }

        /// <summary>
        /// Mandatory fields get an asterisk after their label; for example, "Quantity" becomes
        /// "Quantity*".
        /// </summary>
        private void ShowFieldAsMandatory()
        {
            m_TextInputLayout.Hint = m_Field.Label;

            if (m_Field.IsMandatory)
                m_TextInputLayout.Hint += "*";
        }

        /// <summary>
        /// The pick button needs at least one suggested value and an editable field. Otherwise it
        /// is Gone, which frees its space for the clear and barcode buttons.
        /// </summary>
        private void SetSuggestedPickButtonVisibility()
        {
            if (m_Field.SuggestedValues != null && m_Field.SuggestedValues.Length > 0)
            {
                var visibility = (!m_Field.ReadOnly && m_Field.Enabled) ? ViewStates.Visible : ViewStates.Gone;
                m_Button_Pick.Visibility = visibility;
            }
            else
                m_Button_Pick.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Only sets an error; clearing is left to the TextChanged handler. The identifier goes on
        /// the layout's second child.
        /// </summary>
        private void SetFieldError()
        {
            if (m_Field.HasError)
            {
                m_TextInputLayout.Error = m_Field.ErrorMessage;
                m_TextInputLayout.ErrorEnabled = true;
                (m_TextInputLayout.GetChildAt(1)).ContentDescription = global::MobileBase.ElementIdentifiers.Field.TextFieldInputErrorMessage(m_Field.AccessibilityContext);
            }
        }

        /// <summary>
        /// Multi-line fields use top-left gravity, at least 2 visible lines and at most Lines, with
        /// vertical scrolling. Their InputType replaces whatever SetFieldEnabledState and
        /// SetInputTypes chose.
        /// </summary>
        private void SetFieldLines()
        {
            if (m_Field.Lines > 1)
            {
                m_Text_Input.InputType = InputTypes.TextFlagMultiLine;
                m_Text_Input.Gravity = GravityFlags.Top | GravityFlags.Left;
                m_Text_Input.SetSingleLine(false);
                m_Text_Input.SetLines(m_Field.Lines);
                m_Text_Input.SetMinLines(2);
                m_Text_Input.SetMaxLines(m_Field.Lines);
                m_Text_Input.VerticalScrollBarEnabled = true;
                m_Text_Input.HorizontalScrollBarEnabled = false;
            }
        }

        private void SetGroupLabelVisibility()
        {
            if (string.IsNullOrEmpty(m_Field.GroupLabel))
            {
                m_TextGroupLabel.Visibility = ViewStates.Gone;
            }
            else
            {
                m_TextGroupLabel.Text = m_Field.GroupLabel;
                m_TextGroupLabel.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// A read-only or disabled field, or a checkable field left unchecked, cannot take focus by
        /// touch. The early return leaves InputType unchanged in that case.
        /// </summary>
        private void SetFieldEnabledState()
        {
            if (m_Field.ReadOnly || (m_Field.Enabled == false) || (m_Field.IsCheckable && !m_Field.Checked))
            {
                m_Text_Input.FocusableInTouchMode = false;
                return;
            }

            m_Text_Input.InputType = InputTypes.TextFlagNoSuggestions;
            m_Text_Input.FocusableInTouchMode = true;
        }

        /// <summary>
        /// Date and time inputs are non-focusable, so their background follows Enabled; other types
        /// follow whether SetFieldEnabledState left them focusable.
        /// </summary>
        private void SetPresentationFieldLayoutBackground(string _FieldType)
        {
            switch (_FieldType)
            {
                case FoundationPresentationField.m_FieldType_Date:
                case FoundationPresentationField.m_FieldType_DateTime:
                case FoundationPresentationField.m_FieldType_Time:
                    m_PresentationFieldLayout.Background = BackgroundDrawable(m_Field.ReadOnly, m_Field.Enabled);
                    break;
                default:
                    m_PresentationFieldLayout.Background = BackgroundDrawable(m_Field.ReadOnly, m_Text_Input.FocusableInTouchMode);
                    break;
            }
        }

        /// <summary>
        /// Read-only fields lose the EditText underline. The removed background is kept so a later
        /// editable bind of this recycled row can restore it.
        /// </summary>
        private void SetFieldBackground()
        {
            if (m_Field.ReadOnly)
            {
                if (m_Text_Input.Background != null)
                {
                    m_SavedBackground = m_Text_Input.Background;
                    m_Text_Input.Background = null;
                }
            }

            else
                m_Text_Input.Background = m_SavedBackground;
        }

        /// <summary>
        /// The row height is Lines times LineScaleHeight, or Lines times 100 when no scale is set,
        /// capped at the device height minus 250 and minus 200. For example, with a height of 1920,
        /// 5 lines and no scale give 500, under the cap of 1470; 20 lines would give 2000, which is
        /// cut to 1470.
        /// </summary>
        private void AdjustFieldLines()
        {
            if (m_Field.Lines > 1)
            {
                var _Height = 250;
                var _ScreenHeight = (int) DeviceInfoHelper.DeviceHeight;
                var _ScreenToolBarHeight = 200;
                var _MaxLineHeight = _ScreenHeight - _Height - _ScreenToolBarHeight;

                if (m_PresentationFieldLine.LayoutParameters != null)
                {
                    m_PresentationFieldLine.LayoutParameters.Height = m_Field.LineScaleHeight > 0 ? m_Field.Lines * m_Field.LineScaleHeight : m_Field.Lines * 100;

                    if (m_PresentationFieldLine.LayoutParameters.Height > _MaxLineHeight)
                        m_PresentationFieldLine.LayoutParameters.Height = _MaxLineHeight;
                }

                m_Text_Input.SetLines(m_Field.Lines);
            }
        }

        /// <summary>
        /// Syncs the checkbox without firing its handler and sets each button's visibility from the
        /// field's flags. The track button uses Invisible rather than Gone, so it keeps its space.
        /// The ASCII button needs an RFID value that converts to non-empty ASCII.
        /// </summary>
        private void SetButtonVisibility()
        {
            m_Check_Box.CheckedChange -= M_Check_Box_CheckedChange;
            m_Check_Box.Checked = m_Field.Checked;
            m_Check_Box.CheckedChange += M_Check_Box_CheckedChange;
            m_Check_Box.Visibility = (m_Field.IsCheckable && !m_Field.ReadOnly) ? ViewStates.Visible : ViewStates.Gone;
            m_Check_Box.Enabled = m_Field.Enabled;

            m_Button_Rfid.Visibility = (Is_Rfid && m_Field.Enabled && !m_Field.ReadOnly) ? ViewStates.Visible : ViewStates.Gone;
            m_Button_Track.Visibility = Is_Rfid && (!m_Field.Enabled) && !string.IsNullOrEmpty(m_Field.DisplayValue) ? ViewStates.Visible : ViewStates.Invisible;
            m_Button_Ascii.Visibility = Is_Rfid && !string.IsNullOrEmpty(m_Field.Value?.ToString().ToAscii()) ? ViewStates.Visible : ViewStates.Gone;
            m_Button_Pin.Visibility = m_Field.IsPinnable && m_Field.Enabled && !m_Field.ReadOnly ? ViewStates.Visible : ViewStates.Gone;
            m_Button_Pin.SetImageResource(m_Field.IsPinned ? Resource.Drawable.ic_pin_black_36dp : Resource.Drawable.ic_pin_outline_black_36dp);
            m_Button_Pin.Rotation = m_Field.IsPinned ? 0 : 90;

            switch (m_Field.FieldType)
            {
                case FoundationPresentationField.m_FieldType_SecondaryText:
                    // Writes back into the field: a checkable secondary-text field is read-only
                    // until checked. Its checkbox is Invisible, keeping its space, instead of
                    // shown.
                    m_Field.ReadOnly = !m_Field.Checked && m_Field.IsCheckable;
                    m_Check_Box.Visibility = m_Field.IsCheckable ? ViewStates.Invisible : ViewStates.Gone;
                    break;

                case FoundationPresentationField.m_FieldType_Text:
                    switch (m_Field.ShowBarcode)
                    {
                        case ShowBarcode.None:
                            m_Button_Barcode.Visibility = ViewStates.Gone;
                            break;

                        // OnFocus starts hidden; Text_input_FocusChange shows the button while the
                        // input has focus.
                        case ShowBarcode.OnFocus:
                            m_Button_Barcode.Visibility = ViewStates.Gone;
                            break;

                        case ShowBarcode.Always:
                            m_Button_Barcode.Visibility = m_Field.Enabled && !m_Field.ReadOnly ? ViewStates.Visible : ViewStates.Gone;
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Puts the field's value into the input in a form that depends on the type. A failed
        /// TryParse leaves 0, so unparsable currency or number text shows as a formatted zero.
        /// </summary>
        private void FormatFieldTextDependingOnType()
        {
            switch (m_Field.FieldType)
            {
                case FoundationPresentationField.m_FieldType_Currency:
                    var _Format = CurrencyFormatMask + m_Field.CurrencyPrecision.ToString();
                    decimal _CurrencyValue;
                    // Parsed with the current culture (null provider). For example, under en-US
                    // "1234.5" with precision 2 shows as "$1,234.50".
                    decimal.TryParse(m_Field.DisplayValue, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowCurrencySymbol, null, out _CurrencyValue);
                    try
                    {
                        m_Text_Input.Text = _CurrencyValue.ToString(_Format);
                    }
                    catch (Exception _ex)
                    {
                        Android.Util.Log.Error("TextInputViewViewHolder BindField error in m_FieldType_Currency ", _ex.Message);
                    }

                    break;

                case FoundationPresentationField.m_FieldType_Rfid:
                    var _HexValue = m_Field.Value?.ToString();
                    // The value is in ASCII mode when DisplayValue differs from the raw Value,
                    // which holds the hex form.
                    Is_Ascii = m_Field.DisplayValue != _HexValue;
                    m_Text_Input.Text = m_Field.DisplayValue;
                    m_Button_Ascii.SetColorFilter(Is_Ascii ? Color.Black : Color.LightGray);
                    break;

                case FoundationPresentationField.m_FieldType_Number:
                    var _NumberFormat = DoubleFormatMask + m_Field.DecimalPrecision.ToString();
                    double _NumberValue;
                    // For example, "3.14159" with DecimalPrecision 2 shows as "3.14".
                    double.TryParse(m_Field.DisplayValue, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands, null, out _NumberValue);
                    try
                    {
                        m_Text_Input.Text = _NumberValue.ToString(_NumberFormat);
                    }
                    catch (Exception _ex)
                    {
                        Android.Util.Log.Error("TextInputViewViewHolder BindField error in m_FieldType_Number ", _ex.Message);
                    }

                    break;

                default:
                    m_Text_Input.Text = m_Field.DisplayValue;
                    break;
            }
        }

        /// <summary>
        /// The clear button is a 24dp square with a 20px right margin. It sits left of the first
        /// visible button among RFID, barcode and pick, or at the parent's right edge if none of
        /// them is visible. The focus handler calls this again whenever the barcode button's
        /// visibility changes.
        /// </summary>
        private void SetClearButtonPositionDynamically()
        {
            var _Size = (int) TypedValue.ApplyDimension(ComplexUnitType.Dip, 24, Resources.System.DisplayMetrics);
            var _LayoutParameters = new RelativeLayout.LayoutParams(_Size, _Size);

            _LayoutParameters.AddRule(LayoutRules.CenterVertical, 1);
            _LayoutParameters.SetMargins(0, 0, 20, 0);

            if (m_Button_Rfid.Visibility == ViewStates.Visible)
                _LayoutParameters.AddRule(LayoutRules.LeftOf, m_Button_Rfid.Id);
            else if (m_Button_Barcode.Visibility == ViewStates.Visible)
                _LayoutParameters.AddRule(LayoutRules.LeftOf, m_Button_Barcode.Id);
            else if (m_Button_Pick.Visibility == ViewStates.Visible)
                _LayoutParameters.AddRule(LayoutRules.LeftOf, m_Button_Pick.Id);
            else
                _LayoutParameters.AddRule(LayoutRules.AlignParentRight, 1);

            m_Button_Clear.LayoutParameters = _LayoutParameters;
        }

        /// <summary>
        /// Sits left of the pin button, or else left of the pick button. With neither, it goes to
        /// the right edge with a 50px margin.
        /// </summary>
        private void SetBarcodeButtonPositionDynamically()
        {
            var _Size = (int) TypedValue.ApplyDimension(ComplexUnitType.Dip, 36, Resources.System.DisplayMetrics);
            var _LayoutParameters = new RelativeLayout.LayoutParams(_Size, _Size);
            _LayoutParameters.AddRule(LayoutRules.CenterVertical, 1);

            if (m_Button_Pin.Visibility == ViewStates.Visible)
                _LayoutParameters.AddRule(LayoutRules.LeftOf, m_Button_Pin.Id);
            else if (m_Button_Pick.Visibility == ViewStates.Visible)
                _LayoutParameters.AddRule(LayoutRules.LeftOf, m_Button_Pick.Id);
            else
            {
                _LayoutParameters.AddRule(LayoutRules.AlignParentRight, 1);
                _LayoutParameters.SetMargins(0, 0, 50, 0);
            }

            m_Button_Barcode.LayoutParameters = _LayoutParameters;
        }

        /// <summary>
        /// Sits left of the pin button when that is visible, otherwise at the right edge.
        /// </summary>
        private void SetRfidButtonPositionDynamically()
        {
            var _Size = (int) TypedValue.ApplyDimension(ComplexUnitType.Dip, 36, Resources.System.DisplayMetrics);
            var _LayoutParameters = new RelativeLayout.LayoutParams(_Size, _Size);
            _LayoutParameters.AddRule(LayoutRules.CenterVertical, 1);

            if (m_Button_Pin.Visibility == ViewStates.Visible)
                _LayoutParameters.AddRule(LayoutRules.LeftOf, m_Button_Pin.Id);
            else
                _LayoutParameters.AddRule(LayoutRules.AlignParentRight, 1);


            m_Button_Rfid.LayoutParameters = _LayoutParameters;
        }

        /// <summary>
        /// Chained left of the RFID button, so the two sit side by side; without it, it falls back
        /// to the pin button and then the right edge.
        /// </summary>
        private void SetAsciiButtonPositionDynamically()
        {
            var _Size = (int) TypedValue.ApplyDimension(ComplexUnitType.Dip, 36, Resources.System.DisplayMetrics);
            var _LayoutParameters = new RelativeLayout.LayoutParams(_Size, _Size);
            _LayoutParameters.AddRule(LayoutRules.CenterVertical, 1);

            if (m_Button_Rfid.Visibility == ViewStates.Visible)
                _LayoutParameters.AddRule(LayoutRules.LeftOf, m_Button_Rfid.Id);
            else if (m_Button_Pin.Visibility == ViewStates.Visible)
                _LayoutParameters.AddRule(LayoutRules.LeftOf, m_Button_Pin.Id);
            else
                _LayoutParameters.AddRule(LayoutRules.AlignParentRight, 1);


            m_Button_Ascii.LayoutParameters = _LayoutParameters;
        }

        /// <summary>
        /// Resetting m_Max_Length first keeps a recycled row from keeping a code field's
        /// 20-character limit. A null field type leaves every other input setting as it was.
        /// </summary>
        private void SetInputTypes()
        {
            m_Max_Length = 0;

            if (m_Field.FieldType == null)
                return;

            if (m_Field.FieldType == FoundationPresentationField.m_FieldType_Number)
            {
                // With precision 0 the keyboard offers only digits, with no decimal point or sign.
                if (m_Field.DecimalPrecision > 0)
                    m_Text_Input.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal | InputTypes.NumberFlagSigned;
                else
                    m_Text_Input.InputType = InputTypes.ClassNumber;
            }

            if (m_Field.FieldType == FoundationPresentationField.m_FieldType_Currency)
            {
                if (m_Field.CurrencyPrecision > 0)
                    m_Text_Input.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal | InputTypes.NumberFlagSigned;
                else
                    m_Text_Input.InputType = InputTypes.ClassNumber;
            }

            if (m_Field.FieldType == FoundationPresentationField.m_FieldType_Code)
            {
                // Code fields capitalise every character and are capped at 20 by Truncate(false).
                m_Text_Input.InputType = InputTypes.ClassText | InputTypes.TextFlagCapCharacters;
                m_Max_Length = 20;
            }

            if ((m_Field.FieldType == FoundationPresentationField.m_FieldType_Date) || (m_Field.FieldType == FoundationPresentationField.m_FieldType_DateTime))
            {
                m_Text_Input.Clickable = true;
                m_Text_Input.Focusable = false;
                // InputType 0 brings up no keyboard; the click handler opens a picker instead.
                m_Text_Input.InputType = 0;
                m_Datepickervisible = false;
            }

            if (m_Field.FieldType == FoundationPresentationField.m_FieldType_Time)
            {
                m_Text_Input.Clickable = true;
                m_Text_Input.Focusable = false;
                m_Text_Input.InputType = 0;
            }
        }

        /// <summary>
        /// Offers the field's suggested values in a modal list anchored under the input. A choice
        /// is written to the input and committed to the field at once, without waiting for focus
        /// loss.
        /// </summary>
        private void Button_Pick_Click(object _Sender, EventArgs _EventArgs)
        {
            var _PopupWindow = new ListPopupWindow(m_Text_Input.Context);
            var _adapter = new ArrayAdapter<string>(m_Text_Input.Context, Resource.Layout.view_spinner_item, m_Field.SuggestedValues);
            _PopupWindow.SetAdapter(_adapter);
            _PopupWindow.AnchorView = m_Text_Input;
            _PopupWindow.Modal = true;
            _PopupWindow.ItemClick += (_ListPopupWindow, _ItemClickEventArgs) =>
            {
                m_Text_Input.Text = m_Field.SuggestedValues[_ItemClickEventArgs.Position];
                m_Field.UpdateDisplayValue(m_Text_Input.Text);
                _PopupWindow.Dismiss();
            };
            _PopupWindow.Show();
        }

        /// <summary>
        /// Refreshes the buttons and margins, shows or hides the keyboard, and commits typed text
        /// when focus is lost. It then reformats currency, number and RFID text for the new focus
        /// state.
        /// </summary>
        private void Text_input_FocusChange(object _Sender, View.FocusChangeEventArgs _EventArgs)
        {
            SetBackAndClearButtonVisibility(_EventArgs.HasFocus, (m_Text_Input.Text.Length > 0));

            if (m_Field.ShowBarcode == ShowBarcode.OnFocus)
            {
                SetBarcodeButtonVisibilityDependingOnFocus(_EventArgs.HasFocus);
                SetClearButtonPositionDynamically();
            }

            InputMethodManager _InputMethodManager = (InputMethodManager) m_ItemView.Context.GetSystemService(Context.InputMethodService);

            if (_EventArgs.HasFocus)
            {
                _InputMethodManager.ShowSoftInput(m_Text_Input, ShowFlags.Forced);
                Truncate(false);
            }
            else
            {
                _InputMethodManager.HideSoftInputFromWindow(m_ItemView.WindowToken, HideSoftInputFlags.None);
                if (m_Field.FieldType != FoundationPresentationField.m_FieldType_Rfid)
                    m_Field.UpdateDisplayValue(m_Text_Input.Text);
            }

            // Empty or whitespace text is not reformatted, so clearing a field does not turn it
            // into a formatted zero.
            if ((m_Field?.FieldType == null) || string.IsNullOrWhiteSpace(m_Text_Input.Text))
            {
                return;
            }

            if (m_Field.FieldType == FoundationPresentationField.m_FieldType_Currency)
            {
                if (_EventArgs.HasFocus)
                {
                    try
                    {
                        // On focus gain the currency symbols and grouping are removed for editing;
                        // under en-US, "$1,234.50" becomes "1234.50". On focus loss it is
                        // formatted again with C plus the precision. Parse failures are logged and
                        // leave the text as it is.
                        decimal _Currency = decimal.Parse(m_Text_Input.Text, NumberStyles.Currency);
                        m_Text_Input.Text = _Currency.ToString();
                    }
                    catch (Exception ex)
                    {
                        Android.Util.Log.Error("TextInputViewViewHolder Text_input_FocusChange", ex.Message);
                    }
                }

                else
                {
                    try
                    {
                        var _Format = CurrencyFormatMask + m_Field.CurrencyPrecision.ToString();
                        decimal _Currency = decimal.Parse(m_Text_Input.Text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowCurrencySymbol);
                        m_Text_Input.Text = _Currency.ToString(_Format);
                    }
                    catch (Exception ex)
                    {
                        Android.Util.Log.Error("TextInputViewViewHolder Text_input_FocusChange Lost focus ", ex.Message);
                    }
                }
            }

            else if (m_Field.FieldType == FoundationPresentationField.m_FieldType_Rfid)
            {
                if (!_EventArgs.HasFocus)
                {
                    m_Field.UpdateRfidValue(m_Text_Input.Text, Is_Ascii);
                }
            }
            

            else if (m_Field.FieldType == FoundationPresentationField.m_FieldType_Number)
            {
                var _Format = DoubleFormatMask + m_Field.DecimalPrecision.ToString();
                try
                {
                    // Numbers are reformatted on both gain and loss; for example, "2.5" with
                    // precision 2 becomes "2.50".
                    var _Double = double.Parse(m_Text_Input.Text);
                    m_Text_Input.Text = _Double.ToString(_Format);
                }
                catch (Exception _ex)
                {
                    Android.Util.Log.Error("TextInputViewViewHolder Text_input_FocusChange  ", _ex.Message);
                }
            }
        }

        /// <summary>
        /// Applies only to text fields. The button shows while the input has focus and the field is
        /// editable, and hides when focus leaves.
        /// </summary>
        private void SetBarcodeButtonVisibilityDependingOnFocus(bool _HasFocus)
        {
            if (m_Field.FieldType != FoundationPresentationField.m_FieldType_Text)
                return;

            if (_HasFocus)
                m_Button_Barcode.Visibility = m_Field.Enabled && !m_Field.ReadOnly ? ViewStates.Visible : ViewStates.Gone;

            else
                m_Button_Barcode.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// The TextChanged handler then hides this button again, since the text is now empty.
        /// </summary>
        private void Button_Clear_Click(object _Sender, EventArgs _EventArgs)
        {
            m_Text_Input.Text = "";
        }

        /// <summary>
        /// Clearing focus runs Text_input_FocusChange, which hides the keyboard and commits the
        /// text.
        /// </summary>
        private void Button_Back_Click(object _Sender, EventArgs _EventArgs)
        {
            m_Text_Input.ClearFocus();
        }

        /// <summary>
        /// Stores the new check state and clears focus, which commits any pending text. It enables
        /// the input only while checked, restyles the row background, and then notifies the field.
        /// </summary>
        private void M_Check_Box_CheckedChange(object _Sender, EventArgs _EventArgs)
        {
            m_Field.Checked = m_Check_Box.Checked;

            m_Text_Input.ClearFocus();

            if (m_Check_Box.Checked)
            {
                m_Text_Input.FocusableInTouchMode = true;
                m_Text_Input.Enabled = true;
            }
            else
            {
                m_Text_Input.Enabled = false;
            }

            m_PresentationFieldLayout.Background = BackgroundDrawable(m_Field.ReadOnly, m_Text_Input.Enabled);

            m_Field.OnCheckBoxChanged();
        }

        private void DatePicker_DateSet(object _Sender, DatePickerDialog.DateSetEventArgs _EventArgs)
        {
            m_Datepickervisible = false;
            // DatePickerDialog months start at 0, so picker month 0 is stored as 1 (January).
            m_Field.SetDateValue(_EventArgs.Year, _EventArgs.Month + 1, _EventArgs.DayOfMonth);
            m_Text_Input.Text = m_Field.DisplayValue;

            if (m_Field.FieldType == FoundationPresentationField.m_FieldType_DateTime)
                ShowTimePicker(); //Hande two pickers for datetime selection
        }

        /// <summary>
        /// Opens at the stored time when the value is a DateTime, otherwise at 12:00. The false
        /// argument selects the 12-hour display.
        /// </summary>
        private void ShowTimePicker()
        {
            var _Hour = 12;
            var _Minute = 0;

            if (m_Field.Value != null && m_Field.Value is DateTime)
            {
                var _DateTimeValue = (DateTime) m_Field.Value;
                _Hour = _DateTimeValue.Hour;
                _Minute = _DateTimeValue.Minute;
            }

            var _TimePicker = new TimePickerDialog(m_Context, this, _Hour, _Minute, false);
            _TimePicker.Show();
        }

        private void DatePicker_CancelEvent(object _Sender, DatePickerDialog.DateSetEventArgs _EventArgs)
        {
            /* Ignore */
        }

        /// <summary>
        /// The field merges the chosen time into its value; its DisplayValue then replaces the
        /// input text.
        /// </summary>
        public void OnTimeSet(TimePicker _View, int _HourOfDay, int _Minute)
        {
            m_Field.SetTimeValue(_HourOfDay, _Minute);

            m_Text_Input.Text = m_Field.DisplayValue;
        }

        /// <summary>
        /// True locks the input to its current length; for example, "ABC" allows at most 3
        /// characters. False restores m_Max_Length, or no filter at all when it is 0. Each call
        /// replaces the whole filter list.
        /// </summary>
        protected void Truncate(bool _Enable)
        {
            m_Truncate = _Enable;

            if (_Enable)
            {
                var _Length = m_Text_Input.Text.Length;

                m_Text_Input.SetFilters(new IInputFilter[]
                {
                    new InputFilterLengthFilter(_Length)
                });
            }
            else
            {
                if (m_Max_Length > 0)
                {
                    m_Text_Input.SetFilters(new IInputFilter[]
                    {
                        new InputFilterLengthFilter(m_Max_Length)
                    });
                }
                else
                {
                    m_Text_Input.SetFilters(new IInputFilter[]
                    {
                    });
                }
            }
        }

        /// <summary>
        /// The field's IsOpen flag tracks whether the margins are in their widened state, so
        /// SetMargins runs only when focus actually changes that. Back is shown whenever the input
        /// has focus; clear also needs text.
        /// </summary>
        private void SetBackAndClearButtonVisibility(bool _HasFocus, bool _HasText)
        {
            if (m_Field.IsOpen && !_HasFocus)
            {
                m_Field.IsOpen = false;
                SetMargins(false);
            }


            if (!m_Field.IsOpen & _HasFocus)
            {
                m_Field.IsOpen = true;
                SetMargins(true);
            }

            m_Button_Back.Visibility = _HasFocus ? ViewStates.Visible : ViewStates.Gone;
            m_Button_Clear.Visibility = _HasFocus & _HasText ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// A fresh LayoutParams replaces the layout's rules each time. Open leaves 80px on both
        /// sides for the back and clear buttons. Closed reserves 100px on the right when a barcode
        /// or RFID button may show, and nothing otherwise.
        /// </summary>
        private void SetMargins(bool _IsOpen)
        {
            RelativeLayout.LayoutParams _LayoutParameters = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

            if (_IsOpen)
            {
                _LayoutParameters.SetMargins(80, 0, 80, 0);
                m_TextInputLayout.LayoutParameters = _LayoutParameters;
            }

            else
            {
                if (m_Field.ShowBarcode != ShowBarcode.None || Is_Rfid)
                {
                    _LayoutParameters.SetMargins(0, 0, 100, 0);
                    m_TextInputLayout.LayoutParameters = _LayoutParameters;
                }
                else
                {
                    _LayoutParameters.SetMargins(0, 0, 0, 0);
                    m_TextInputLayout.LayoutParameters = _LayoutParameters;
                }
            }
        }

        /// <summary>
        /// Hides the keyboard for the dialog's input on any button. Only -1, Android's positive
        /// button, copies that input into the field's text and clears focus so the focus handler
        /// commits it.
        /// </summary>
        public void OnClick(IDialogInterface _Dialog, int _Which)
        {
            m_InputMethodManager?.HideSoftInputFromWindow(m_Input.WindowToken, HideSoftInputFlags.None);

            if (_Which != -1)
                return;

            m_Text_Input.Text = m_Input.Text;
            m_Text_Input.ClearFocus();
        }

        /// <summary>
        /// Returning false leaves every editor action to the default handling.
        /// </summary>
        public bool OnEditorAction(TextView _V, [GeneratedEnum] ImeAction _ActionId, KeyEvent _E)
        {
            return false;
        }
    }
}
