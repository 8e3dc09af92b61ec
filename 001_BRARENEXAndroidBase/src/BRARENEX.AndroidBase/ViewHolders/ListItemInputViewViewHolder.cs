/*
 * Shows a list-type presentation field as a row with a label, an optional checkbox, a spinner of
 * listable entities, barcode and pin buttons, and a slide-out panel that holds the previous value.
 * BindField fills the spinner from the field's list, works out the enabled and visibility state
 * from ReadOnly, Enabled, IsCheckable and Checked, and then places the barcode button beside
 * whichever trailing control is visible. The event handlers send user actions back to the bound
 * field: checkbox state, the selected item's code, pinning and scanned barcodes. The slide-out
 * panel opens and closes by animating its width. m_TextIdentical is recomputed on each bind and
 * each selection, and it stops the panel from opening when the previous value matches the current
 * choice.
 */
using Android.Content;
using Android.Content.Res;
using Android.Animation;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using System;
using AndroidX.AppCompat.Widget;
using Google.Android.Material.TextField;
using BRARENEX.AndroidBase.Helpers;
using Xamarin.Essentials;
using MobileBase = BRARENEX.MobileBase;

namespace BRARENEX.AndroidBase.ViewHolders
{
    /// <summary>
    /// List item view holder.
    /// </summary>
    public class ListItemInputViewViewHolder : BasePresentationFieldViewHolder, IPresentationFieldViewHolder
    {
        /// <summary>
        /// The presentation field.
        /// </summary>
        private MobileBase.PresentationFields.ListableEntityPresentationField m_Field;

        /// <summary>
        /// The position.
        /// </summary>
        private int m_Position;

        /// <summary>
        /// The text label.
        /// </summary>
        private TextView m_TextLabel;

        /// <summary>
        /// The text group label.
        /// </summary>
        private TextView m_TextGroupLabel;

        /// <summary>
        /// The spinner.
        /// </summary>
        private AppCompatSpinner m_Spinner;

        /// <summary>
        /// The check box.
        /// </summary>
        private CheckBox m_CheckBox;

        /// <summary>
        /// The presentation field line.
        /// </summary>
        private RelativeLayout m_PresentationFieldLine;

        /// <summary>
        /// The presentation field layout.
        /// </summary>
        private RelativeLayout m_PresentationFieldLayout;

        /// <summary>
        /// The spinner layout.
        /// </summary>
        private LinearLayout m_SpinnerLayout;

        /// <summary>
        /// The button open hidden field.
        /// </summary>
        private Button m_Button_OpenHiddenField;

        /// <summary>
        /// The presentation field hidden.
        /// </summary>
        private RelativeLayout m_PresentationFieldHidden;

        /// <summary>
        /// The m_ text input layout hidden.
        /// </summary>
        private TextInputLayout m_Text_Input_Layout_Hidden;

        /// <summary>
        /// The m_ text input hidden.
        /// </summary>
        private EditText m_Text_Input_Hidden;

        /// <summary>
        /// The button clear hidden.
        /// </summary>
        private ImageButton m_Button_Clear_Hidden;

        /// <summary>
        /// The button barcode.
        /// </summary>
        private ImageButton m_Button_Barcode;

        /// <summary>
        /// The image down.
        /// </summary>
        private ImageView m_Image_Down;

        /// <summary>
        /// The button pin.
        /// </summary>
        private ImageButton m_Button_Pin;

        /// <summary>
        /// True when the previous-value text equals the display name of the current value, or the
        /// blank item's display name when Value is null. Slideout_Background_ColorChange sets it,
        /// and Button_Open_Hidden_Field_Click reads it.
        /// </summary>
        private Boolean m_TextIdentical;

        /// <summary>
        /// Holds the spinner's background while a read-only field is bound, because that background
        /// is removed. A later bind of an editable field puts it back, and the holder may be
        /// recycled between such fields.
        /// </summary>
        private Drawable m_SavedBackground;

        /// <summary>
        /// Initializes a new instance of the <see cref="ListItemInputViewViewHolder"/> class.
        /// </summary>
        /// <param name="_ItemView">The item view.</param>
        public ListItemInputViewViewHolder(View _ItemView) : base(_ItemView)
        {
            // Android raises CheckedChange for programmatic changes as well, so setting Checked in
            // BindField to a different value also runs Check_Box_CheckedChange.
            m_CheckBox = _ItemView.FindViewById<CheckBox>(Resource.Id.presentation_field_checkbox);
            m_CheckBox.CheckedChange += new EventHandler<CompoundButton.CheckedChangeEventArgs>(Check_Box_CheckedChange);

            m_TextGroupLabel = _ItemView.FindViewById<TextView>(Resource.Id.text_group_label);

            m_PresentationFieldLine = _ItemView.FindViewById<RelativeLayout>(Resource.Id.presentation_field_line);

            m_Button_OpenHiddenField = _ItemView.FindViewById<Button>(Resource.Id.button_open_hidden_field);
            m_Button_OpenHiddenField.Click += new EventHandler(Button_Open_Hidden_Field_Click);

            m_PresentationFieldLayout = _ItemView.FindViewById<RelativeLayout>(Resource.Id.presentation_field_layout);

            m_SpinnerLayout = _ItemView.FindViewById<LinearLayout>(Resource.Id.spinner_layout);

            m_TextLabel = _ItemView.FindViewById<TextView>(Resource.Id.text_label);

            m_Spinner = _ItemView.FindViewById<AppCompatSpinner>(Resource.Id.spinner);
            m_Spinner.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(Spinner_ItemSelected);

            m_Button_Barcode = _ItemView.FindViewById<ImageButton>(Resource.Id.button_barcode);
            // Tells the field a capture is starting for this row, then creates a scanner fragment
            // whose BarcodeScanned callback reports the result.
            m_Button_Barcode.Click += async (_ClickSender, _ClickEventArgs) =>
            {
                m_Field.OnBarcodeCaptureSelected(m_Position);

                GoogleMobileVisionFragment l_GoogleMobileVisionFragment = new GoogleMobileVisionFragment(m_Context);
                l_GoogleMobileVisionFragment.BarcodeScanned += (_Sender, _Barcode) =>
                {
                    //We are not on main thread so we need to force it:
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        // m_Field and m_Position are read when this runs, not when the scan began.
                        // Unprintable characters are stripped before the value reaches the field.
                        m_Field.OnBarcodeCaptured(MobileBase.BarcodeHelper.StripUnprintable(_Barcode.RawValue), m_Position);
                    });
                };
            };

            m_Image_Down = _ItemView.FindViewById<ImageView>(Resource.Id.image_chevron_down);

            m_Button_Pin = _ItemView.FindViewById<ImageButton>(Resource.Id.button_pin);
            m_Button_Pin.Click += Button_pin_Click;

            m_PresentationFieldHidden = _ItemView.FindViewById<RelativeLayout>(
                Resource.Id.presentation_field_hidden);

            m_Text_Input_Layout_Hidden = _ItemView.FindViewById<TextInputLayout>(
                Resource.Id.text_input_layout_hidden);

            m_Text_Input_Hidden = _ItemView.FindViewById<EditText>(
                Resource.Id.text_input_hidden);
            m_Text_Input_Hidden.Click += new EventHandler(Presentation_Field_Hidden_Click);

            m_Button_Clear_Hidden = _ItemView.FindViewById<ImageButton>(
                Resource.Id.button_clear_hidden);
            m_Button_Clear_Hidden.Click += new EventHandler(Button_Clear_Hidden_Click);
        }

        /// <summary>
        /// Binds the field.
        /// </summary>
        /// <param name="_Field">The field.</param>
        /// <param name="_Position">The position.</param>
        public void BindField(MobileBase.PresentationFields.FoundationPresentationField _Field, Int32 _Position)
        {
            // The caller must pass a ListableEntityPresentationField. Any other type leaves
            // m_Field null, and the next line then throws.
            m_Field = _Field as MobileBase.PresentationFields.ListableEntityPresentationField;
            m_Position = _Position;

            m_TextLabel.Text = m_Field.Label;

            m_CheckBox.Checked = m_Field.Checked;
            m_CheckBox.Enabled = m_Field.Enabled;

            // Fills m_Field.List before the adapter below is built from it, and
            // Spinner_ItemSelected later indexes the same list.
            m_Field.PopulateItems();

            // A new adapter is made on each bind because a recycled holder may now show a
            // different field.
            ListViewAdapter<MobileBase.Interface.IListableEntity> l_Adapter = new ListViewAdapter<MobileBase.Interface.IListableEntity>(m_Spinner.Context, Resource.Layout.view_spinner_item, m_Field.List, m_Field.AccessibilityContext);
            l_Adapter.SetDropDownViewResource(Resource.Layout.view_spinner_item_open);
            m_Spinner.Adapter = l_Adapter;
            m_Spinner.SetPadding(0, 0, 0, 0);

            m_Spinner.Enabled = !m_Field.ReadOnly;

            //set the spinner accessibility
            m_SpinnerLayout.ContentDescription = global::MobileBase.ElementIdentifiers.Field.ListField.SpinnerOpen(m_Field.AccessibilityContext);

            // The spinner position is the index of Value within List, so Value has to be one of
            // the entries of that list.
            if (m_Field.Value != null)
            {
                var l_SelectedItem = m_Field.Value as MobileBase.Interface.IListableEntity;
                var l_SelectedPosition = m_Field.List.IndexOf(l_SelectedItem);

                m_Spinner.SetSelection(l_SelectedPosition);
            }

            if (String.IsNullOrEmpty(m_Field.GroupLabel))
            {
                m_TextGroupLabel.Visibility = ViewStates.Gone;
            }
            else
            {
                m_TextGroupLabel.Text = m_Field.GroupLabel;
                m_TextGroupLabel.Visibility = ViewStates.Visible;
            }

            if (m_Field.IsCheckable)
            {
                m_CheckBox.Visibility = ViewStates.Visible;
            }
            else
            {
                m_CheckBox.Visibility = ViewStates.Gone;
            }

            // This replaces the assignment made earlier. A read-only field always disables the
            // spinner. Otherwise the spinner is disabled when (IsCheckable && !Checked) ||
            // !Enabled, because && binds tighter than ||. For example, a checkable, unchecked,
            // enabled field gives true || false, so the spinner is disabled.
            if (!m_Field.ReadOnly)
            {
                if (m_Field.IsCheckable && !m_Field.Checked || !m_Field.Enabled)
                {
                    m_Spinner.Enabled = false;
                }
                else
                {
                    m_Spinner.Enabled = true;
                }
            }
            else
            {
                m_Spinner.Enabled = false;
            }

            m_PresentationFieldLayout.Background = this.BackgroundDrawable(m_Field.ReadOnly, m_Field.Enabled);

            // The background is saved only when it is non-null. Binding a second read-only field
            // therefore does not replace the saved drawable with null.
            if (m_Field.ReadOnly)
            {
                if (m_Spinner.Background != null)
                {
                    m_SavedBackground = m_Spinner.Background;
                    m_Spinner.Background = null;
                }
            }
            else if (m_SavedBackground != null)
            {
                m_Spinner.Background = m_SavedBackground;
            }

            // With the input not focusable but still clickable, a tap runs
            // Presentation_Field_Hidden_Click, which toggles the panel instead of opening a
            // keyboard.
            m_Text_Input_Hidden.Focusable = false;
            m_Text_Input_Hidden.Clickable = true;
            m_Text_Input_Hidden.Text = m_Field.PreviousDisplayValue;

            // This must come after the previous-value text is set, because it compares that text
            // with the current selection.
            this.Slideout_Background_ColorChange();

            m_Text_Input_Layout_Hidden.Hint = "Previous Value";
            // Height is the panel's last laid-out height. It stays 0 until the panel has been
            // through layout.
            m_Button_OpenHiddenField.SetMinHeight(m_PresentationFieldHidden.Height);

            // The open button appears only for fields that are not checkable, are checked and are
            // enabled.
            m_Button_OpenHiddenField.Visibility = !m_Field.IsCheckable && m_Field.Checked && m_Field.Enabled ? ViewStates.Visible : ViewStates.Gone;

            // Each bind starts collapsed, because a recycled holder may have been left with its
            // panel open.
            m_PresentationFieldHidden.Visibility = ViewStates.Gone;

            m_PresentationFieldLayout.Visibility = ViewStates.Visible;

            m_Button_Barcode.Visibility = m_Field.ShowBarcode && m_Field.Enabled ? ViewStates.Visible : ViewStates.Gone;
            m_Image_Down.Visibility = m_Field.Enabled ? ViewStates.Visible : ViewStates.Gone;
            m_Button_Pin.Visibility = m_Field.IsPinnable && m_Field.Enabled && !m_Field.ReadOnly ? ViewStates.Visible : ViewStates.Gone;
            m_Button_Pin.SetImageResource(m_Field.IsPinned ? Resource.Drawable.ic_pin_black_36dp : Resource.Drawable.ic_pin_outline_black_36dp);
            // These values match where the pin click animations finish: 0 degrees when pinned and
            // 90 when unpinned.
            m_Button_Pin.Rotation = m_Field.IsPinned ? 0 : 90;

            // This runs last because it reads the chevron and pin visibility set just above.
            SetBarcodeButtonPositionDynamically();
        }

        /// <summary>
        /// Builds new layout params for a 36dp square, which is 72 px at a display density of 2.0.
        /// The button is centred and placed left of the chevron if it is visible, otherwise left of
        /// the pin, otherwise against the parent's end.
        /// </summary>
        private void SetBarcodeButtonPositionDynamically()
        {
            int l_SizeInPixels = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 36, Resources.System.DisplayMetrics);
            RelativeLayout.LayoutParams l_BarcodeLayoutParameters = new RelativeLayout.LayoutParams(l_SizeInPixels, l_SizeInPixels);
            l_BarcodeLayoutParameters.AddRule(LayoutRules.CenterInParent, 1);
            if (m_Image_Down.Visibility == ViewStates.Visible)
            {
                l_BarcodeLayoutParameters.AddRule(LayoutRules.LeftOf, m_Image_Down.Id);
            }
            else if (m_Button_Pin.Visibility == ViewStates.Visible)
            {
                l_BarcodeLayoutParameters.AddRule(LayoutRules.LeftOf, m_Button_Pin.Id);
            }
            else
            {
                l_BarcodeLayoutParameters.AddRule(LayoutRules.AlignParentEnd, 1);
            }
            m_Button_Barcode.LayoutParameters = l_BarcodeLayoutParameters;
        }

        /// <summary>
        /// Buttons the pin click.
        /// </summary>
        /// <param name="_Sender">The sender.</param>
        /// <param name="_EventArgs">The event arguments.</param>
        private void Button_pin_Click(object _Sender, EventArgs _EventArgs)
        {
            // Unpinning calls ClearPin on the field before clearing the flag. Pinning only sets
            // the flag.
            if (m_Field.IsPinned)
            {
                m_Field.ClearPin();
                m_Field.IsPinned = false;

                m_Button_Pin.SetImageResource(Resource.Drawable.ic_pin_outline_black_36dp);
                m_Button_Pin.Rotation = 0;
                // Turns the icon from 0 to 90 degrees, the same end state BindField uses for an
                // unpinned field.
                m_Button_Pin.Animate()
                       .Rotation(90)
                       .SetInterpolator(new Android.Views.Animations.AccelerateDecelerateInterpolator());
            }
            else
            {
                m_Field.IsPinned = true;

                m_Button_Pin.SetImageResource(Resource.Drawable.ic_pin_black_36dp);
                m_Button_Pin.Rotation = 90;
                m_Button_Pin.Animate()
                       .Rotation(0)
                       .SetInterpolator(new Android.Views.Animations.AccelerateDecelerateInterpolator());
            }
        }

        /// <summary>
        /// Handles the CheckedChange event of the Check_Box control.
        /// </summary>
        /// <param name="_Sender">The source of the event.</param>
        /// <param name="_EventArgs">The <see cref="CompoundButton.CheckedChangeEventArgs"/> instance containing the event data.</param>
        private void Check_Box_CheckedChange(object _Sender, EventArgs _EventArgs)
        {
            m_Field.Checked = m_CheckBox.Checked;
            m_Spinner.Enabled = m_CheckBox.Checked;

            // A checked box enables the spinner unless the field is read-only, and an unchecked
            // box always disables it.
            if (m_CheckBox.Checked)
            {
                m_Spinner.Enabled = !m_Field.ReadOnly;
            }
            else
            {
                m_Spinner.Enabled = false;
            }

            // The background follows the spinner's resulting enabled state, not the field's
            // Enabled value.
            m_PresentationFieldLayout.Background = this.BackgroundDrawable(m_Field.ReadOnly, m_Spinner.Enabled);

            // The field is told only after its Checked value and the row's visuals have been
            // updated.
            m_Field.OnCheckBoxChanged();
        }

        /// <summary>
        /// Handles the ItemSelected event of the Spinner control.
        /// </summary>
        /// <param name="_Sender">The source of the event.</param>
        /// <param name="_EventArgs">The <see cref="AdapterView.ItemSelectedEventArgs"/> instance containing the event data.</param>
        private void Spinner_ItemSelected(object _Sender, AdapterView.ItemSelectedEventArgs _EventArgs)
        {
            // The position is valid in m_Field.List because the adapter was built from that list
            // in BindField. The field takes the selection by the item's Code.
            var l_SelectedItem = this.m_Field.List[_EventArgs.Position];
            this.m_Field.SelectItem(l_SelectedItem.Code);

            // A new selection can make the previous value match or differ, so the flag and the
            // button colour are recomputed.
            this.Slideout_Background_ColorChange();
        }

        private void Presentation_Field_Hidden_Click(Object _Sender, EventArgs _EventArgs)
        {
            this.SlideoutAction();
        }

        private void Button_Open_Hidden_Field_Click(Object _Sender, EventArgs _EventArgs)
        {
            // When the previous value equals the current one, the button does nothing.
            if (!this.m_TextIdentical)
            {
                this.SlideoutAction();
            }
        }

        /// <summary>
        /// Clearing and tapping the previous-value text both just toggle the panel, which closes it
        /// when it is open.
        /// </summary>
        private void Button_Clear_Hidden_Click(Object _Sender, EventArgs _EventArgs)
        {
            this.SlideoutAction();
        }

        /// <summary>
        /// To open, the panel is measured with unspecified specs to get its natural width, and its
        /// width is animated from there to the main layout's measured width. The main layout is
        /// hidden when the animation ends. To close, the main layout is shown first and the panel
        /// shrinks from its current width to 0, then it is set to Gone.
        /// </summary>
        private void SlideoutAction()
        {
            if (m_PresentationFieldHidden.Visibility == ViewStates.Gone)
            {
                Int32 l_WidthSpec = View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
                Int32 l_HeightSpec = View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);

                m_PresentationFieldHidden.Measure(l_WidthSpec, l_HeightSpec);

                ValueAnimator l_ValueAnimator = this.SlideAnimator(m_PresentationFieldHidden.MeasuredWidth, m_PresentationFieldLayout.MeasuredWidth);

                m_PresentationFieldHidden.Visibility = ViewStates.Visible;

                l_ValueAnimator.Start();
                l_ValueAnimator.SetDuration(150);

                l_ValueAnimator.AnimationEnd += (_Sender, arg) =>
                {
                    m_PresentationFieldLayout.Visibility = ViewStates.Gone;
                };
            }
            else
            {
                // The width is taken before the main layout becomes visible, so the animation
                // starts from the panel's on-screen width.
                int l_HiddenWidth = m_PresentationFieldHidden.Width;

                m_PresentationFieldLayout.Visibility = ViewStates.Visible;

                ValueAnimator l_ValueAnimator = this.SlideAnimator(l_HiddenWidth, 0); //turn back into a button

                l_ValueAnimator.SetDuration(150);
                l_ValueAnimator.Start();

                l_ValueAnimator.AnimationEnd += (_Sender, arg) =>
                {
                    m_PresentationFieldHidden.Visibility = ViewStates.Gone;
                };
            }
        }

        /// <summary>
        /// MSlideout_Background_ColorChange this instance.
        /// </summary>
        private void Slideout_Background_ColorChange()
        {
            // Compares the previous-value text with the selected entity's DisplayName, or with
            // BlankItemDisplayName when nothing is selected. For example, previous "Red" and
            // selected "Red" give true, and HiddenFieldColor picks the colour for the open button
            // from that flag.
            if (m_Field.Value != null)
            {
                var l_SelectedItem = m_Field.Value as MobileBase.Interface.IListableEntity;

                if (m_Text_Input_Hidden.Text == l_SelectedItem.DisplayName)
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
            else
            {
                if (m_Text_Input_Hidden.Text == m_Field.BlankItemDisplayName)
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
        }

        /// <summary>
        /// Each animation frame writes the current integer into the panel's layout width. Assigning
        /// LayoutParameters back is what makes the view lay itself out again at that width.
        /// </summary>
        private ValueAnimator SlideAnimator(int start, int end)
        {
            ValueAnimator animator = ValueAnimator.OfInt(start, end);

            animator.Update += (object sender, ValueAnimator.AnimatorUpdateEventArgs e) =>
            {
                // setting the current width
                var value = (int)animator.AnimatedValue;

                // getting the instance of the current layout parameters
                var layoutParams = this.m_PresentationFieldHidden.LayoutParameters;
                // setting the width
                layoutParams.Width = value;

                // assigning the values to the layoutParams
                m_PresentationFieldHidden.LayoutParameters = layoutParams;
            };

            return animator;
        }
    }
}
