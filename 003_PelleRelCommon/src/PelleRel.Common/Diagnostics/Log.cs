/*
 * Appends leveled log lines to Log.txt in the app data folder, filtered by a static threshold. The
 * static Debug, Info, WarningAsync and Error methods check Level and pass the message to one
 * shared instance. That instance's Write methods run WriteToFile on a background task, so callers
 * return before the line is written. When the file is empty, WriteToFile first writes a device and
 * app header. On the first launch after a version change it writes a version block once. It then
 * appends a timestamped line. ClearAllLogs deletes the file, so the next write starts with a fresh
 * header.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using BRARENEX.MobileBase.Media;
using static GalmeVio.G;
using PelleRel.Common.LocalModel;

namespace PelleRel.Common.Diagnostics
{
    /// <summary>
    /// This class is used for logging
    /// </summary>
    public class Log
    {
        /// <summary>
        /// Shared target of every static logging call; creating it runs the constructor, which sets
        /// the starting threshold.
        /// </summary>
        private static Log Instance = new Log();

        /// <summary>
        /// Without this flag every write during the first launch after an upgrade would repeat the
        /// version block, because the VersionTracking conditions it is tested with do not change
        /// between writes.
        /// </summary>
        private bool HasLoggedNewVersion = false;

        public static PellerelLogLevel Level { get; set; }

        public Log()
        {
            // Level is static, so constructing any Log instance resets the threshold to INFO for
            // all callers.
            Level = PellerelLogLevel.INFO;
        }

        private void WriteToFile(string _Message, PellerelLogLevel _Level)
        {
            //Storage path, combine with filename
            string path = Path.Combine(MediaHelper.GetAppDataPath(), "Log.txt");

            // AppendText creates the file when it is missing, so the first write after
            // ClearAllLogs finds a length of 0 below and writes the header.
            var writer = File.AppendText(path);
            // Each WriteLine is pushed to the file straight away instead of only when the writer
            // is closed.
            writer.AutoFlush = true;

            try
            {
                if (new FileInfo(path).Length == 0)
                {
                    // first line stamp
                    var realmConfiguration = Configuration.GetRealmConfiguration();

                    writer.WriteLine("=========== SYSINFO ===========");
                    writer.WriteLine("Manufacturer      : " + DeviceInfo.Manufacturer);
                    writer.WriteLine("Model             : " + DeviceInfo.Model);
                    writer.WriteLine($"Screen            : {DeviceDisplay.MainDisplayInfo.Width}x{DeviceDisplay.MainDisplayInfo.Height}, {DeviceDisplay.MainDisplayInfo.Density}, {DeviceDisplay.MainDisplayInfo.Orientation}");
                    writer.WriteLine($"{DeviceInfo.Platform}           : {DeviceInfo.VersionString}");
                    writer.WriteLine($"Device Type       : {DeviceInfo.DeviceType}");
                    writer.WriteLine($"Device Idiom      : {DeviceInfo.Idiom}");
                    writer.WriteLine("Device Name       : " + DeviceInfo.Name);

                    writer.WriteLine("App               : " + AppInfo.Name + " " + AppInfo.VersionString + " ( " + AppInfo.BuildString + " )");
                    writer.WriteLine("First App Version : " + VersionTracking.FirstInstalledVersion + " ( " + VersionTracking.FirstInstalledBuild + " )");

                    writer.WriteLine($"Database Version  : {realmConfiguration.SchemaVersion}");
                    writer.WriteLine("Database Path     : " + realmConfiguration.DatabasePath);

                    writer.WriteLine("");
                    writer.WriteLine("");
                    writer.WriteLine("=========== LOGCAT ===========");
                    writer.WriteLine("-------- beginning of main");
                    writer.WriteLine("");
                    writer.WriteLine("");
                }
                else if (VersionTracking.PreviousVersion != null && VersionTracking.CurrentVersion != VersionTracking.PreviousVersion && VersionTracking.IsFirstLaunchForCurrentVersion && !HasLoggedNewVersion)
                {
                    // blank lines
                    var realmConfiguration = Configuration.GetRealmConfiguration();

                    // Reached only for a file that already has content, on the first launch after
                    // the current version differs from a recorded previous one; a fresh install
                    // has no PreviousVersion and skips this block.
                    writer.WriteLine("");
                    writer.WriteLine("");
                    writer.WriteLine("=========== NEW VERSION INSTALLED ===========");
                    writer.WriteLine("DateTime Stamp         : " + System.DateTime.Now.ToString("F"));
                    writer.WriteLine("App                    : " + AppInfo.Name + " " + AppInfo.VersionString + " ( " + AppInfo.BuildString + " )");
                    writer.WriteLine("First App Version      : " + VersionTracking.FirstInstalledVersion + " ( " + VersionTracking.FirstInstalledBuild + " )");
                    writer.WriteLine("Previous App Version   : " + VersionTracking.PreviousVersion + " ( " + VersionTracking.PreviousBuild + " )");

                    writer.WriteLine("Installed App Versions : ");
                    // Numbers the installed versions from 1 in history order, e.g. a two-entry
                    // history prints Version 1 and Version 2.
                    for (var i = 0; i < VersionTracking.VersionHistory.Count(); i++)
                    {
                        writer.WriteLine($"\t\t\t Version {i+1} : {VersionTracking.VersionHistory.ElementAt(i)}");
                    }

                    writer.WriteLine($"Database Version  \t\t: {realmConfiguration.SchemaVersion}");
                    writer.WriteLine("Database Path     \t\t: " + realmConfiguration.DatabasePath);
                    writer.WriteLine("");
                    writer.WriteLine("");

                    HasLoggedNewVersion = true;
                }

                // UTC offset per https://stackoverflow.com/questions/1600962/displaying-the-time-zone-as-gmt#1601006
                TimeSpan offset = System.TimeZone.CurrentTimeZone.GetUtcOffset(System.DateTime.Now);
                // The custom hhmm format drops the sign, so it is added by hand; an offset of
                // -5:30 gives -0530 and +1:00 gives +0100.
                string offsetStr = offset < TimeSpan.Zero ? "-" : "+";
                offsetStr += offset.ToString("hhmm");
                // Each entry is one line: a leading space, the RFC1123 time with the offset
                // suffix, the level in brackets, then the message.
                writer.WriteLine($" {System.DateTime.Now.ToString("R")}{offsetStr} [{_Level}]  {_Message}");
            }
            finally
            {
                // Runs even when a header write throws, so the file handle is released before the
                // next call opens it again.
                writer.Close();
            }
        }

        public static void ClearAllLogs()
        {
            // Uses the same path as WriteToFile; a missing file is left alone, and the next write
            // recreates it with a new SYSINFO header.
            string path = Path.Combine(MediaHelper.GetAppDataPath(), "Log.txt");

            if (File.Exists(path))
                File.Delete(path);
        }

        public static void Debug(string _Message)
        {
            // A message is written only when Level is less than or equal to this method's level in
            // the enum's order; Info, WarningAsync and Error below apply the same test with their
            // own level.
            if (Level <= PellerelLogLevel.DEBUG)
                Instance?.WriteDebug(_Message);
        }

        public static void Info(string _Message)
        {
            if (Level <= PellerelLogLevel.INFO)
                Instance?.WriteInfo(_Message);
        }

        public static void WarningAsync(string _Message)
        {
            if (Level <= PellerelLogLevel.WARNING)
                Instance?.WriteWarning(_Message);
        }

        public static void Error(string _Message)
        {
            if (Level <= PellerelLogLevel.ERROR)
                Instance?.WriteError(_Message);
        }

        public static void Exception(Exception _Exception)
        {
            // The hook goes first and ignores Level. The message and stack trace of the exception
            // and of up to two inner levels follow as separate ERROR entries. Deeper inner
            // exceptions are not logged, and these entries are dropped when Level is above ERROR.
            Instance?.WriteException(_Exception);
            Error(_Exception.Message);
            Error(_Exception.StackTrace);
            if (_Exception.InnerException != null)
            {
                Error(_Exception.InnerException.Message);
                Error(_Exception.InnerException.StackTrace);
                if (_Exception.InnerException.InnerException != null)
                {
                    Error(_Exception.InnerException.InnerException.Message);
                    Error(_Exception.InnerException.InnerException.StackTrace);
                }
            }
        }

        protected virtual void WriteDebug(string _Message)
        {
            // Queued on the thread pool without being awaited, so the caller does not wait for
            // file I/O; the other Write methods follow the same pattern with their own level.
            Task.Run(() =>
            {
                WriteToFile(_Message, PellerelLogLevel.DEBUG);
            });
        }

        protected virtual void WriteInfo(string _Message)
        {
            Task.Run(() =>
            {
                WriteToFile(_Message, PellerelLogLevel.INFO);
            });
        }

        protected virtual void WriteWarning(string _Message)
        {
            Task.Run(() =>
            {
                WriteToFile(_Message, PellerelLogLevel.WARNING);
            });
        }

        protected virtual void WriteError(string _Message)
        {
            Task.Run(() =>
            {
                WriteToFile(_Message, PellerelLogLevel.ERROR);
            });
        }

        /// <summary>
        /// Empty hook that a subclass can override to record the exception object itself; Exception
        /// calls it before writing its ERROR entries.
        /// </summary>
        protected virtual void WriteException(Exception _Exception)
        {
        }
    }
}
