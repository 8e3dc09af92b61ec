/*
 * Authenticates a user either against credentials cached in the local Realm database or against
 * the remote API, then fills the static ApplicationState and AppSettings with the session's
 * identity, token, version and sync settings. The cache is tried first, but only when
 * stored-credential users exist, the app is not in disconnected state, and the matching stored
 * user is marked offline. A live login runs when the cache did not authenticate and the app is
 * online or disconnected. It saves the user, its security record and work group to Realm, and
 * stores the credentials for later cached logins. Both paths then apply sync settings and the log
 * level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.Exceptions;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Settings;
using Realms;
using Xamarin.Essentials;

namespace PelleRel.Common.Sync
{
    public class LoginManager
    {
        /// <summary>
        /// The result is whatever ApplicationState.IsAuthenticated holds at the end; when neither
        /// the cache nor the live path authenticates, this method leaves that value as it found it.
        /// </summary>
        public virtual async Task<bool> Login(string _UserId, string _PlainTextPassword)
        {
            Log.Debug("LoginManager Login");
            Log.Info("Logging In with UserID = " + _UserId);
            // Only a successful cache match clears this, which skips the live login below.
            bool useLive = true;
            // Set at the start; this method never clears it.
            SyncManager.Instance.IsLoginSync = true;
            Realm lrealm = Realm.GetInstance(Configuration.GetRealmConfiguration());
            // This list is reused by the live path to find an existing user record.
            List<User> users = lrealm.All<User>()
                .Where(p => p.StoredCrentials)
                .ToList();
            // In disconnected state the cache is skipped even with stored users, so the login goes
            // live.
            if (users.Count > 0 && !ApplicationState.IsDisconnectedState)
            {
                Log.Debug(string.Format("Offline User Count = {0}", users.Count));
                User user = users.FirstOrDefault(p => p.UserID.Equals(_UserId));
                if (user != null)
                {
                    // Overwrites ApplicationState.IsOnline from the stored user, which decides
                    // both the cache check below and the live condition. For example, a stored
                    // user with IsOnline true skips the cache and logs in live.
                    ApplicationState.IsOnline = user.IsOnline;
                    ApplicationState.AutoSyncInterval = user.AutoSyncInterval;
                    if (user.UserSecurity != null && !ApplicationState.IsOnline)
                    {
                        UserCredentials credentials = UserCredentials.Fetch(_UserId);
                        UserSecurity userSecurity = lrealm.Find<UserSecurity>(user.UserID);
                        // Assigned before the password is compared, so it stays set even when the
                        // cached password does not match.
                        ApplicationState.UserSecurity = new StaticUserSecurity(userSecurity);
                        if (credentials != null && userSecurity != null)
                        {
                            Log.Debug("Found some User Credentials and Security information validating user from Cache");
                            // A plain string comparison against the password saved by a previous
                            // live login.
                            if (_PlainTextPassword == credentials.Password)
                            {
                                Log.Debug("Cache validation successful");
                                ApplicationState.IsAuthenticated = true;
                                ApplicationState.UserID = _UserId;
                                ApplicationState.UserCode = userSecurity.UserCode;
                                ApplicationState.Username = userSecurity.UserName;
                                ApplicationState.Token = credentials.Token;
                                ApplicationState.WorkGroupCode = userSecurity.WorkGroup.HcWorkGroupCode;
                                useLive = false;
                            }
                        }
                    }
                }
            }
            if (useLive && (ApplicationState.IsOnline || ApplicationState.IsDisconnectedState))
            {
                // Without internet the login fails here, except in disconnected state, where no
                // network check is made.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet && !ApplicationState.IsDisconnectedState)
                    throw new NetworkException("No Internet Connection!");
                Log.Debug("We did not find any Cached credentials validating online");
                try
                {
                    // Any exception from here to the end of the try block sets IsAuthenticated to
                    // false and is rethrown as an AuthenticationException.
                    GalmeVio.UI.Mobile.Credential credential =
                        await GarveviaApi.Instance.LoginAuthenticationAsync(_UserId, _PlainTextPassword);
                    ApplicationState.UserID = _UserId;
                    ApplicationState.Token = credential.Token;
                    GalmeVio.Model.UserSecurity userSecurity = await GarveviaApi.Instance.GetLoginSecurity();
                    ApplicationState.WorkGroupCode = userSecurity.HcWorkGroupCode;
                    ApplicationState.Username = userSecurity.UserName;
                    ApplicationState.UserCode = userSecurity.UserCode;
                    ApplicationState.SoftwareProductVersion = userSecurity.SoftwareProductVersion;
                    ApplicationState.SoftwareBuildNumber = userSecurity.SoftwareBuildNumber;
                    ApplicationState.SoftwareMajorVersion = userSecurity.SoftwareMajorVersion;
                    ApplicationState.SoftwareMinorVersion = userSecurity.SoftwareMinorVersion;
                    ApplicationState.IsBetaSoftware = userSecurity.IsBetaSoftware;
                    // A non-numeric build number throws here and fails the whole login through the
                    // catch block.
                    AppSettings.Instance.ServerBuildNumber = int.Parse(ApplicationState.SoftwareBuildNumber);
                    string isBeta = "";
                    if (userSecurity.IsBetaSoftware)
                        isBeta = " (BETA)";
                    // For example, product "P" and build "B" with beta give "Version: P Build B
                    // (BETA)" (two spaces); without beta the name ends in a single trailing space.
                    ApplicationState.FullSoftwareVersionName = "Version: " + userSecurity.SoftwareProductVersion + " Build " + userSecurity.SoftwareBuildNumber + " " + isBeta;
                    AppSettings.Instance.LastKnownServerVersion = ApplicationState.FullSoftwareVersionName;
                    Log.Debug("Logging in on Server Version = " + ApplicationState.FullSoftwareVersionName);
                    Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

                    User user = null;
                    // For a known user, saved preferences are carried over while UserCode and
                    // UserName are refreshed from the server.
                    User user_2 = users.FirstOrDefault(p => p.UserID.Equals(_UserId));
                    if (user_2 != null)
                    {
                        user = new User
                        {
                            UserCode = userSecurity.UserCode,
                            UserID = user_2.UserID,
                            UserName = userSecurity.UserName,
                            StoredCrentials = user_2.StoredCrentials,
                            IsOnline = user_2.IsOnline,
                            AutoSyncInterval = user_2.AutoSyncInterval,
                            AssetFiltersAndSortRemembered = user_2.AssetFiltersAndSortRemembered,
                            ProblemFiltersAndSortRemembered = user_2.ProblemFiltersAndSortRemembered,
                            WorkOrderFiltersAndSortRemembered = user_2.WorkOrderFiltersAndSortRemembered
                        };
                    }
                    else
                    {
                        // A new user gets StoredCrentials true so later logins can use the cache.
                        // IsOnline is false when logging in while disconnected, so the next login
                        // tries the cache first.
                        user = new User
                        {
                            UserCode = userSecurity.UserCode,
                            UserID = _UserId,
                            UserName = userSecurity.UserName,
                            StoredCrentials = true,
                            IsOnline = !ApplicationState.IsDisconnectedState
                        };
                    }

                    // The work group is reused when already stored; otherwise a new one is created
                    // here. It is linked to the security record, which is written in the
                    // transaction below.
                    PelleRel.Common.LocalModel.WorkGroup workGroup = realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);
                    if (workGroup == null)
                    {
                        workGroup = new WorkGroup(ApplicationState.WorkGroupCode);
                    }
                    PelleRel.Common.LocalModel.UserSecurity localUserSecurity = new PelleRel.Common.LocalModel.UserSecurity(userSecurity, _UserId);
                    localUserSecurity.WorkGroup = workGroup;
                    ApplicationState.UserSecurity = new StaticUserSecurity(localUserSecurity);

                    // A new user's AutoSyncInterval is the User default, since none was copied.
                    ApplicationState.AutoSyncInterval = user.AutoSyncInterval;
                    // Store it
                    using (Transaction transaction = realm.BeginWrite())
                    {
                        user.UserSecurity = localUserSecurity;
                        // Adding with update true replaces any existing record with the same
                        // primary key.
                        realm.Add(localUserSecurity, true);
                        realm.Add(user, true);
                        transaction.Commit();
                    }

                    // Labels are fetched only when at least one main menu label is empty.
                    if (realm.All<MainMenuLabels>().Any(l => string.IsNullOrEmpty(l.Label)))
                    {
                        await SyncManager.Instance.FetchLabelsAsync<MainMenuLabels>("Labels", "Main Menu");
                    }

                    ApplicationState.IsAuthenticated = true;

                    // These stored credentials are what the cache path fetches and compares on a
                    // later login.
                    UserCredentials userCredentials = new UserCredentials();
                    userCredentials.UserID = _UserId;
                    userCredentials.Token = credential.Token;
                    userCredentials.Password = _PlainTextPassword;

                    userCredentials.Store();
                    credential = null;

                }
                catch (Exception e)
                {
                    ApplicationState.IsAuthenticated = false;
                    Log.Exception(e);
                    throw new PelleRel.Common.Exceptions.AuthenticationException(e.Message, e);
                }

            }

            // Persists the online flag and sync interval from whichever path ran, or from the
            // stored user.
            AppSettings.Instance.UseLiveConnection = ApplicationState.IsOnline;
            AppSettings.Instance.AutoSyncInterval = ApplicationState.AutoSyncInterval;

            // True when the last core sync date's year is not year 1, the year of
            // DateTime.MinValue.
            SyncManager.Instance.IsCoreDataFetched = SyncManager.Instance.GetLastCoreDataSyncDate().Year != DateTime.MinValue.Year;

            // Converts between the two log level enums by member name. It needs
            // ApplicationState.UserSecurity to be set already, by either path or by an earlier
            // call.
            Log.Level = (GalmeVio.G.PellerelLogLevel)Enum.Parse(typeof(GalmeVio.G.PellerelLogLevel), ApplicationState.UserSecurity.LogLevel.ToString());
            return ApplicationState.IsAuthenticated;
        }

    }
}
