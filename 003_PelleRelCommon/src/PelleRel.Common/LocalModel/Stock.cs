/*
 * Stores a stock record in Realm and fills it from two kinds of UI message. A mini message copies
 * only the code fields. An entity-update message also resolves the Product, StockType and Supplier
 * links by finding non-folder records with matching codes in the given Realm. UpdateEntity changes
 * an existing record but writes only the fields that arrive non-empty.
 */
using System;
using System.Linq;
using PelleRel.Common.Interfaces;
using Realms;

#nullable disable

namespace PelleRel.Common.LocalModel
{
    [Preserve(AllMembers = true, Conditional = false)]
    public class Stock : RealmObject, IStock, IUpdatable
    {
        /// <summary>
        /// Realm primary key, so no two stored stocks can share a Code.
        /// </summary>
        [PrimaryKey]
        [Preserve]
        public string Code { get; set; }
        /// <summary>
        /// Indexed so Realm queries that filter on Barcode can use the index.
        /// </summary>
        [Indexed]
        [Preserve]
        public string Barcode { get; set; }
        [Preserve]
        public string Description { get; set; }

        [Preserve]
        public string SerialNumber { get; set; }
        [Preserve]
        public string AlternateCode { get; set; }
        [Preserve]
        public string ProductCode { get; set; }
        [Preserve]
        public string StockTypeCode { get; set; }
        [Preserve]
        public string SupplierCode { get; set; }
        [Preserve]
        public Products Product { get; set; }
        [Preserve]
        public Suppliers Supplier { get; set; }
        [Preserve]
        public StockTypes StockType { get; set; }
        /// <summary>
        /// Realm computes this from every StockItem whose Stock points at this object, so it has no
        /// setter.
        /// </summary>
        [Backlink(nameof(StockItem.Stock))]
        [Preserve]
        public IQueryable<StockItem> StockItems { get; }

        /// <summary>
        /// Realm needs a parameterless constructor to build objects it reads back.
        /// </summary>
        [Preserve]
        public Stock()
        {
        }

        /// <summary>
        /// Copies code fields only, so SerialNumber and the Product, StockType and Supplier links
        /// stay null.
        /// </summary>
        public Stock(GalmeVio.UI.Mobile.UiStockMini _UiStockMini)
        {
            Code = _UiStockMini.Code;
            Barcode = _UiStockMini.Barcode;
            Description = _UiStockMini.Description;
            AlternateCode = _UiStockMini.AlternateCode;
            ProductCode = _UiStockMini.ProductCode;
            StockTypeCode = _UiStockMini.StockTypeCode;
            SupplierCode = _UiStockMini.SupplierCode;
        }
        public Stock(GalmeVio.UI.Mobile.UiEntityUpdate _UiEntityUpdate , Realm _Realm)
        {
            string lValue;

            // Each field takes whatever TryGetValue writes out, even when the key is absent.
            // Because lValue is an out argument, every call rewrites it, so no value carries over
            // to the next field.
            Code = _UiEntityUpdate.PhoneCode;

            _UiEntityUpdate.Items.TryGetValue("Barcode", out lValue);
            Barcode = lValue;

            _UiEntityUpdate.Items.TryGetValue("SerialNumber", out lValue);
            SerialNumber = lValue;

            _UiEntityUpdate.Items.TryGetValue("Description", out lValue);
            Description = lValue;

            _UiEntityUpdate.Items.TryGetValue("AlternateCode", out lValue);
            AlternateCode = lValue;

            _UiEntityUpdate.Items.TryGetValue("ProductCode", out lValue);
            ProductCode = lValue;
            // ProductCode is set first because the filter reads it. If no non-folder product has
            // that code, FirstOrDefault yields null and Product stays unlinked while ProductCode
            // keeps the text.
            Product = _Realm.All<Products>().FirstOrDefault(x => x.Code == this.ProductCode && x.IsFolder==false);

            _UiEntityUpdate.Items.TryGetValue("StockTypeCode", out lValue);
            StockTypeCode = lValue;
            StockType = _Realm.All<StockTypes>().FirstOrDefault(x => x.Code == this.StockTypeCode && x.IsFolder == false);

            _UiEntityUpdate.Items.TryGetValue("SupplierCode", out lValue);
            SupplierCode = lValue;
            Supplier = _Realm.All<Suppliers>().FirstOrDefault(x => x.Code == this.SupplierCode && x.IsFolder == false);
        }

        /// <summary>
        /// Unlike the constructor, a missing or empty value leaves the field as it is, so an update
        /// cannot clear a field. For example, Items with Barcode "" and Description "Bolt" changes
        /// only Description.
        /// </summary>
        public void UpdateEntity(GalmeVio.UI.Mobile.UiEntityUpdate _UiEntityUpdate , Realm _Realm)
        {
            string lValue;

            _UiEntityUpdate.Items.TryGetValue("Barcode", out lValue);
            if (!String.IsNullOrEmpty(lValue))
            {
                Barcode = lValue;
            }

            _UiEntityUpdate.Items.TryGetValue("SerialNumber", out lValue);
            if (!String.IsNullOrEmpty(lValue))
            {
                SerialNumber = lValue;
            }
            _UiEntityUpdate.Items.TryGetValue("Description", out lValue);
            if (!String.IsNullOrEmpty(lValue))
            {
                Description = lValue;
            }

            _UiEntityUpdate.Items.TryGetValue("AlternateCode", out lValue);
            if (!String.IsNullOrEmpty(lValue))
            {
                AlternateCode = lValue;
            }

            _UiEntityUpdate.Items.TryGetValue("ProductCode", out lValue);
            if (!String.IsNullOrEmpty(lValue))
            {
                // A new code re-resolves the link, so a code with no matching non-folder product
                // sets Product to null.
                ProductCode = lValue;
                Product = _Realm.All<Products>().FirstOrDefault(x => x.Code == this.ProductCode && x.IsFolder == false);
            }

            _UiEntityUpdate.Items.TryGetValue("StockTypeCode", out lValue);
            if (!String.IsNullOrEmpty(lValue))
            {
                StockTypeCode = lValue;
                StockType = _Realm.All<StockTypes>().FirstOrDefault(x => x.Code == this.StockTypeCode && x.IsFolder == false);
            }

            _UiEntityUpdate.Items.TryGetValue("SupplierCode", out lValue);
            if (!String.IsNullOrEmpty(lValue))
            {
                SupplierCode = lValue;
                Supplier = _Realm.All<Suppliers>().FirstOrDefault(x => x.Code == this.SupplierCode && x.IsFolder == false);
            }
        }
    }
}
