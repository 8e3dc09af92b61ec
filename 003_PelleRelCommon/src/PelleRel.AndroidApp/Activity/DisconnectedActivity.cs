/*
 * Shows details of a local data file for an offline import and lets the user enter a password and
 * import it. OnCreate resolves the file name and path from the launch extras, or from a viewed
 * content URI, copying that content into app storage when no local path is found. It then builds a
 * DisconnectedPresenter on those values and fills the views from its display properties. The
 * presenter calls back through the IDisconnectedView members, often from background threads, so
 * most of them marshal onto the UI thread. OnResume and OnPause pair the presenter's fetch-event
 * subscription with the activity's visible lifetime.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Linq;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.TextField;
using BRARENEX.AndroidBase.Helpers;
using PelleRel.AndroidApp.Adapters;
using PelleRel.AndroidApp.Helpers;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Presentation;
using PelleRel.Common.Views;
using Button = Android.Widget.Button;
using EditText = Android.Widget.EditText;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

#pragma warning disable CS1702

namespace PelleRel.AndroidApp.Activity
{
    /// <summary>
    /// Portrait only, with size and orientation changes handled in place rather than by recreating
    /// the activity. The filters let VIEW and SEND intents for file and content URIs reach this
    /// activity. The path patterns carry one entry per count of earlier dots in the path, from none
    /// up to four, each ending in ".micatx". The last filter has no path pattern and any MIME type.
    /// </summary>
    [Android.App.Activity(Label = "PelleRel X", Theme = "@style/AppTheme.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    [IntentFilter(new[] {Intent.ActionView}, Categories = new[] { Intent.CategoryBrowsable, Intent.CategoryDefault }, DataMimeTypes = new[] {"application/octet-stream", "application/micatx"})]
    [IntentFilter(new[] {Intent.ActionView, Intent.ActionSend}, Categories = new[] {Intent.CategoryBrowsable, Intent.CategoryDefault}, DataSchemes = new[] { "file", "content" }, DataPathPatterns =new[] {@".*\..*\..*\..*\..*\.micatx", @".*\..*\..*\..*\.micatx", @".*\..*\..*\.micatx", @".*\..*\.micatx", @".*\.micatx" }, DataHost = "*")]
    [IntentFilter(new[] { Intent.ActionView, Intent.ActionSend }, Categories = new[] { Intent.CategoryBrowsable, Intent.CategoryDefault }, DataSchemes = new[] { "file", "content" }, DataMimeTypes = new[] { "*/*" }, DataPathPatterns = new[] { @".*\..*\..*\..*\..*\.micatx", @".*\..*\..*\..*\.micatx", @".*\..*\..*\.micatx", @".*\..*\.micatx", @".*\.micatx" }, DataHost = "*")]
    [IntentFilter(new[] { Intent.ActionView, Intent.ActionSend }, Categories = new[] { Intent.CategoryBrowsable, Intent.CategoryDefault }, DataSchemes = new[] { "file", "content" }, DataMimeTypes = new[] { "*/*" }, DataHost = "*")]

    public class DisconnectedActivity : AppCompatActivity, IDisconnectedView
    {
        // Built in OnCreate once m_FileName and m_FilePath are final; every handler below relies
        // on it.
        private DisconnectedPresenter m_Presenter;
        // Comes from the "FilePath" extra, or from the viewed URI when that extra is null or
        // empty.
        private string m_FilePath;
        private string m_FileName;

        private Toolbar                 m_Toolbar;
        private TextInputLayout         m_Text_Password_Layout;
        private TextView                m_TextFileName;
        private TextView                m_TextFileSize;
        private TextView                m_TextUserId;
        private TextView                m_TextFileTimeStamp;
        private EditText                m_EditTextPassword;
        private Button                  m_ButtonCancel;
        private Button                  m_ButtonImport;

        // True while the password is shown as plain text; starts false, so the field begins
        // masked.
        private bool                    m_IsShow;
        // Built from the presenter's lists; RefreshFileDetails later replaces them and rebinds.
        private FileListAdapter         m_Adapter;
        private RecyclerView            m_RecyclerView;

        protected override void OnCreate(Bundle _SavedInstanceState)
        {
            base.OnCreate(_SavedInstanceState);

            Log.Debug("DisconnectedActivity OnCreate ");
            
            SetContentView(Resource.Layout.activity_disconnected);

            // LoginActivity.NavigateToFileSettings sets these two extras; a direct VIEW or SEND
            // launch may leave them null.
            m_FileName = Intent!.GetStringExtra("FileName");
            m_FilePath = Intent.GetStringExtra("FilePath");


            // open with pellerel app
            if (Intent.Action == Intent.ActionView && Intent.Scheme == "content")
            {
                var file = Intent.Data;

                // FileHelper turns the content URI into a path string, and MediaHelper takes a
                // name from that path.
                var filePath = FileHelper.GetPath(this, file);
                var fileName = BRARENEX.MobileBase.Media.MediaHelper.GetFileName(filePath);

                // If the resolved path equals, ignoring case, the name taken from it, the URI gave
                // no separate directory part. The content is then copied into the app data folder
                // under that name.
                if (filePath!.Equals(fileName, StringComparison.OrdinalIgnoreCase))
                {
                    // Strips any directory part before the name check below.
                    fileName = System.IO.Path.GetFileName(fileName);
                    // Plain concatenation, so any separator between folder and name must already
                    // be in GetAppDataPath's result. For example, name "a.micatx" becomes that
                    // folder string followed by "a.micatx".
                    filePath = BRARENEX.MobileBase.Media.MediaHelper.GetAppDataPath() + fileName;

                    // Names that are empty, ".", "..", or that contain separators or a NUL are not
                    // copied. filePath still holds the app data location built above.
                    if (IsPlainFileName(fileName))
                    {
                        var inputStream = ContentResolver!.OpenInputStream(file!);
                        var outputStream = System.IO.File.Create(filePath);
                        // Copies in 32 KiB chunks until Read returns 0 at the end of the stream;
                        // each chunk writes only the bytesRead it received.
                        var buffer = new byte[32 * 1024];

                        int bytesRead;
                        var position = 0;

                        while ((bytesRead = inputStream!.Read(buffer, position, buffer.Length)) > 0)
                        {
                            outputStream.Write(buffer, 0, bytesRead);
                        }
                        outputStream.Close();
                        inputStream.Close();
                    }
                }

                // Extras take priority; values taken from the URI only fill a name or path left
                // null or empty.
                if (string.IsNullOrEmpty(m_FileName))
                {
                    m_FileName = fileName;
                }

                if (string.IsNullOrEmpty(m_FilePath))
                {
                    m_FilePath = filePath;
                }
            }


            // Request code 0 ties this check to case 0 in OnRequestPermissionsResult.
            PermissionHelper.HasPermissions(this, Manifest.Permission.ReadExternalStorage, 0);

            // The presenter reads its display strings and lists from the file at these values, so
            // they must be settled before this line.
            m_Presenter = new DisconnectedPresenter(this, m_FileName, m_FilePath);

            m_Toolbar                   = FindViewById<Toolbar>(Resource.Id.toolbar)!;
            m_Toolbar.Title             = "Disconnected Mode";
            m_Toolbar.SetTitleTextColor((int)Color.White);
            SetSupportActionBar(m_Toolbar);
            SupportActionBar!.SetDisplayHomeAsUpEnabled(true);
            
            m_TextFileName          = FindViewById<TextView>(Resource.Id.textFileName)!;
            m_TextFileSize          = FindViewById<TextView>(Resource.Id.textFileSize)!;
            m_TextUserId            = FindViewById<TextView>(Resource.Id.textUserId)!;
            m_TextFileTimeStamp     = FindViewById<TextView>(Resource.Id.textFileTimeStamp)!;
            m_EditTextPassword      = FindViewById<EditText>(Resource.Id.editTextPassword)!;
            m_ButtonCancel          = FindViewById<Button>(Resource.Id.buttonCancel)!;
            m_ButtonImport          = FindViewById<Button>(Resource.Id.buttonImport)!;
            m_Text_Password_Layout  = FindViewById<TextInputLayout>(Resource.Id.text_password_layout)!;

            m_RecyclerView          = FindViewById<RecyclerView>(Resource.Id.recycler_view)!;

            m_TextFileName.Text         = m_Presenter.FileNameDisplay;
            m_TextFileSize.Text         = m_Presenter.FileSizeDisplay;
            m_TextUserId.Text           = m_Presenter.UserIdDisplay;
            m_TextFileTimeStamp.Text    = m_Presenter.FileTimeStampDisplay;
            // The hint text comes from the Labeller table rather than a layout string.
            m_Text_Password_Layout.Hint = Labeller.Get<MainMenuLabels>((int)MainMenuLabels.StationLabelIndex.Password);

            m_EditTextPassword.Touch    += EditTextPasswordOnTouch;
            m_ButtonCancel.Click        += ButtonCancelOnClick;
            m_ButtonImport.Click        += ButtonImportOnClick;

            m_Adapter = new FileListAdapter(m_Presenter.ManifestFileList, m_Presenter.FileMetaDataList, this);

            m_RecyclerView.SetLayoutManager(new LinearLayoutManager(this));
            m_RecyclerView.SetAdapter(m_Adapter);

            // From API 26 a ColorStateList lets the tint follow the button's enabled state:
            // shiftColor when enabled and inactiveShiftColor when disabled. Older versions get a
            // fixed shiftColor whatever the state.
            if ((int)Build.VERSION.SdkInt >= 26)
            {
                // States are matched in order; the negated attribute matches when the view is not
                // enabled.
                int[][] states = {
                    new[] { +Android.Resource.Attribute.StateEnabled },
                    new[] { -Android.Resource.Attribute.StateEnabled }
                };
                int[] colors = {
                    new Android.Graphics.Color(ResourceHelper.GetColor(this, Resource.Color.shiftColor)),
                    new Android.Graphics.Color(ResourceHelper.GetColor(this, Resource.Color.inactiveShiftColor))
                };
                var list = new Android.Content.Res.ColorStateList(states, colors);
                m_ButtonImport.BackgroundTintList = list;

            }
            else
            {
                m_ButtonImport.SetBackgroundColor(ResourceHelper.GetColor(this,Resource.Color.shiftColor));
            }
        }

        // True only for a bare name with no path parts. For example, "data.micatx" passes, while
        // "../x", "a/b" and "" fail.
        private static bool IsPlainFileName(string? _FileName)
        {
            return !string.IsNullOrEmpty(_FileName)
                   && _FileName != "."
                   && _FileName != ".."
                   && _FileName.IndexOfAny(new[] { '/', '\\', '\0' }) < 0;
        }

        // For request 0, a denial asks for the permission again with the same code, so the prompt
        // repeats until it is granted. On a grant the presenter reinitialises, the views refresh
        // and any open custom dialog closes. An empty result array changes nothing.
        public override void OnRequestPermissionsResult(int _RequestCode, string[] _Permissions, Permission[] _GrantResults)
        {
            base.OnRequestPermissionsResult(_RequestCode, _Permissions, _GrantResults);

            switch (_RequestCode)
            {
                case 0:
                {
                    if (_GrantResults.Length > 0 && _GrantResults[0] != Permission.Granted)
                    {
                        PermissionHelper.HasPermissions(this, Manifest.Permission.ReadExternalStorage, 0);
                        return;
                    }

                    if (_GrantResults.Length > 0 && _GrantResults[0] == Permission.Granted)
                    {
                        m_Presenter.ActionReInitialise();
                        RefreshFileDetails();
                        DisplayCustomDialog.DismissDialog();
                    }

                    break;
                }
            }
        }
        
        // Toggles the password between masked and plain when the user lifts a finger on the
        // right-hand compound drawable; any other touch is left unhandled.
        private void EditTextPasswordOnTouch(object? _Sender, View.TouchEventArgs _E)
        {
            Log.Debug("LoginActivity EditTextPasswordOnTouch ");

            // Index 2 of GetCompoundDrawables is the right drawable; with none set, the toggle
            // can't be hit.
            var drawableRight = m_EditTextPassword!.GetCompoundDrawables()[2];

            if (drawableRight == null || _E.Event.Action != MotionEventActions.Up)
            {
                _E.Handled = false;
                return;
            }

            // Counts as a hit when the touch lies within the right padding, which holds the
            // drawable. With Width 600 and TotalPaddingRight 80, X must be at least 520.
            if (_E.Event.GetX() >= (m_EditTextPassword!.Width - m_EditTextPassword.TotalPaddingRight))
            {
                if (!m_IsShow)
                {
                    m_EditTextPassword.SetCompoundDrawablesWithIntrinsicBounds(0, 0, Resource.Drawable.design_ic_visibility, 0);
                    m_EditTextPassword.TransformationMethod = new HideReturnsTransformationMethod();
                    m_IsShow = true;
                }
                else
                {
                    m_EditTextPassword.SetCompoundDrawablesWithIntrinsicBounds(0, 0, Resource.Drawable.design_ic_visibility_off, 0);
                    m_EditTextPassword.TransformationMethod = new PasswordTransformationMethod();
                    m_IsShow = false;
                }
                _E.Handled = true;
            }

            (_Sender as EditText)?.OnTouchEvent(_E.Event);
        }

        // Subscribes here and unsubscribes in OnPause, so fetch events reach the view only while
        // it is in the foreground.
        protected override void OnResume()
        {
            Log.Debug("DisconnectedActivity OnResume ");

            base.OnResume();
            
            m_Presenter.SubscribeFetchEvents();

            // Import starts enabled only when the presenter already knows a user id; selecting a
            // file or ImportButtonState can change this later.
            m_ButtonImport.Enabled = !string.IsNullOrEmpty(m_Presenter.UserId);
        }

        protected override void OnPause()
        {
            base.OnPause();
            
            m_Presenter.UnSubscribeFetchEvents();
        }

        // The base call runs first, then the presenter is told the user cancelled.
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            
            m_Presenter.ActionCancel();
        }

        public override bool OnCreateOptionsMenu(IMenu? _Menu)
        {
            MenuInflater!.Inflate(Resource.Menu.menu_disconnected_sync, _Menu);
            return base.OnCreateOptionsMenu(_Menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem _Item)
        {
            Log.Debug("LoginActivity OnOptionsItemSelected ");

            switch (_Item.ItemId)
            {
                case Resource.Id.action_select:
                    // File selection runs on the thread pool. Only a true result enables Import,
                    // and that change goes back to the UI thread; false leaves the button as it
                    // is.
                    Task.Run(async () =>
                    {
                        var status = await m_Presenter.ActionSelectFile();

                        if (status)
                        {
                            RunOnUiThread(() =>
                            {
                                m_ButtonImport.Enabled = true;
                            });
                        }
                    });
                    break;

                // The toolbar's up arrow cancels the same way as the Cancel button, except that no
                // result code is set.
                case Android.Resource.Id.Home:
                    m_Presenter.ActionCancel();
                    break;
            }

            // Both cases fall through to the base call, so its return value is what the menu
            // framework sees.
            return base.OnOptionsItemSelected(_Item);
        }

        private void ButtonImportOnClick(object? _Sender, EventArgs _E)
        {
            Log.Debug("DisconnectedActivity ButtonImportOnClick ");

            // The call is not awaited, so the click handler returns at once.
            m_Presenter.ActionImportAsync(m_EditTextPassword!.Text);
        }

        private void ButtonCancelOnClick(object? _Sender, EventArgs _E)
        {
            Log.Debug("DisconnectedActivity ButtonCancelOnClick ");
            
            // The Canceled result is set before the presenter acts, so it is in place if the
            // presenter finishes the activity.
            SetResult(Result.Canceled);
            m_Presenter.ActionCancel();
        }

        public void ShowMessage(string _Message)
        {
            Log.Debug($"DisconnectedActivity ShowMessage. Message - {_Message} ");
            

            // Posted to the UI thread because the presenter may call this from a background task,
            // such as the one started for action_select.
            RunOnUiThread(() => { SnackBar.ShowSnackBar(m_EditTextPassword!, _Message, 0); });
        }
        
        public void ShowWaitingProgressDialog(string _Message)
        {
            Log.Debug($"DisconnectedActivity ShowWaitingProgressDialog. Message - {_Message} ");
            
            // Opens the progress popup if it is hidden, or else replaces its text, so repeated
            // calls reuse one popup.
            RunOnUiThread(() =>
            {
                if (!ProgressPopupDialog.IsShowing)
                {
                    ProgressPopupDialog.Show(this, _Message);
                }
                else
                {
                    ProgressPopupDialog.Update(_Message);
                }
            });
        }

        public void DismissWaitingProgressDialog()
        {
            Log.Debug("DisconnectedActivity DismissWaitingProgressDialog ");

            RunOnUiThread(()=> { ProgressPopupDialog.Dismiss(); });
        }

        public void NotifyComplete()
        {
            // Closes this activity; any result set earlier, such as Canceled, goes back to the
            // caller.
            Finish();
        }

        // If no custom dialog is open, shows one and returns its result. If one is already open,
        // appends the message to it and returns true at once without waiting for the user.
        public async Task<bool> NotifyShowDialogAsync(string _DialogTitle, string _DialogMessage, string _DialogPositiveButtonLabel, string _DialogNegativeButtonLabel, MobileBase.IconType _IconType)
        {
            if (!DisplayCustomDialog.IsShowing)
            {
                var result = await DisplayCustomDialog.Show(this, _DialogTitle, _DialogMessage, _DialogPositiveButtonLabel, _DialogNegativeButtonLabel, _IconType, false, "");

                if (result)
                {
                    return true;
                }
            }
            else 
            {
                DisplayCustomDialog.AddToMessage(_DialogMessage);
                return true;
            }

            return false;
        }
        public void ShowPasswordError(string _Error)
        {
            RunOnUiThread(() =>
            {
                m_EditTextPassword.Error = _Error;
            });
        }

        // Re-reads every display string and both lists from the presenter, then rebinds the whole
        // list. It is posted to the UI thread because the permission callback and the presenter
        // both call it.
        public void RefreshFileDetails()
        {
            RunOnUiThread(() =>
            {
                m_TextFileName.Text = m_Presenter.FileNameDisplay;
                m_TextFileSize.Text = m_Presenter.FileSizeDisplay;
                m_TextUserId.Text   = m_Presenter.UserIdDisplay;
                m_TextFileTimeStamp.Text = m_Presenter.FileTimeStampDisplay;

                m_Adapter.m_FilesList = m_Presenter.ManifestFileList;
                m_Adapter.m_FilesMetaDataList = m_Presenter.FileMetaDataList;
                m_Adapter.NotifyDataSetChanged();

            });
        }

        // Treats the input as a URI string and resolves it through FileHelper, the same way
        // OnCreate resolves a viewed file.
        public string ResolvePath(string _FilePath)
        {
            var filePath = FileHelper.GetPath(this, Android.Net.Uri.Parse(_FilePath));

            return filePath;
        }

        public void ImportButtonState(bool _IsEnabled)
        {
            RunOnUiThread(()=> { m_ButtonImport.Enabled = _IsEnabled; });
        }
    }
}
