/*
 * Backs a summary list for one entity type; the string passed to the constructor is compared with
 * G.Entities names to choose titles, search hints, create captions and fetch calls. Selecting an
 * item waits until the four folder-and-leaf fetches are complete, refreshes that item from the
 * server when online, then opens it, with a progress dialog covering the whole attempt. A long
 * press opens RFID locate for assets when an RFID listener is set, and IsAssetCreateAllowed maps
 * an entity name to the matching security flag.
 */
using System;
using System.Threading.Tasks;

using GalmeVio;

using PelleRel.Common.Diagnostics;
using PelleRel.Common.Interfaces;
using PelleRel.Common.LocalModel;
using PelleRel.Common.Settings;
using PelleRel.Common.Sync;
using PelleRel.Common.Views;

using Realms;

namespace PelleRel.Common.Presentation
{
    /// <summary>
    /// Provides presentation logic for the <see cref="ISummaryListView"/>
    /// </summary>
    public class SummaryListPresenter
    {
        private readonly Realm m_Realm;
        private readonly ISummaryListView m_View;
        private readonly string m_EntityType;

        public bool IsAllFolderAndLeavesComplete
        {
            get
            {
                // Same four-flag check as the main menu; SummaryListItemSelected uses it to refuse
                // opening items while any fetch is still running.
                return SyncManager.Instance.IsLocationsComplete && SyncManager.Instance.IsPeopleComplete &&
                    SyncManager.Instance.IsCostCentresComplete && SyncManager.Instance.IsProductsComplete;
            }
        }

        public string Title
        {
            get
            {
                // Only the three entity types below have a title; any other string, including
                // null, gives an empty string. SearchHint and CreateTitle follow the same rule.
                if (m_EntityType == G.Entities.Asset.ToString())
                    return Labeller.Get<MainMenuLabels>(MainMenuLabels.MainMenuTitle_PelleRelAssets);
                if (m_EntityType == G.Entities.Problem.ToString())
                    return Labeller.Get<MainMenuLabels>(MainMenuLabels.MainMenuTitle_HelpDeskJobs);
                if (m_EntityType == G.Entities.WorkOrder.ToString())
                    return Labeller.Get<MainMenuLabels>(MainMenuLabels.MainMenuTitle_Maintenance);
                else return string.Empty;
            }
        }

        public string SearchHint
        {
            get
            {
                if (m_EntityType == G.Entities.Asset.ToString())
                    return Labeller.Get<MainMenuLabels>(MainMenuLabels.HelpTextSearch_Assets);
                if (m_EntityType == G.Entities.Problem.ToString())
                    return Labeller.Get<MainMenuLabels>(MainMenuLabels.HelpTextSearch_Problems);
                if (m_EntityType == G.Entities.WorkOrder.ToString())
                    return Labeller.Get<MainMenuLabels>(MainMenuLabels.HelpTextSearch_WorkOrders);
                else return string.Empty;
            }
        }

        public string CreateTitle
        {
            get
            {
                // These captions are fixed English text, not looked up through Labeller.
                if (m_EntityType == G.Entities.Asset.ToString())
                    return "Create New Asset";
                if (m_EntityType == G.Entities.Problem.ToString())
                    return "Create New Problem";
                if (m_EntityType == G.Entities.WorkOrder.ToString())
                    return "Create New Work Order";
                else return string.Empty;
            }
        }

        /// <summary>
        /// Initializes a new instance of the SummaryListPresenter class.
        /// </summary>
        /// <param name="_View">Presentation interface for displaying the view</param>
        /// <param name="_EntityType">Entity type folder name.</param>
        public SummaryListPresenter(ISummaryListView _View, string _EntityType)
        {
            Log.Debug("SummaryListPresenter - ctor");
            m_View = _View;
            m_EntityType = _EntityType;
            m_Realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
        }

        /// <summary>
        /// Declared async void, so callers cannot await it. The try keeps exceptions from the body
        /// inside, and the finally dismisses the progress dialog after a successful open, after the
        /// still-fetching message and after a failure.
        /// </summary>
        public async void SummaryListItemSelected(ISummaryListItem _SummaryListItem)
        {
            Log.Debug("SummaryListPresenter " + "SummaryListItemSelected");
            try
            {
                m_View.ShowWaitingProgressDialog();

                if (IsAllFolderAndLeavesComplete)
                {
                    // Offline, the item opens without a fetch. Online, the matching mini fetch
                    // runs first by item code, and an unrecognised entity type skips the fetch but
                    // still navigates.
                    if (ApplicationState.IsOnline)
                    {
                        if (m_EntityType == G.Entities.Asset.ToString())
                        {
                            await SyncManager.Instance.FetchMiniAsset(_SummaryListItem.Code);
                        }
                        else if (m_EntityType == G.Entities.Problem.ToString())
                        {
                            await SyncManager.Instance.FetchMiniProblem(_SummaryListItem.Code);
                        }
                        else if (m_EntityType == G.Entities.WorkOrder.ToString())
                        {
                            await SyncManager.Instance.FetchMiniWorkOrder(_SummaryListItem.Code);
                        }
                    }

                    // Reached only if the fetch did not throw; a failed fetch shows its message
                    // instead and the item is not opened.
                    m_View.NavigateToItem(_SummaryListItem);
                }
                else
                {
                    m_View.ShowMessage("Still fetching data!");
                }
            }
            catch (Exception _Ex)
            {
                Log.Exception(_Ex);
                m_View.ShowMessage(_Ex.Message);
            }
            finally
            {
                m_View.DismissProgressDialog();
            }
        }

        public async Task SummaryListItemLongClick(ISummaryListItem _SummaryListItem)
        {
            Log.Debug("SummaryListPresenter " + "SummaryListItemLongClick");
            // A long press does nothing when the RFID listener setting is "rfidListener_none" or
            // the list is not of assets. No await runs inside, so the returned task is already
            // complete.
            if (AppSettings.Instance.RfidListener != "rfidListener_none")
            {
                if (m_EntityType == G.Entities.Asset.ToString())
                {
                    m_View.NavigateToRFIDLocate(_SummaryListItem);
                }
            }
        }

        public void ActionDisplayMessage(string _Message)
        {
            m_View.ShowMessage(_Message);
        }

        public void ActionCreate()
        {
            Log.Debug("SummaryListPresenter " + "ActionCreate");
            m_View.CreateItem();
        }

        public bool IsAssetCreateAllowed(string _EntityType)
        {
            Log.Debug("SummaryListPresenter " + "IsAssetCreateAllowed EntityType - " + _EntityType);
            // Only Asset uses a create permission; Problem and WorkOrder are answered by their
            // update permissions, and any other type returns false.
            switch (HcGlobalTools.GetEntityTypeFromName(_EntityType))
            {
                case G.Entities.Asset: return ApplicationState.UserSecurity.IsAllowedAssetsCreate;
                case G.Entities.Problem: return ApplicationState.UserSecurity.IsAllowedUpdateProblems;
                case G.Entities.WorkOrder: return ApplicationState.UserSecurity.IsAllowedUpdateWorkOrders;
                default: return false;
            }
        }
    }
}
