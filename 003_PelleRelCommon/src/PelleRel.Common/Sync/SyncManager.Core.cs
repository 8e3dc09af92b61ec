using System;
using PelleRel.Common.CustomArgs;

namespace PelleRel.Common.Sync
{
    public partial class SyncManager
    {
        #region Singleton

        /// <summary>
        /// Backing field of Instance. The events and sync flags live on this object, so every
        /// subscriber and caller shares one set of them.
        /// </summary>
        private static SyncManager instance;

        /// <summary>
        /// The one SyncManager of the application
        /// </summary>
        public static SyncManager Instance
        {
            get
            {
                // Created on the first read of Instance. Later reads return the same object.
                if (instance == null)
                {
                    instance = new SyncManager();
                }

                return instance;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when a fetch or an upload starts
        /// </summary>
        public event SyncEventHandler FetchStarted;

        /// <summary>
        /// Raised while a fetch or an upload goes on, with the page summary of its progress
        /// </summary>
        public event SyncEventHandler FetchProgress;

        /// <summary>
        /// Raised when a fetch or an upload has finished
        /// </summary>
        public event SyncEventHandler FetchComplete;

        /// <summary>
        /// Raised when a fetch or an upload has failed or was cancelled
        /// </summary>
        public event SyncEventHandler FetchFailed;

        /// <summary>
        /// Raised after the server processed the user's jobs, with the number of jobs in error
        /// </summary>
        public event EventHandler<int> ServerJobsErrorCount;

        #endregion

        #region Sync State

        /// <summary>
        /// True while a bulk fetch or an upload runs
        /// </summary>
        public bool IsSyncBusy { get; set; }

        /// <summary>
        /// Set by the user to stop the running fetches
        /// </summary>
        public bool IsSyncCancelRequested { get; set; }

        /// <summary>
        /// True when the last offline fetch has finished
        /// </summary>
        public bool IsSyncFinished { get; set; }

        /// <summary>
        /// True after a login until the login fetch has run
        /// </summary>
        public bool IsLoginSync { get; set; }

        /// <summary>
        /// True when the core data (lists, labels, preset classes) is in the local database
        /// </summary>
        public bool IsCoreDataFetched { get; set; }

        /// <summary>
        /// True when the location tree is linked
        /// </summary>
        public bool IsLocationsComplete { get; set; }

        /// <summary>
        /// True when the people tree is linked
        /// </summary>
        public bool IsPeopleComplete { get; set; }

        /// <summary>
        /// True when the cost centre tree is linked
        /// </summary>
        public bool IsCostCentresComplete { get; set; }

        /// <summary>
        /// True when the product tree is linked
        /// </summary>
        public bool IsProductsComplete { get; set; }

        #endregion

        #region Progress

        /// <summary>
        /// Share of the asset progress bar taken by one asset operation
        /// </summary>
        public double AssetSingleOperationProgressTotal => 100.0 / c_AssetOperations;

        /// <summary>
        /// Share of the problem progress bar taken by one problem operation
        /// </summary>
        public double ProblemSingleOperationProgressTotal => 100.0 / c_ProblemOperations;

        /// <summary>
        /// Share of the work order progress bar taken by one work order operation
        /// </summary>
        public double WorkOrderSingleOperationProgressTotal => 100.0 / c_WorkOrderOperations;

        /// <summary>
        /// Share of the stock progress bar taken by one stock operation
        /// </summary>
        public double StockSingleOperationProgressTotal => 100.0 / c_StockOperations;

        #endregion

        #region Offline Files

        /// <summary>
        /// Key of the file name in the pay load of an offline file upload
        /// </summary>
        public const string c_FileNameKey = "FileName";

        /// <summary>
        /// Key of the file path in the pay load of an offline file upload
        /// </summary>
        public const string c_FilePathKey = "FilePath";

        #endregion
    }
}
