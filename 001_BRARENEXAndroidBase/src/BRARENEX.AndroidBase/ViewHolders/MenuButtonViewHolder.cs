/*
 * Shows a menu-button presentation field as a tile with an icon, a caption and an optional
 * background colour, and raises ButtonClick with the bound field when the tile is tapped.
 * BindField finds the icon by its drawable resource name. When no colour hex is given, it puts
 * back the default look: it clears the tint on API 26 and later, or restores the background
 * captured in the constructor. With a hex on API 26 and later, a tint list uses that colour when
 * enabled and light gray when disabled. Older versions get a solid colour chosen from the enabled
 * state at bind time.
 */
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using System;
using MobileBase = BRARENEX.MobileBase;

namespace BRARENEX.AndroidBase.ViewHolders
{
    /// <summary>
    /// Menu button view holder.
    /// </summary>
    public class MenuButtonViewHolder : RecyclerView.ViewHolder, IPresentationFieldViewHolder
    {
        /// <summary>
        /// The menu button.
        /// </summary>
        private View m_MenuButton;

        /// <summary>
        /// The icon.
        /// </summary>
        private ImageView m_Icon;

        /// <summary>
        /// The caption.
        /// </summary>
        private TextView m_Caption;

        /// <summary>
        /// The presentation field.
        /// </summary>
        private MobileBase.PresentationFields.MenuButtonPresentationField m_PresentationField;

        /// <summary>
        /// The default background of the menu button.
        /// </summary>
        private Android.Graphics.Drawables.Drawable m_DefaultBackground;

        /// <summary>
        /// Occurs when [button click].
        /// </summary>
        public event EventHandler<MobileBase.PresentationFields.FoundationPresentationField> ButtonClick;

        /// <summary>
        /// Initializes a new instance of the <see cref="MenuButtonViewHolder"/> class.
        /// </summary>
        /// <param name="_ItemView">The item view.</param>
        public MenuButtonViewHolder(View _ItemView) : base(_ItemView)
        {
            m_MenuButton = _ItemView.FindViewById<View>(Resource.Id.menubutton);
            m_MenuButton.Click += M_MenuButton_Click;
            // The original background is captured before any bind changes it, so recycled tiles
            // without a colour can be reset to it.
            m_DefaultBackground = m_MenuButton.Background;
            m_Icon = _ItemView.FindViewById<ImageView>(Resource.Id.image_icon);
            m_Caption = _ItemView.FindViewById<TextView>(Resource.Id.text_caption);
        }

        /// <summary>
        /// Passes the tapped view as sender and the most recently bound field as the argument.
        /// Nothing is raised when no handler is attached.
        /// </summary>
        private void M_MenuButton_Click(object sender, EventArgs e)
        {
            this.ButtonClick?.Invoke(sender, m_PresentationField);
        }

        /// <summary>
        /// Binds the field.
        /// </summary>
        /// <param name="_Field">The field.</param>
        /// <param name="_Position">The position.</param>
        public void BindField(MobileBase.PresentationFields.FoundationPresentationField _Field, Int32 _Position)
        {
            // A direct cast, so any field of another type throws here.
            m_PresentationField = (MobileBase.PresentationFields.MenuButtonPresentationField)_Field;

            m_MenuButton.ContentDescription = global::MobileBase.ElementIdentifiers.Field.Item(_Field.AccessibilityContext);
            m_MenuButton.Enabled = m_PresentationField.Enabled;

            // Looks up the icon among the app's drawables by name. GetIdentifier returns 0 when no
            // drawable has that name.
            int l_ResourceID = m_Icon.Context.Resources.GetIdentifier(m_PresentationField.IconResourceName, "drawable", this.m_Icon.Context.PackageName);

            m_Icon.SetImageResource(l_ResourceID);
            m_Caption.Text = m_PresentationField.Caption;

            // An empty colour resets the look and returns early, so colours from an earlier bind
            // do not carry over to this field.
            if (String.IsNullOrEmpty(m_PresentationField.BackgroundColorHex))
            {
                if ((Int32)Build.VERSION.SdkInt >= 26)
                {
                    m_MenuButton.BackgroundTintList = null;
                }
                else
                {
                    m_MenuButton.Background = m_DefaultBackground;
                }

                return;
            }

            if ((Int32)Build.VERSION.SdkInt >= 26)
            {
                // A ColorStateList uses the first entry whose states match. The enabled state
                // comes first, and the negated attribute matches the disabled state.
                Int32[][] l_ColorStates = new Int32[][]
                {
                    new Int32[] { Android.Resource.Attribute.StateEnabled },
                    new Int32[] { -Android.Resource.Attribute.StateEnabled },
                };

                Int32[] l_BackgroundColors = new Int32[]
                {
                    (Int32)Color.ParseColor(m_PresentationField.BackgroundColorHex),
                    (Int32)Android.Graphics.Color.LightGray
                };

                var l_ColorStateList = new Android.Content.Res.ColorStateList(l_ColorStates, l_BackgroundColors);

                m_MenuButton.BackgroundTintList = l_ColorStateList;

                return;
            }

            // Below API 26 the colour is fixed from Enabled as set in this bind, and it does not
            // follow later changes to Enabled.
            m_MenuButton.SetBackgroundColor(m_MenuButton.Enabled ? Color.ParseColor(m_PresentationField.BackgroundColorHex) : Android.Graphics.Color.LightGray);
        }
    }
}
