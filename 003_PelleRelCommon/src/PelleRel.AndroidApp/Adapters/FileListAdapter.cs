/*
 * Binds a list of serialised files to RecyclerView rows, pairing each file with its metadata entry
 * by file name. ItemCount treats a null list as empty. OnBindViewHolder looks up the file at the
 * row position and the matching metadata. OnCreateViewHolder inflates view_filelist inside
 * Activity.RunOnUiThread.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using BRARENEX.MobileBase.Media;
using GalmeVio.UI.Mobile;
using PelleRel.AndroidApp.ViewHolders;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.Utils;

namespace PelleRel.AndroidApp.Adapters
{
    public class FileListAdapter : RecyclerView.Adapter
    {
        #region Properties

        /// <summary>
        /// Public and mutable, so a caller that replaces or edits it must notify the adapter
        /// itself.
        /// </summary>
        public List<UiSerialisedDbFile> m_FilesList;
        public List<FileApiMetadata> m_FilesMetaDataList;
        private Android.App.Activity m_Activity;

        #endregion

        #region Construction

        public FileListAdapter() { }

        public FileListAdapter(List<UiSerialisedDbFile> _FilesList, List<FileApiMetadata> _FileApiMetadata, Android.App.Activity _Activity)
        {
            Log.Debug($"{nameof(FileListAdapter)} ctor. File list count = {_FilesList?.Count}. Metadata File list count = {_FileApiMetadata?.Count}");
            m_FilesList = _FilesList;
            m_FilesMetaDataList = _FileApiMetadata;
            m_Activity = _Activity;
        }

        #endregion

        /// <summary>
        /// A null file list yields zero rows instead of throwing.
        /// </summary>
        public override int ItemCount => m_FilesList != null ? m_FilesList.Count : 0;

        public override void OnBindViewHolder(RecyclerView.ViewHolder _Holder, int _Position)
        {
            Log.Debug("FileListAdapter OnBindViewHolder");

            var _ViewHolder = _Holder as FileListViewHolder;
            var _File = m_FilesList.ElementAt(_Position);
            // Linear search on every bind, taking the first entry whose path ends in the same file
            // name. For example, metadata "docs/a.pdf" matches a file named "a.pdf". When nothing
            // matches, null is passed to Bind.
            var _FileApiMetadata = m_FilesMetaDataList.FirstOrDefault(x => (MediaHelper.GetFileName(x.FilePath) == _File.Filename));

            // A holder of another type is skipped by the as-cast.
            _ViewHolder?.Bind(_File, _FileApiMetadata, _Position);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup _Parent, int _ViewType)
        {
            Log.Debug("FileListAdapter OnCreateViewHolder");

            FileListViewHolder _ViewHolder = null;

            m_Activity.RunOnUiThread(() =>
            {
                var _View = LayoutInflater.From(_Parent.Context).Inflate(Resource.Layout.view_filelist, _Parent, false);
                _ViewHolder = new FileListViewHolder(_View);
            });

            return _ViewHolder;
        }
    }
}
