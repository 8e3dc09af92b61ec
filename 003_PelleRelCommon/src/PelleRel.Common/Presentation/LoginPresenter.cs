/*
 * Drives the login screen: it trims the credentials, passes them to a LoginManager, and turns the
 * boolean result or any thrown exception into either a success notification or a titled failure
 * message on the view. It also lists the IDs of users stored in the local Realm, lets the user
 * pick a file to import, and builds version strings from app settings and the platform.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Essentials;

using PelleRel.Common.Views;
using PelleRel.Common.Exceptions;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Settings;
using PelleRel.Common.Sync;

using Realms;
using BRARENEX.MobileBase.Media;

namespace PelleRel.Common.Presentation
{
    /// <summary>
    /// Provides presentation logic for the <see cref="ILoginView"/>
    /// </summary>
    public class LoginPresenter
    {
        private readonly ILoginView m_View;

        /// <summary>
        /// Realm opened once in the constructor with the shared configuration and read later by
        /// GetUsers.
        /// </summary>
        private Realm m_Realm;

        public bool IsDisconnectedSync
        {
            get { return AppSettings.Instance.IsDisconnectedSync; }
        } 

        public string AppVersion
        {
            get { return "App Version: " + AppInfo.VersionString; }
        }

        public string ServerVersion
        {
            get
            {
                // Empty when no server version has been stored yet, so the view can show nothing
                // instead of a bare label.
                if (!string.IsNullOrEmpty(AppSettings.Instance.LastKnownServerVersion))
                {
                    return "Last Known Server Version: " + AppSettings.Instance.LastKnownServerVersion;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Initializes a new instance of the LoginPresenter class.
        /// </summary>
        /// <param name="_View">Presentation interface for displaying the view</param>
        public LoginPresenter(ILoginView _View)
        {
            Log.Debug("LoginPresenter - ctor");
            m_View = _View;
            m_Realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
        }

        public async Task ActionLogin(string _Username, string _Password)
        {
            Log.Debug("LoginPresenter " + "ActionLogin _Username: " + _Username);
            try
            {
                // The username is trimmed and upper-cased while the password is only trimmed, so
                // password case is kept. A null username throws NullReferenceException here, and
                // the general catch below turns that into a failure message.
                bool _IsSucceeded = await new LoginManager().Login(_Username.Trim().ToUpper(), _Password.Trim());
                if (_IsSucceeded)
                {
                    m_View.NotifyLoginSuccess();
                }
                else
                {
                    // A false result with no exception gets this fixed message instead of an
                    // exception's text.
                    m_View.NotifyAuthenticationFailed("Authenticate", "The username or password is incorrect. Note that passwords are case-sensitive");
                }
            }
            catch (PelleRel.Common.Exceptions.AuthenticationException authException)
            {
                // The compiler requires these specific catches to come before the Exception catch.
                // Network errors get their own dialog title so they read differently from
                // credential failures.
                Log.Exception(authException);
                m_View.NotifyAuthenticationFailed("Authenticate", authException.Message);
            }
            catch (NetworkException networkException)
            {
                Log.Exception(networkException);
                m_View.NotifyAuthenticationFailed("Network Connectivity", networkException.Message);
            }
            catch (Exception _Ex)
            {
                Log.Exception(_Ex);
                m_View.NotifyAuthenticationFailed("Authenticate", _Ex.Message);
            }
        }

        public void ActionSettingsOptionsSelected()
        {
            Log.Debug("LoginPresenter " + "ActionSettingsOptionsSelected");
            m_View.NavigateToSettings();
        }

        public IList<string> GetUsers()
        {
            Log.Debug("LoginPresenter " + "GetUsers");
            // Materialises every stored User; each one's UserID is returned while its UserCode is
            // only logged.
            List<User> _UserList = m_Realm.All<User>().ToList();
            List<string> _UserIDs = new List<string>();
            foreach (User _User in _UserList)
            {
                Log.Debug("LoginPresenter " + "GetUsers User - " + _User.UserCode);
                _UserIDs.Add(_User.UserID);
            }
            // The result is an array, so callers get a fixed-size IList on which Add or Remove
            // throws NotSupportedException.
            return _UserIDs.ToArray();
        }

        public async Task ActionInitialiseImport()
        {
            Log.Debug("LoginPresenter " + "ActionInitialiseImport");
            FileResult _FileResult = await MediaHelper.PickFile();
            // A null result leaves the view where it is; only a returned file navigates, passing
            // both its file name and its full path.
            if (_FileResult != null)
            {
                m_View.NavigateToFileSettings(_FileResult.FileName, _FileResult.FullPath);
            }
        }

        public void ActionShowBackPressedMessage()
        {
            Log.Debug("LoginPresenter " + "ActionShowBackPressedMessage");
            m_View.ShowSnackBar(Labeller.Get<MainMenuLabels>(MainMenuLabels.LoginViewText_ExitingApplication));
        }
    }
}
