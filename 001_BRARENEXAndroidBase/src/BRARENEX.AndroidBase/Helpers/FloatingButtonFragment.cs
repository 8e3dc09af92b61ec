using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.Core.Content;
using Google.Android.Material.FloatingActionButton;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace BRARENEX.AndroidBase.Helpers
{
    /// <summary>
    /// Hosts a main floating button and three small action buttons inflated from speed_dial. In
    /// speed-dial mode the main button toggles the dial container instead of raising
    /// ClickFloatingButton.
    /// </summary>
    public class FloatingButtonFragment : Fragment
    {
        #region Global Members
        #region Properties
        /// <summary>
        /// Gets or sets a value indicating whether this instance is speed dial.
        /// </summary>
        /// <value><c>true</c> if this instance is speed dial; otherwise, <c>false</c>.</value>
        public bool IsSpeedDial { get; set; }
        #endregion

        #region Local Members
        /// <summary>
        /// The m floating action button
        /// </summary>
        private FloatingActionButton m_FloatingActionButton;
        /// <summary>
        /// The m view
        /// </summary>
        private View m_View;
        /// <summary>
        /// The floating action button icon
        /// </summary>
        private readonly int FloatingActionButtonIcon;
        /// <summary>
        /// The fab action1 icon
        /// </summary>
        private readonly int FabAction1Icon;
        /// <summary>
        /// The fab action2 icon
        /// </summary>
        private readonly int FabAction2Icon;
        /// <summary>
        /// The fab action3 icon
        /// </summary>
        private readonly int FabAction3Icon;
        /// <summary>
        /// The m color
        /// </summary>
        private readonly int m_Color;
        /// <summary>
        /// The m context
        /// </summary>
        private Context m_Context;
        /// <summary>
        /// The fab dial container
        /// </summary>
        public LinearLayout FabDialContainer;
        /// <summary>
        /// The m fab action1
        /// </summary>
        private FloatingActionButton m_FabAction1;
        /// <summary>
        /// The m fab action2
        /// </summary>
        private FloatingActionButton m_FabAction2;
        /// <summary>
        /// The m fab action3
        /// </summary>
        private FloatingActionButton m_FabAction3;
        /// <summary>
        /// The is speed dial visible
        /// </summary>
        private bool IsSpeedDialVisible;
        #endregion
        #endregion
        #region Events
        /// <summary>
        /// Occurs when [click floating button].
        /// </summary>
        public event EventHandler ClickFloatingButton;
        /// <summary>
        /// Occurs when [click floating action1 button].
        /// </summary>
        public event EventHandler ClickFloatingAction1Button;
        /// <summary>
        /// Occurs when [click floating action2 button].
        /// </summary>
        public event EventHandler ClickFloatingAction2Button;
        /// <summary>
        /// Occurs when [click floating action3 button].
        /// </summary>
        public event EventHandler ClickFloatingAction3Button;
        #endregion
        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="FloatingButtonFragment"/> class.
        /// </summary>
        public FloatingButtonFragment()
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="FloatingButtonFragment"/> class.
        /// </summary>
        /// <param name="_Context">The context.</param>
        /// <param name="_ColorResourceId">The color resource id.</param>
        /// <param name="_Icon">The icon.</param>
        public FloatingButtonFragment(int _Icon, int _ColorResourceId, Context _Context)
        {

            // This constructor leaves the three action icons at 0, so OnStart hides all three
            // action buttons.
            FloatingActionButtonIcon = _Icon;
            // The color is resolved once here, so _Context must be non-null at construction.
            m_Color = ContextCompat.GetColor(_Context, _ColorResourceId);
            m_Context = _Context;
            IsSpeedDial = false;

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="FloatingButtonFragment"/> class.
        /// </summary>
        /// <param name="_FloatingActionButtonIcon">The floating action button icon.</param>
        /// <param name="_FabAction1Icon">The fab action1 icon.</param>
        /// <param name="_FabAction2Icon">The fab action2 icon.</param>
        /// <param name="_FabAction3Icon">The fab action3 icon.</param>
        /// <param name="_Context">The context.</param>
        /// <param name="_IsSpeedDial">if set to <c>true</c> [is speed dial].</param>
        /// <param name="_ColorResourceId">The color resource id.</param>
        public FloatingButtonFragment(int _FloatingActionButtonIcon, int _FabAction1Icon, int _FabAction2Icon, int _FabAction3Icon, Context _Context, bool _IsSpeedDial, int _ColorResourceId)
        {

            FloatingActionButtonIcon = _FloatingActionButtonIcon;
            FabAction1Icon = _FabAction1Icon;
            FabAction2Icon = _FabAction2Icon;
            FabAction3Icon = _FabAction3Icon;
            m_Context = _Context;
            IsSpeedDial = _IsSpeedDial;
            // A resolved color of 0 makes OnStart skip the tint. This also happens for a fully
            // transparent color.
            m_Color = ContextCompat.GetColor(_Context, _ColorResourceId);
        }
        #endregion



        #region Flow
        /// <summary>
        /// Called when [create].
        /// </summary>
        /// <param name="savedInstanceState">State of the saved instance.</param>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Called when [create view].
        /// </summary>
        /// <param name="_Inflater">The inflater.</param>
        /// <param name="_Container">The container.</param>
        /// <param name="_SavedInstanceState">State of the saved instance.</param>
        /// <returns>View.</returns>
        public override View OnCreateView(LayoutInflater _Inflater, ViewGroup _Container, Bundle _SavedInstanceState)
        {
            // The view is inflated without being attached; the fragment manager adds it to
            // _Container.
            m_View = _Inflater.Inflate(Resource.Layout.speed_dial, _Container, false);

            // Each of these ids must exist in speed_dial. Otherwise FindViewById returns null and
            // the following Click subscription throws.
            FabDialContainer = m_View.FindViewById<LinearLayout>(Resource.Id.dial);

            m_FloatingActionButton = m_View.FindViewById<FloatingActionButton>(Resource.Id.fab);

            // Handlers are attached to the buttons of the view inflated in this call, so a
            // recreated view gets its own subscriptions.
            m_FloatingActionButton.Click += M_FloatingActionButton_Click;

            m_FabAction1 = m_View.FindViewById<FloatingActionButton>(Resource.Id.fabchild1);

            m_FabAction1.Click += FabAction1_Click;

            m_FabAction2 = m_View.FindViewById<FloatingActionButton>(Resource.Id.fabchild2);

            m_FabAction2.Click += FabAction2_Click;

            m_FabAction3 = m_View.FindViewById<FloatingActionButton>(Resource.Id.fabchild3);

            m_FabAction3.Click += FabAction3_Click;

            return m_View;
        }

        /// <summary>
        /// Handles the Click event of the M_FloatingActionButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void M_FloatingActionButton_Click(object sender, EventArgs e)
        {

            // In speed-dial mode ClickFloatingButton is never raised.
            if (IsSpeedDial)
            {
                // IsSpeedDialVisible starts false, so the first click makes the container visible.
                // Hiding uses Invisible, so the container keeps its layout space.
                FabDialContainer.Visibility = IsSpeedDialVisible == true ? ViewStates.Invisible : ViewStates.Visible;

                // Toggle boolean value
                IsSpeedDialVisible = !IsSpeedDialVisible;
            }
            else if (ClickFloatingButton != null)
                ClickFloatingButton.Invoke(sender, e);

        }

        /// <summary>
        /// Handles the Click event of the FabAction3 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void FabAction3_Click(object sender, EventArgs e)
        {

            // With no subscribers the click is ignored. The same applies to the other two action
            // handlers.
            if (ClickFloatingAction3Button != null)
                ClickFloatingAction3Button.Invoke(sender, e);

        }

        /// <summary>
        /// Handles the Click event of the FabAction2 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void FabAction2_Click(object sender, EventArgs e)
        {

            if (ClickFloatingAction2Button != null)
                ClickFloatingAction2Button.Invoke(sender, e);

        }

        /// <summary>
        /// Handles the Click event of the FabAction1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void FabAction1_Click(object sender, EventArgs e)
        {

            if (ClickFloatingAction1Button != null)
                ClickFloatingAction1Button.Invoke(sender, e);

        }

        /// <summary>
        /// Called when [start].
        /// </summary>
        public override void OnStart()
        {
            // This runs after OnCreateView, so the button fields are set. An icon id of 0 means no
            // action, and that button is removed from the layout with Gone.
            if (FabAction1Icon != 0)
                SetSmallButton1Icon(FabAction1Icon);
            else
                m_FabAction1.Visibility = ViewStates.Gone;

            if (FabAction2Icon != 0)
                SetSmallButton2Icon(FabAction2Icon);
            else
                m_FabAction2.Visibility = ViewStates.Gone;

            if (FabAction3Icon != 0)
                SetSmallButton3Icon(FabAction3Icon);
            else
                m_FabAction3.Visibility = ViewStates.Gone;

            // A color of 0 means no tint is applied.
            if (m_Color != 0)
                SetButtonBackgroundTint(m_Color);

            if (FloatingActionButtonIcon != 0)
                SetButtonIcon(FloatingActionButtonIcon);

            // The base call comes after the buttons are configured.
            base.OnStart();
        }
        #endregion

        #region Icon Setters
        /// <summary>
        /// Sets the button icon.
        /// </summary>
        /// <param name="_Icon">The icon.</param>
        public void SetButtonIcon(int _Icon)
        {
            // The null-conditional makes calls before OnCreateView do nothing. The icon is not
            // stored, so a later OnStart shows only the icon passed to the constructor.
            m_FloatingActionButton?.SetImageResource(_Icon);
        }
        /// <summary>
        /// Sets the small button1 icon.
        /// </summary>
        /// <param name="_Icon">The icon.</param>
        public void SetSmallButton1Icon(int _Icon)
        {
            m_FabAction1?.SetImageResource(_Icon);
        }
        /// <summary>
        /// Sets the small button2 icon.
        /// </summary>
        /// <param name="_Icon">The icon.</param>
        public void SetSmallButton2Icon(int _Icon)
        {
            m_FabAction2?.SetImageResource(_Icon);
        }
        /// <summary>
        /// Sets the small button3 icon.
        /// </summary>
        /// <param name="_Icon">The icon.</param>
        public void SetSmallButton3Icon(int _Icon)
        {
            m_FabAction3?.SetImageResource(_Icon);
        }
        #endregion
        #region Icon Color Setters
        /// <summary>
        /// Sets the button background tint.
        /// </summary>
        /// <param name="_Color">Color of the int.</param>
        public void SetButtonBackgroundTint(int _Color)
        {
            // The tint list specifies only the enabled state.
            int[] enabledState = { Android.Resource.Attribute.StateEnabled };

            int[][] statesList = new int[][] { enabledState };

            int[] colorList = { _Color };
            ColorStateList tintList = new ColorStateList(statesList, colorList);
            // API 21 and above use the platform tint property, and older versions use the support
            // property. Unlike the other setters there is no null check, so this must not be
            // called before OnCreateView.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 21)
                m_FloatingActionButton.BackgroundTintList = tintList;
            else
                m_FloatingActionButton.SupportBackgroundTintList = tintList;

        }

        /// <summary>
        /// Sets the color of the button icon.
        /// </summary>
        /// <param name="_Color">Color of the int.</param>
        public void SetButtonIconColorFilter(int _Color)
        {
            // _Color is read as a packed ARGB value.
            m_FloatingActionButton?.SetColorFilter(new Android.Graphics.Color(_Color));
        }


        #endregion
        #region Button Visibility
        /// <summary>
        /// Sets the button visibility.
        /// </summary>
        /// <param name="_Visibility">The visibility.</param>
        public void SetButtonVisibility(ViewStates _Visibility)
        {
            m_FloatingActionButton?.SetVisibility(_Visibility);
        }
        /// <summary>
        /// Sets the fab action1 button visibility.
        /// </summary>
        /// <param name="_Visibility">The visibility.</param>
        public void SetFabAction1ButtonVisibility(ViewStates _Visibility)
        {
            // Ignored until OnCreateView has assigned the button. The same holds for actions 2 and
            // 3.
            if (m_FabAction1 != null)
                m_FabAction1.Visibility = _Visibility;
        }
        /// <summary>
        /// Sets the fab action2 button visibility.
        /// </summary>
        /// <param name="_Visibility">The visibility.</param>
        public void SetFabAction2ButtonVisibility(ViewStates _Visibility)
        {
            if (m_FabAction2 != null)
                m_FabAction2.Visibility = _Visibility;
        }
        /// <summary>
        /// Sets the fab action3 button visibility.
        /// </summary>
        /// <param name="_Visibility">The visibility.</param>
        public void SetFabAction3ButtonVisibility(ViewStates _Visibility)
        {
            if (m_FabAction3 != null)
                m_FabAction3.Visibility = _Visibility;
        }
        #endregion

    }
}
