/*
 * Resolves parent links in a local Realm database for one synced entity type, turning each
 * record's stored parent code and parent folder ID into a direct Parent reference. The entity name
 * picks which collection is walked. For the location, people, product and cost centre collections,
 * a completion flag on the SyncManager is then raised. All assignments happen inside one write
 * transaction committed at the end, so a failure partway through writes no links.
 */
using GalmeVio;
using GalmeVio.UI.Mobile;
using Microsoft.AppCenter.Analytics;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.Exceptions;
using PelleRel.Common.LocalModel;
using Newtonsoft.Json;
using Realms;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace PelleRel.Common.Sync
{
    public partial class SyncManager
    {
        //*******************************************************
        // Linking Folders with leaves
        //*******************************************************
        private async Task LinkFoldersWithLeavesRoutine(string _Entity)
        {
            Log.Info("Linking Folders with Leaves for Entity = " + _Entity);
            // The Realm instance is opened from the shared configuration. Every Parent assignment
            // below needs an active write transaction on this instance, which is why BeginWrite
            // follows.
            var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
            using (var trans = realm.BeginWrite())
            {
                // The entity name is compared case-sensitively against enum member names, so at
                // most one of the blocks below runs. A name that matches none still opens and
                // commits an empty transaction.
                if (_Entity.Equals(G.Entities.Locations.ToString()))
                {
                    foreach (var location in realm.All<Locations>())
                    {
                        // Root folders and records without a parent code are skipped and keep
                        // whatever Parent they already had. A match needs the same code, ignoring
                        // case, and a FolderID equal to ParentFolderID. For example, ParentCode
                        // "wh1" with ParentFolderID 3 links to the record with Code "WH1" and
                        // FolderID 3; if no such record exists, Parent becomes null. Each record
                        // runs its own query over the whole collection.
                        if (!location.IsRootFolder && !string.IsNullOrEmpty(location.ParentCode))
                            location.Parent = realm.All<Locations>().FirstOrDefault(x => x.Code.Equals(location.ParentCode, StringComparison.OrdinalIgnoreCase)
                            && x.FolderID == location.ParentFolderID);
                    }
                    // This flag is raised before the commit below, so it marks the links as
                    // assigned but not yet persisted.
                    IsLocationsComplete = true;
                }

                if (_Entity.Equals(G.Entities.People.ToString()))
                {
                    foreach (var people in realm.All<People>())
                    {
                        if (!people.IsRootFolder && !string.IsNullOrEmpty(people.ParentCode))
                            people.Parent = realm.All<People>().FirstOrDefault(x => x.Code.Equals(people.ParentCode, StringComparison.OrdinalIgnoreCase)
                            && x.FolderID == people.ParentFolderID);
                    }
                    IsPeopleComplete = true;
                }

                if (_Entity.Equals(G.Entities.Product.ToString()))
                {
                    foreach (var product in realm.All<Products>())
                    {
                        if (!product.IsRootFolder && !string.IsNullOrEmpty(product.ParentCode))
                            product.Parent = realm.All<Products>().FirstOrDefault(x => x.Code.Equals(product.ParentCode, StringComparison.OrdinalIgnoreCase)
                            && x.FolderID == product.ParentFolderID);
                    }
                    IsProductsComplete = true;
                }

                if (_Entity.Equals(G.Entities.CostCentre.ToString()))
                {
                    foreach (var costCentres in realm.All<CostCentres>())
                    {
                        if (!costCentres.IsRootFolder && !string.IsNullOrEmpty(costCentres.ParentCode))
                            costCentres.Parent = realm.All<CostCentres>().FirstOrDefault(x => x.Code.Equals(costCentres.ParentCode, StringComparison.OrdinalIgnoreCase)
                            && x.FolderID == costCentres.ParentFolderID);
                    }
                    IsCostCentresComplete = true;
                }

                // The remaining entity kinds are linked the same way but raise no completion flag.
                if (_Entity.Equals(G.Entities.ProblemType.ToString()))
                {
                    foreach (var problemType in realm.All<ProblemTypes>())
                    {
                        if (!problemType.IsRootFolder && !string.IsNullOrEmpty(problemType.ParentCode))
                            problemType.Parent = realm.All<ProblemTypes>().FirstOrDefault(x => x.Code.Equals(problemType.ParentCode, StringComparison.OrdinalIgnoreCase)
                            && x.FolderID == problemType.ParentFolderID);
                    }
                }

                if (_Entity.Equals(G.Entities.AssetType.ToString()))
                {
                    foreach (var assetType in realm.All<AssetTypes>())
                    {
                        if (!assetType.IsRootFolder && !string.IsNullOrEmpty(assetType.ParentCode))
                            assetType.Parent = realm.All<AssetTypes>().FirstOrDefault(x => x.Code.Equals(assetType.ParentCode, StringComparison.OrdinalIgnoreCase)
                            && x.FolderID == assetType.ParentFolderID);
                    }
                }

                if (_Entity.Equals(G.Entities.StockItemType.ToString()))
                {
                    foreach (var stockType in realm.All<StockTypes>())
                    {
                        if (!stockType.IsRootFolder && !string.IsNullOrEmpty(stockType.ParentCode))
                            stockType.Parent = realm.All<StockTypes>().FirstOrDefault(x => x.Code.Equals(stockType.ParentCode, StringComparison.OrdinalIgnoreCase)
                            && x.FolderID == stockType.ParentFolderID);
                    }
                }

                if (_Entity.Equals(G.Entities.SupplierType.ToString()))
                {
                    foreach (var supplier in realm.All<Suppliers>())
                    {
                        // Suppliers are selected by the SupplierType entity name.
                        if (!supplier.IsRootFolder && !string.IsNullOrEmpty(supplier.ParentCode))
                            supplier.Parent = realm.All<Suppliers>().FirstOrDefault(x => x.Code.Equals(supplier.ParentCode, StringComparison.OrdinalIgnoreCase)
                            && x.FolderID == supplier.ParentFolderID);
                    }
                }

                // The commit persists all links at once; leaving the using block without it
                // discards them.
                trans.Commit();
            }
        }
    }
}
