/*
 * Runs the sign-in screen: it takes a user id and password, checks that both are present, and
 * keeps a progress popup up while LoginPresenter logs in. The presenter answers through the
 * ILoginView members, which either finish the activity or show the failure message. A separate
 * button starts the presenter's offline import, and NavigateToFileSettings opens
 * DisconnectedActivity with the file name and path extras that its OnCreate reads. Back must be
 * pressed twice in a row to leave for the home screen.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using Google.Android.Material.Snackbar;
using Google.Android.Material.TextField;
using BRARENEX.AndroidBase.Helpers;
using PelleRel.Common;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Presentation;
using PelleRel.Common.Settings;
using PelleRel.Common.Views;
using System.Timers;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace PelleRel.AndroidApp.Activity
{
    /// <summary>
    /// The parent meta-data names MainActivity as the up-navigation target.
    /// </summary>
    [Android.App.Activity(Label = "", Theme = "@style/AppTheme.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait)]
    [MetaData("android.support.PARENT_ACTIVITY", Value = ".MainActivity")]
    public class LoginActivity : AppCompatActivity, ILoginView
    {
        private LoginPresenter                  m_Presenter;
        private TextInputLayout                 m_Text_Username_Layout;
        private TextInputLayout                 m_Text_Password_Layout;
        private AutoCompleteTextView            m_Text_Username;
        private EditText                        m_Text_Password;
        private TextView                        m_Text_Message;
        private TextView                        m_Toolbar_Title;
        private Button                          m_Button_Login;
        private ImageButton                     m_ImageButton_DisconnectedSync;

        /// <summary>
        /// Set by the first back press and cleared in OnResume; the next press while it is set
        /// sends the user to the home screen.
        /// </summary>
        private bool                            m_BackPressed;
        /// <summary>
        /// True while the password is shown as plain text; starts false, so the field is masked.
        /// </summary>
        private bool                            IsShow = false;

        protected override void OnCreate(Bundle? _SavedInstanceState)
        {
            base.OnCreate(_SavedInstanceState);

            Log.Debug("LoginActivity OnCreate ");
            
            // Replaces the default window transition with a fade.
            OverridePendingTransition(Resource.Animation.fade_in, Resource.Animation.fade_out);

            // Created before the views because GetUsers, AppVersion and ServerVersion feed them
            // below.
            m_Presenter = new LoginPresenter(this);

            SetContentView(Resource.Layout.activity_login);

            var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar)!;

            toolbar.SetTitle(Resource.String.app_name);
            SetSupportActionBar(toolbar);

            m_Text_Username     = FindViewById<AutoCompleteTextView>(Resource.Id.username)!;
            m_Text_Password     = FindViewById<EditText>(Resource.Id.password)!;
            m_Text_Message      = FindViewById<TextView>(Resource.Id.message)!;
            m_Button_Login      = FindViewById<Button>(Resource.Id.signin_button)!;
            m_ImageButton_DisconnectedSync = FindViewById<ImageButton>(Resource.Id.imageButton_disconnectedSync)!;
            m_Toolbar_Title     = FindViewById<TextView>(Resource.Id.toolbar_title)!;

            m_Text_Username_Layout  = FindViewById<TextInputLayout>(Resource.Id.text_username_layout)!;
            m_Text_Password_Layout  = FindViewById<TextInputLayout>(Resource.Id.text_password_layout)!;

            m_Toolbar_Title.Visibility              = ViewStates.Invisible;
            m_Text_Username_Layout.Hint             = Labeller.Get<MainMenuLabels>((int)MainMenuLabels.StationLabelIndex.UserId);
            m_Text_Password_Layout.Hint             = Labeller.Get<MainMenuLabels>((int)MainMenuLabels.StationLabelIndex.Password);
            m_Text_Message.Text                     = Labeller.Get<MainMenuLabels>((int)MainMenuLabels.StationLabelIndex.MessageEnterYourUserIdPassword);
            m_Button_Login.Text                     = Labeller.Get<MainMenuLabels>((int)MainMenuLabels.StationLabelIndex.SignIn);

            // Suggests user ids from the presenter's list as the user types.
            var usernameAdapter                     = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleListItem1, m_Presenter.GetUsers());
            m_Text_Username.Adapter                 = usernameAdapter;

            m_ImageButton_DisconnectedSync.Click    += ImageButton_DisconnectedSyncOnClick;

            // Checks the user id first, so only one error shows at a time. The login runs only
            // when both fields are non-empty.
            m_Button_Login.Click += async (_Sender, _E) =>
            {
                // Clears any earlier failure message before the new attempt.
                m_Text_Message.Text = string.Empty;

                if (string.IsNullOrEmpty(m_Text_Username.Text))
                {
                    m_Text_Username.Error           = Labeller.Get<MainMenuLabels>((int)MainMenuLabels.StationLabelIndex.InvalidCheckUserId);
                }
                else if (string.IsNullOrEmpty(m_Text_Password.Text))
                {
                    m_Text_Password.Error           = Labeller.Get<MainMenuLabels>((int)MainMenuLabels.StationLabelIndex.InvalidCheckPassword);
                }
                else
                {
                    RunOnUiThread(() => ProgressPopupDialog.Show(this, Labeller.Get<MainMenuLabels>((int)MainMenuLabels.StationLabelIndex.SigningIn)));
                    try
                    {
                        await m_Presenter.ActionLogin(m_Text_Username.Text!, m_Text_Password.Text!);
                    }
                    finally
                    {
                        // The finally block closes the popup even if ActionLogin throws.
                        // NotifyLoginSuccess and NotifyAuthenticationFailed also dismiss it, so
                        // Dismiss may run more than once.
                        RunOnUiThread(() => ProgressPopupDialog.Dismiss());
                    }
                }
            };

            // Prefills the last known user id; with the demo host, OnResume overwrites it with the
            // demo credentials.
            if (!string.IsNullOrEmpty(ApplicationState.UserID))
            {
                m_Text_Username.Text            = ApplicationState.UserID;
            }

            m_Text_Message.Text                 = string.Empty;
            m_Text_Password.Touch               += Text_Password_Touch;

            var appVersion                      = FindViewById<TextView>(Resource.Id.appVersion)!;
            appVersion.Text                     = m_Presenter.AppVersion;

            var serverVersion                   = FindViewById<TextView>(Resource.Id.serverVersion)!;
            serverVersion.Text                  = m_Presenter.ServerVersion;
            // Hides the server version row when the presenter has no value for it.
            if (string.IsNullOrEmpty(m_Presenter.ServerVersion) )
            {
                serverVersion.Visibility        = ViewStates.Gone;
            }


        }

        private async void ImageButton_DisconnectedSyncOnClick(object? _Sender, EventArgs _E)
        {
            await m_Presenter.ActionInitialiseImport();
        }

        /// <summary>
        /// Same toggle as in DisconnectedActivity: a finger lifted over the right-hand drawable
        /// swaps the masked and plain views, and the event is still passed on to the field.
        /// </summary>
        private void Text_Password_Touch(object? _Sender, View.TouchEventArgs _E)
        {
            Log.Debug("LoginActivity Text_Password_Touch ");

            var drawableRight = m_Text_Password!.GetCompoundDrawables()[2];

            if (drawableRight == null || _E.Event.Action != MotionEventActions.Up)
            {
                _E.Handled = false;
                return;
            }

            // A touch counts as a hit when X is at least Width minus TotalPaddingRight, the strip
            // that holds the drawable.
            if (_E.Event.GetX() >= (m_Text_Password!.Width - m_Text_Password.TotalPaddingRight))
            {
                if (!IsShow)
                {
                    m_Text_Password.SetCompoundDrawablesWithIntrinsicBounds(0, 0, Resource.Drawable.design_ic_visibility, 0);
                    m_Text_Password.TransformationMethod = new HideReturnsTransformationMethod();
                    IsShow = true;
                }
                else
                {
                    m_Text_Password.SetCompoundDrawablesWithIntrinsicBounds(0, 0, Resource.Drawable.design_ic_visibility_off, 0);
                    m_Text_Password.TransformationMethod = new PasswordTransformationMethod();
                    IsShow = false;
                }
                _E.Handled = true;
            }
        
            (_Sender as EditText)?.OnTouchEvent(_E.Event);
        }

        protected override void OnResume()
        {
            base.OnResume();
            
            Log.Debug("LoginActivity OnResume ");

            // Visibility is re-read on every resume, so a settings change made elsewhere shows on
            // return.
            m_ImageButton_DisconnectedSync.Visibility = m_Presenter.IsDisconnectedSync ? ViewStates.Visible : ViewStates.Gone;

            // Resetting here means two presses only exit when both happen during one stay in the
            // foreground.
            m_BackPressed = false;

            // When the host is the demo URL, both fields are filled with the demo credentials and
            // the message says so. Otherwise the message is cleared.
            if (AppSettings.Instance.Host == AppSettings.DemoUrl)
            {
                m_Text_Username!.Text = AppSettings.DemoUsername;
                m_Text_Password!.Text = AppSettings.DemoPassword;
                m_Text_Message.Text = "Using Demo Server";
            }
            else
            {
                m_Text_Message!.Text = string.Empty;
            }
        }

        public override bool OnCreateOptionsMenu(IMenu? _Menu)
        {
            MenuInflater!.Inflate(Resource.Menu.menu_login, _Menu);
            return base.OnCreateOptionsMenu(_Menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem _Item)
        {
            Log.Debug("LoginActivity OnOptionsItemSelected ");

            switch (_Item.ItemId)
            {
                case Resource.Id.settings_option:
                    m_Presenter.ActionSettingsOptionsSelected();
                    break;
            }
            
            return base.OnOptionsItemSelected(_Item);
        }

        public override void OnBackPressed()
        {
            Log.Debug("LoginActivity OnBackPressed ");

            // Starts the launcher home screen as a new task; this activity is not finished, only
            // moved to the background.
            if (m_BackPressed)
            {
                var intent = new Intent(Intent.ActionMain);
                intent.AddCategory(Intent.CategoryHome);
                intent.SetFlags(ActivityFlags.NewTask);
                StartActivity(intent);
            }
            else
            {
                // The first press only sets the flag and lets the presenter show its message.
                m_BackPressed = true;
 
                RunOnUiThread(()=>{
                    m_Presenter.ActionShowBackPressedMessage();
                });
            }
        }

        /// <summary>
        /// Dismisses the popup before Finish, returning to whichever activity opened this one.
        /// </summary>
        void ILoginView.NotifyLoginSuccess()
        {
            Log.Debug("LoginActivity NotifyLoginSuccess ");

            RunOnUiThread(() => { ProgressPopupDialog.Dismiss(); });
            
            Finish();
        }

        /// <summary>
        /// Posted to the UI thread so the popup closes and the message appears together.
        /// </summary>
        void ILoginView.NotifyAuthenticationFailed(string _Operation, string _Message)
        {
            Log.Debug($"LoginActivity NotifyAuthenticationFailed {_Message} ");

            RunOnUiThread(() =>
            {
                ProgressPopupDialog.Dismiss();
                m_Text_Message.Text = _Message;
            });
        }

        void ILoginView.NavigateToSettings()
        {
            Log.Debug("LoginActivity NavigateToSettings ");

            var intent = new Intent(this, typeof(SettingsActivity));
            StartActivity(intent);
        }

        public void NavigateToFileSettings(string _FileName, string _FilePath)
        {
            Log.Debug("LoginActivity NavigateToFileSettings ");

            // The path is resolved here through FileHelper, so DisconnectedActivity receives a
            // file path rather than a URI string in its "FilePath" extra.
            var testFile = FileHelper.GetPath(this,Android.Net.Uri.Parse(_FilePath));
            
            var intent = new Intent(this, typeof(DisconnectedActivity));
            intent.PutExtra("FileName", _FileName);
            intent.PutExtra("FilePath", testFile);
            // Passes read and write grants for any URI in the intent to the started activity.
            intent.SetFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.GrantWriteUriPermission);
            StartActivity(intent);
        }

        public void ShowSnackBar(string _Message)
        {
            Log.Debug("LoginActivity - ShowSnackBar. Message=" + _Message);

            // Anchored to the login button and shown for the long duration.
            SnackBar.ShowSnackBar(m_Button_Login, _Message, Snackbar.LengthLong);

        }
    }
}
