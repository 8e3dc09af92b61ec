/*
 * Declares the contract for storing each user's grid column layouts and reporting the outcome
 * through message strings. Each layout is addressed by a user id, an entity type and a column map
 * mode together. Settings are set up with InitSettings and written or read in bulk through
 * SerialiseSettings and DeSerialiseSettings.
 */
using System;
using System.Collections.Generic;
using GalmeVio;
using GalmeVio.Model;

namespace GalmeVio.Domain
{
    public interface IUiColumnsController
    {
        /// <summary>
        /// These strings hold the status messages a caller can show after save and reload attempts.
        /// </summary>
        string CustomColumnsSaveCurrentSettings { get; set; }
        string CustomColumnsReloadSettings { get; set; }
        string CustomColumnsSaveSettingsSuccess { get; set; }
        string CustomColumnsSaveSettingsNoChange { get; set; }
        string CustomColumnsSaveSettingsError { get; set; }
        string CustomColumnsReloadSettingsError { get; set; }
        bool IsLoaded { get; set; }
        string LoadError { get; set; }
        /// <summary>
        /// Comparison helpers for column name and width lists, for example to tell whether a layout
        /// differs from the stored one.
        /// </summary>
        bool IsEqualStringLists(List<String> listA, List<String> listB);
        bool IsEqualWidthLists(List<int> listA, List<int> listB);
        string GetColumnsPath();
        void InitSettings(List<IUserListSettings> columns);
        /// <summary>
        /// Both return a success flag and hand back the error text through lastError instead of
        /// throwing.
        /// </summary>
        bool DeSerialiseSettings(out string lastError);
        bool SerialiseSettings(out string lastError);
        /// <summary>
        /// Lookups, deletion and appends all take the same uid, type and columMapMode key, so all
        /// three must match to address one layout.
        /// </summary>
        bool DeleteById(string uid, G.Entities type, int columMapMode);
        void AppendColumnsById(string uid, G.Entities type, int tableWidth, int columMapMode, List<UserColumn> columns);
        /// <summary>
        /// This overload also records the sort field and direction along with the columns.
        /// </summary>
        void AppendColumnsById(string uid, G.Entities type, int tableWidth, int columMapMode, List<UserColumn> columns, string orderByField, bool isOrderByAsc);
        List<UserColumn> FindById(string uid, G.Entities type, int columMapMode);
        List<IUserListSettings> FindAll();
        IUserListSettings GetSettings(string uid, G.Entities type, int columMapMode);
        List<String> FindColumnNamesById(string uid, G.Entities type, int columMapMode);
        List<int> FindColumnWidthsById(string uid, G.Entities type, int columMapMode);
        bool IsEqual(IUserListSettings o, List<UserColumn> columns);
        IUserListSettings CreateUserSetting(string uid, G.Entities type, int tableWidth, int columMapMode, List<string> fieldNames);
        List<UserColumn> CreateDefaultUserColumns(List<String> fieldNames);
    }
}
