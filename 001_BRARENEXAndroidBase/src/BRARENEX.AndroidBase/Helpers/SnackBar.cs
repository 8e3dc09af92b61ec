/*
 * Shows Material snackbars anchored to a given view, storing the latest one in a static field.
 * ShowSnackBar uses the caller's duration and lets the message wrap over several lines.
 * ShowSnackBarWithAction shows an indefinite snackbar with an action button, styled with a
 * color-resource background, a white 16-size message and bold white 20-size action text.
 */
using Android.App;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;

namespace BRARENEX.AndroidBase.Helpers {

    public static class SnackBar {

        /// <summary>
        /// Its current handlers are passed to the action when ShowSnackBarWithAction runs, so
        /// subscribe before calling it; the handler receives the clicked view.
        /// </summary>
        public static event Action<View> SnackbarActionClick;

        //--------------- FIELDS ---------------//

        private static Google.Android.Material.Snackbar.Snackbar m_SnackBar;

        //--------------- FUNCTIONS ---------------//

        /// <summary>
        /// Shows the SnackBar. Use Snackbar.LengthIndefinite to show the snackbar until it is run again (Progress SnackBar Example)
        /// </summary>
        public static void ShowSnackBar(View _View, string _Message, int _SnackBarDuration = Google.Android.Material.Snackbar.Snackbar.LengthShort) {

            m_SnackBar = Google.Android.Material.Snackbar.Snackbar.Make(_View, _Message, _SnackBarDuration);

            // The snackbar's root view is cast to SnackbarLayout so its inner message and action
            // views can be found by the library's ids.
            Google.Android.Material.Snackbar.Snackbar.SnackbarLayout l_Layout = m_SnackBar.View as Google.Android.Material.Snackbar.Snackbar.SnackbarLayout;

            // Turning off single-line mode lets long messages wrap instead of being cut to one
            // line.
            l_Layout?.FindViewById<TextView>(Resource.Id.snackbar_text).SetSingleLine(false);

            m_SnackBar.Show();
        }

        /// <summary>
        /// Shows the SnackBar with an action button until it is dismissed.
        /// </summary>
        public static void ShowSnackBarWithAction(View _View, string _Message, string _ActionText) {

            m_SnackBar = Google.Android.Material.Snackbar.Snackbar.Make(_View, _Message, Google.Android.Material.Snackbar.BaseTransientBottomBar.LengthIndefinite);

            m_SnackBar.SetAction(_ActionText, SnackbarActionClick);

            Google.Android.Material.Snackbar.Snackbar.SnackbarLayout l_Layout = m_SnackBar.View as Google.Android.Material.Snackbar.Snackbar.SnackbarLayout;

            // The background is taken from this app's color resource and replaces the library's
            // default.
            l_Layout.Background = _View.Resources.GetDrawable(Resource.Color.colorGarveviaDarkBlue);

            TextView snackbarText = l_Layout?.FindViewById<TextView>(Resource.Id.snackbar_text);
            snackbarText.SetSingleLine(false);
            snackbarText.TextSize = 16;
            snackbarText.SetTextColor(Color.White);

            Button button = l_Layout?.FindViewById<Button>(Resource.Id.snackbar_action);
            button.SetTypeface(button.Typeface, TypefaceStyle.Bold);
            button.TextSize = 20;
            button.SetTextColor(Color.White);
           
            m_SnackBar.Show();
        }
    }
}
