/*
 * Copies reference data (products, suppliers, asset types, people, cost centres) received from the
 * server into Realm, and exchanges entity-update requests with the server. Each Save method looks
 * for a non-folder record with the incoming code, inserts it when absent, and makes sure a join
 * record ties it to the work group named by ApplicationState.WorkGroupCode. The Save methods do
 * not open a transaction, so the caller must already hold a write transaction on the Realm it
 * passes in. The two async methods call GarveviaApi first and then open their own Realm instance
 * and write transaction to record what the server returned. SyncEntityUpdateAsync marks the local
 * request FailedToSubmit when anything fails, then rethrows.
 */
using GalmeVio.UI.Mobile;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.LocalModel;
using Realms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PelleRel.Common.Sync
{
    /// <summary>
    /// Manager that coordinates data batches to/from the server
    /// </summary>
    public partial class SyncManager
    {
        #region Save local changes from Server

        /// <summary>
        /// Inserts/updates the given Product received from the Server
        /// </summary>
        public virtual Products SaveProduct(UiProductsMini _UiProductsMini, Realm _Realm)
        {
            Products product = null;
            // The work group is looked up once and used for both the new-record and
            // existing-record branches below.
            WorkGroup workGroup = _Realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);

            // Only non-folder rows count as a match, so a folder sharing the code sends the method
            // down the insert branch.
            product = _Realm.All<Products>().FirstOrDefault(x => x.Code == _UiProductsMini.Code && x.IsFolder == false);            

            if (product == null)
            {
                // Realm.Add returns the managed object, so the join record below points at the
                // stored product rather than the detached instance built from the server data.
                product = _Realm.Add(new Products(_UiProductsMini, _Realm), update: true);
                _Realm.Add(new WorkGroupProduct(product.Code, product, workGroup));
            }
            else
            {
               // An existing product keeps its stored fields; this branch only ensures the product
               // is linked to the current work group, so the same product can be linked to several
               // groups.
               var workGroupProduct =_Realm.All<WorkGroupProduct>().FirstOrDefault(w => w.Code == product.Code && w.WorkGroup == workGroup);

                // Without this check a repeat sync of the same product would add a second link for
                // the same work group.
                if (workGroupProduct == null)
                {
                    _Realm.Add(new WorkGroupProduct(product.Code, product, workGroup));
                }
            }

            return product;
        }

        /// <summary>
        /// Inserts/updates the given Supplier received from the Server
        /// </summary>
        public virtual Suppliers SaveSupplier(UiSupplierMini _UiSupplierMini, Realm _Realm)
        {
            Suppliers supplier = null;
            WorkGroup workGroup = _Realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);

            // Same pattern as SaveProduct: match on code among non-folder rows, insert with a
            // work-group link if missing, otherwise only add the missing link.
            supplier =  _Realm.All<Suppliers>().FirstOrDefault(x => x.Code == _UiSupplierMini.Code && x.IsFolder == false);

            if (supplier == null)
            {
                supplier = _Realm.Add(new Suppliers(_UiSupplierMini, _Realm), update: true);
                _Realm.Add(new WorkGroupSupplier(supplier.Code, supplier, workGroup));
            }
            else
            {
                var workGroupSupplier = _Realm.All<WorkGroupSupplier>().FirstOrDefault(w => w.Code == supplier.Code && w.WorkGroup == workGroup);

                if (workGroupSupplier == null)
                {
                    _Realm.Add(new WorkGroupSupplier(supplier.Code, supplier, workGroup));
                }
            }

            return supplier;
        }

        /// <summary>
        /// Inserts/updates the given AssetType received from the Server
        /// </summary>
        public virtual AssetTypes SaveAssetType(UiAssetTypeMini _UiAssetTypeMini, Realm _Realm)
        {
            AssetTypes assetType = null;
            WorkGroup workGroup = _Realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);

            // Same lookup-then-link pattern as SaveProduct, applied to asset types and their
            // WorkGroupAssetType links.
            assetType = _Realm.All<AssetTypes>().FirstOrDefault(x => x.Code == _UiAssetTypeMini.Code && x.IsFolder == false);

            if (assetType == null)
            {
                assetType = _Realm.Add(new AssetTypes(_UiAssetTypeMini, _Realm), update: true);
                _Realm.Add(new WorkGroupAssetType(assetType.Code, assetType, workGroup));
            }
            else
            {
                var workGroupAssetypes = _Realm.All<WorkGroupAssetType>().FirstOrDefault(w => w.Code == assetType.Code && w.WorkGroup == workGroup);

                if (workGroupAssetypes == null)
                {
                    _Realm.Add(new WorkGroupAssetType(assetType.Code, assetType, workGroup));
                }
            }

            return assetType;
        }

        /// <summary>
        /// Inserts/updates the given Person received from the Server
        /// </summary>
        public virtual People SavePerson(UiPeopleMini _UiPeopleMini, Realm _Realm)
        {
            People person = null;
            WorkGroup workGroup = _Realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);

            // Same lookup-then-link pattern as SaveProduct, applied to people and their
            // WorkGroupPerson links.
            person = _Realm.All<People>().FirstOrDefault(x => x.Code == _UiPeopleMini.Code && x.IsFolder == false);

            if (person == null)
            {
                person = _Realm.Add(new People(_UiPeopleMini, _Realm), update: true);
                // The link takes its code from the incoming server record, whereas the
                // existing-record branch uses the stored person's code.
                _Realm.Add(new WorkGroupPerson(_UiPeopleMini.Code, person, workGroup));
            }
            else
            {
                var workGroupPerson = _Realm.All<WorkGroupPerson>().FirstOrDefault(w => w.Code == person.Code && w.WorkGroup == workGroup);

                if (workGroupPerson == null)
                {
                    _Realm.Add(new WorkGroupPerson(person.Code, person, workGroup));
                }
            }

            return person;
        }

        /// <summary>
        /// Inserts/updates the given CostCentre received from the Server
        /// </summary>
        public virtual CostCentres SaveCostCentres(UiCostCentreMini _UiCostCentreMini, Realm _Realm)
        {
            CostCentres costCentre = null;
            WorkGroup workGroup = _Realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);

            // Same lookup-then-link pattern as SaveProduct, applied to cost centres and their
            // WorkGroupCostCentre links.
            costCentre = _Realm.All<CostCentres>().FirstOrDefault(x => x.Code == _UiCostCentreMini.Code && x.IsFolder == false);

            if (costCentre == null)
            {
                costCentre = _Realm.Add(new CostCentres(_UiCostCentreMini, _Realm), update: true);
                _Realm.Add(new WorkGroupCostCentre(costCentre.Code, costCentre, workGroup));
            }
            else
            {
                var workGroupCostCentre = _Realm.All<WorkGroupCostCentre>().FirstOrDefault(w => w.Code == costCentre.Code && w.WorkGroup == workGroup);

                if (workGroupCostCentre == null)
                {
                    _Realm.Add(new WorkGroupCostCentre(costCentre.Code, costCentre, workGroup));
                }
            }

            return costCentre;
        }
        #endregion
        #region Save changes to the Server
        /// <summary>
        /// Fetches the EntityUpdate statuses from the server and updates the matching Realm objects
        /// </summary>
        public virtual async Task FetchQueryJobsOnServerAsync(string _UserCode, string _LastChangeDate)
        {
            Log.Info("Fetching Query Jobs on Server");

            try
            {
                // The server returns the status of requests for this user, using _LastChangeDate
                // as passed in; the network call happens before any Realm write is opened.
                List<UiEntityUpdateStatus> ids = await GarveviaApi.Instance.GetQueryJobsOnServer(_UserCode, _LastChangeDate);

                // The instance is taken after the await, so it belongs to the thread the method
                // resumes on; Realm instances must not cross threads.
                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

                using (Transaction transaction = realm.BeginWrite())
                {
                    foreach (UiEntityUpdateStatus item in ids)
                    {
                        // Statuses whose PhoneCode has no local EntityUpdate are skipped silently.
                        var entityUpdate = realm.Find<EntityUpdate>(item.PhoneCode);
                        if (entityUpdate != null)
                        {
                            // A server code is written only when none is stored yet, so an
                            // existing EntityCode is never overwritten, and a null item.Code
                            // leaves it empty.
                            if (entityUpdate.EntityCode == null)
                            {
                                if (item.Code != null)
                                {
                                    entityUpdate.EntityCode = item.Code;
                                }
                            }

                            // Status mapping, for example IsProcessed true gives Processed; false
                            // with LastError "timeout" gives Error; false with an empty LastError
                            // gives Unprocessed and leaves ProcessedDateTime unchanged.
                            if (item.IsProcessed)
                            {
                                entityUpdate.RequestStatus = RequestStatusEnum.Processed;                               
                                entityUpdate.ProcessedDateTime = item.ProcessedDateTime;
                            }
                            else if (!item.IsProcessed && !String.IsNullOrEmpty(item.LastError))
                            {
                                entityUpdate.RequestStatus = RequestStatusEnum.Error;
                                entityUpdate.ProcessedDateTime = item.ProcessedDateTime;
                                entityUpdate.LastError = item.LastError;
                            }
                            else if (!item.IsProcessed && String.IsNullOrEmpty(item.LastError))
                            {
                                entityUpdate.RequestStatus = RequestStatusEnum.Unprocessed;
                            }

                        }
                    }
                    // All statuses commit together; if anything throws inside the loop, the using
                    // block disposes the transaction uncommitted and Realm rolls back every change
                    // made in it.
                    transaction.Commit();
                }
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                // The failure is logged and rethrown unchanged, so callers still see it.
                throw;
            }
        }

        /// <summary>
        /// Sends an EntityUpdate item to the server to be processed
        /// </summary>
        public virtual async Task<UiEntityUpdateStatus> SyncEntityUpdateAsync(UiEntityUpdate _UiEntityUpdate, bool _DoNow)
        {
            Log.Info("Syncing Entity Update Record to the Server");

            try
            {

                // _DoNow is passed straight through to the API call; the local record is changed
                // only after the server replies.
                UiEntityUpdateStatus entityStatus = await GarveviaApi.Instance.PostEntityUpdate(_UiEntityUpdate, _DoNow);              
                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

                using (Transaction transaction = realm.BeginWrite())
                {
                    // Both the status record and the entity returned by the server are written in
                    // this one transaction, so they are stored together or not at all.
                    EntityUpdate entityUpdate = UpdateEntityStatus(entityStatus, realm);
                    SaveEntity(entityStatus, realm);

                    // Adding with update: true inserts the record, or overwrites the stored one
                    // that has the same primary key.
                    realm.Add(entityUpdate, update: true);

                    transaction.Commit();
                }

                return entityStatus;
            }
            catch (Exception ex)
            {
                // This path runs whether the API call or the local write failed; a failed write
                // transaction has already been disposed and rolled back by this point.
                Log.Exception(ex);

                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

                using (Transaction transaction = realm.BeginWrite())
                {
                    // The request is found by its PhoneCode; if it was never stored locally,
                    // nothing is marked.
                    var entityUpdate = realm.Find<EntityUpdate>(_UiEntityUpdate.PhoneCode);
                    if (entityUpdate != null)
                    {
                        // FailedToSubmit marks the request as not accepted by the server, as
                        // distinct from Error, which the server itself reports.
                        entityUpdate.RequestStatus = RequestStatusEnum.FailedToSubmit;
                        realm.Add(entityUpdate, update: true);
                    }

                    transaction.Commit();
                }

                // The exception is rethrown after the local status is committed, so callers see
                // the original failure.
                throw;
            }
        }
        #endregion
    }
}
