/*
 * Defines three Realm-persisted model classes and one plain data holder. Each Realm class keeps a
 * private field per property. While an instance is unmanaged, its getters and setters use those
 * fields and raise PropertyChanged; once it is managed, they read and write the database through
 * the RealmObject accessors instead. Each Realm class carries a nested RealmHelper, named in its
 * Woven attribute, that Realm uses to create blank instances, copy field values into a newly
 * managed object and read the primary key. Constructors fill an unmanaged object from UI-layer
 * types so it can be added to a Realm afterwards.
 */
using System.Collections.Generic;
using Realms;
using PelleRel.Common.Interfaces;
using GalmeVio.UI.Mobile;
using System;

namespace PelleRel.Common.LocalModel
{
    /// <summary>
    /// Preserve keeps the type's members from being stripped by the linker, and Woven points Realm
    /// at the nested helper that creates and copies instances of this class.
    /// </summary>
    [Realms.PreserveAttribute(true, false)]
    [Realms.WovenAttribute(typeof(UnitTypes.RealmHelper))]
    public class UnitTypes : Realms.RealmObject, PelleRel.Common.Interfaces.ICodeData
    {
        #region Constructors
        /// <summary>
        /// Parameterless constructor needed by RealmHelper.CreateInstance; it leaves both fields
        /// null.
        /// </summary>
        [Realms.PreserveAttribute()]
        public UnitTypes()
        {
        }

        // Object Constructor usable from code
        public UnitTypes(UIAssetUnits _UiAssetUnits)
        {
            // The object is unmanaged here, so these assignments only set the private fields and
            // raise PropertyChanged; nothing is stored until the object is added to a Realm.
            Code = _UiAssetUnits.UnitTypeCode;
            Data = _UiAssetUnits.UnitType;
        }
        #endregion //Constructors


        #region Private Members
        // Private members
        private string _code;
        /// <summary>
        /// Backing fields hold values only while the object is unmanaged; after that the properties
        /// ignore them, except that CopyToRealm reads them to move values across.
        /// </summary>
        private string _data;

        #endregion //Private Members


        #region Public Properties

        #region Implement ICodeData

        /// <summary>
        /// Code is the primary key, so it must be unique among stored UnitTypes;
        /// TryGetPrimaryKeyValue hands it to Realm.
        /// </summary>
        [Realms.PrimaryKeyAttribute()]
        [Realms.PreserveAttribute()]
        [Realms.WovenPropertyAttribute()]
        public string Code
        {
            get
            {
                // IsManaged picks the source: the stored object when managed, otherwise the
                // private field.
                if (IsManaged)
                {
                    return GetStringValue("Code");
                }
                return _code;
            }
            set
            {
                // The unmanaged branch returns early after raising PropertyChanged itself; the
                // managed branch raises no event in this setter.
                if (!IsManaged)
                {
                    _code = value;
                    RaisePropertyChanged("Code");
                    return;
                }
                // Primary-key properties are written through the Unique accessor, while Data below
                // uses the plain string setter.
                SetStringValueUnique("Code", value);
            }
        }

        [Realms.PreserveAttribute()]
        [Realms.WovenPropertyAttribute()]
        public string Data
        {
            get
            {
                if (IsManaged)
                {
                    return GetStringValue("Data");
                }
                return _data;
            }
            set
            {
                if (!IsManaged)
                {
                    _data = value;
                    RaisePropertyChanged("Data");
                    return;
                }
                SetStringValue("Data", value);
            }
        }

        #endregion

        #endregion //Public Properties

        /// <summary>
        /// Helper that Realm reaches through the Woven attribute to build, populate and key
        /// UnitTypes instances.
        /// </summary>
        private class RealmHelper : global::Realms.Weaving.IRealmObjectHelper
        {
            [Realms.PreserveAttribute()]
            public RealmHelper()
            {
            }

            /// <summary>
            /// Returns an empty unmanaged instance for Realm to fill, relying on the parameterless
            /// constructor.
            /// </summary>
            public global::Realms.RealmObject CreateInstance()
            {
                return new PelleRel.Common.LocalModel.UnitTypes();
            }

            [Realms.PreserveAttribute()]
            public void CopyToRealm(global::Realms.RealmObject instance, bool update, bool skipDefaults)
            {
                var typedInstance = (PelleRel.Common.LocalModel.UnitTypes)instance;
                // With skipDefaults false the field is always copied; with it true a null _data is
                // skipped, leaving the stored value alone. Code is not copied here; its value is
                // supplied through TryGetPrimaryKeyValue.
                if (!skipDefaults || typedInstance._data != null)
                {
                    // Once the instance is managed, this assignment runs the setter's Realm
                    // branch, moving the field value into the stored object.
                    typedInstance.Data = typedInstance._data;
                }
            }

            [Realms.PreserveAttribute()]
            public bool TryGetPrimaryKeyValue(global::Realms.RealmObject instance, out object value)
            {
                var typedInstance = (PelleRel.Common.LocalModel.UnitTypes)instance;
                // A null Code is passed through as the key value, and the method still returns
                // true.
                value = typedInstance.Code;
                return true;
            }
        }
    }

    /// <summary>
    /// Plain holder grouping a list of RFID strings with location, cost centre and person values;
    /// it has no persistence logic of its own.
    /// </summary>
    public class AuditRfidProperties : IMcRfidBulkAsset
    {
        /// <summary>
        /// The class never creates this list, so RFIDs stays null until a caller assigns one.
        /// </summary>
        public List<string> RFIDs { get; set; }
        public string Location { get; set; }
        public string CostCentre { get; set; }
        public string Person { get; set; }

    }

    /// <summary>
    /// Same Preserve and Woven pattern as UnitTypes, here binding FileDetails to its own
    /// RealmHelper.
    /// </summary>
    [Realms.PreserveAttribute(true, false)]
    [Realms.WovenAttribute(typeof(FileDetails.RealmHelper))]
    public class FileDetails : Realms.RealmObject, PelleRel.Common.Interfaces.IFile
    {

        #region Constructors

        [Realms.PreserveAttribute()]
        public FileDetails()
        {
        }
        // Create object from UIFile object
        public FileDetails( UIFile _UIFile )
        {
            Code = _UIFile.Code;
            Description = _UIFile.Description;
            FileCode = _UIFile.FileCode;
            FileName = _UIFile.Filename;
            // int.Parse throws if the UI's FileSize text is null, not a whole number, or out of
            // int range; for example "2048" becomes 2048.
            FileSize = int.Parse(_UIFile.FileSize);
            FileUri = _UIFile.FileUri;
        }

        /// <summary>
        /// Builds a record from UiFileMini: FileCode comes from FileId and Description fills both
        /// Description and FileName, while Code and FileUri stay null and IsLocal stays false.
        /// </summary>
        public FileDetails( UiFileMini _UIFileMini )
        {
            FileCode = _UIFileMini.FileId;
            Description = _UIFileMini.Description;
            FileName = _UIFileMini.Description;
            FileSize = _UIFileMini.FileSize;
        }

        #endregion //Constructors


        #region Private Members
        // Private members

        private int _fileCode;
        private string _fileName;
        private int _fileSize;
        private string _fileUri;
        private string _code;
        private string _description;
        /// <summary>
        /// Neither constructor sets IsLocal, so it starts false and changes only through the
        /// property.
        /// </summary>
        private bool _isLocal;
        #endregion //Private Members


        #region Public Properties

        #region Implement IFile

        /// <summary>
        /// FileCode is the integer primary key reported by TryGetPrimaryKeyValue.
        /// </summary>
        [Realms.PrimaryKeyAttribute()]
        [Realms.PreserveAttribute()]
        [Realms.WovenPropertyAttribute()]
        public int FileCode
        {
            get
            {
                if (IsManaged)
                {
                    // Realm returns a RealmInteger<int>, which the cast turns back into a plain
                    // int.
                    return (int)GetRealmIntegerValue<int>("FileCode");
                }
                return _fileCode;
            }
            set
            {
                if (!IsManaged)
                {
                    _fileCode = value;
                    RaisePropertyChanged("FileCode");
                    return;
                }
                // The value is wrapped as RealmInteger<int> to match the integer accessor used for
                // this key.
                SetRealmIntegerValueUnique<int>("FileCode", (Realms.RealmInteger<int>)value);
            }
        }

        [Realms.PreserveAttribute()]
        [Realms.WovenPropertyAttribute()]
        public string FileName
        {
            get
            {
                if (IsManaged)
                {
                    return GetStringValue("FileName");
                }
                return _fileName;
            }
            set
            {
                if (!IsManaged)
                {
                    _fileName = value;
                    RaisePropertyChanged("FileName");
                    return;
                }
                SetStringValue("FileName", value);
            }
        }

        [Realms.PreserveAttribute()]
        [Realms.WovenPropertyAttribute()]
        public int FileSize
        {
            get
            {
                if (IsManaged)
                {
                    return (int)GetRealmIntegerValue<int>("FileSize");
                }
                return _fileSize;
            }
            set
            {
                if (!IsManaged)
                {
                    _fileSize = value;
                    RaisePropertyChanged("FileSize");
                    return;
                }
                SetRealmIntegerValue<int>("FileSize", (Realms.RealmInteger<int>)value);
            }
        }

        [Realms.PreserveAttribute()]
        [Realms.WovenPropertyAttribute()]
        public string FileUri
        {
            get
            {
                if (IsManaged)
                {
                    return GetStringValue("FileUri");
                }
                return _fileUri;
            }
            set
            {
                if (!IsManaged)
                {
                    _fileUri = value;
                    RaisePropertyChanged("FileUri");
                    return;
                }
                SetStringValue("FileUri", value);
            }
        }

        /// <summary>
        /// Code is indexed but not a key, so several FileDetails may share one Code, and the index
        /// serves queries that filter on it.
        /// </summary>
        [Realms.IndexedAttribute()]
        [Realms.PreserveAttribute()]
        [Realms.WovenPropertyAttribute()]
        public string Code
        {
            get
            {
                if (IsManaged)
                {
                    return GetStringValue("Code");
                }
                return _code;
            }
            set
            {
                if (!IsManaged)
                {
                    _code = value;
                    RaisePropertyChanged("Code");
                    return;
                }
                SetStringValue("Code", value);
            }
        }

        [Realms.PreserveAttribute()]
        [Realms.WovenPropertyAttribute()]
        public string Description
        {
            get
            {
                if (IsManaged)
                {
                    return GetStringValue("Description");
                }
                return _description;
            }
            set
            {
                if (!IsManaged)
                {
                    _description = value;
                    RaisePropertyChanged("Description");
                    return;
                }
                SetStringValue("Description", value);
            }
        }

        [Realms.PreserveAttribute()]
        [Realms.WovenPropertyAttribute()]
        public bool IsLocal
        {
            get
            {
                if (IsManaged)
                {
                    return GetBooleanValue("IsLocal");
                }
                return _isLocal;
            }
            set
            {
                if (!IsManaged)
                {
                    _isLocal = value;
                    RaisePropertyChanged("IsLocal");
                    return;
                }
                SetBooleanValue("IsLocal", value);
            }
        }

        #endregion
        #endregion //Public Properties

        private class RealmHelper : global::Realms.Weaving.IRealmObjectHelper
        {
            [Realms.PreserveAttribute()]
            public RealmHelper()
            {
            }

            public global::Realms.RealmObject CreateInstance()
            {
                return new PelleRel.Common.LocalModel.FileDetails();
            }

            [Realms.PreserveAttribute()]
            public void CopyToRealm(global::Realms.RealmObject instance, bool update, bool skipDefaults)
            {
                var typedInstance = (PelleRel.Common.LocalModel.FileDetails)instance;
                // Each property is copied unless skipDefaults is true and its field holds the
                // type's default (null, 0 or false). Example: with skipDefaults true, a _fileSize
                // of 0 is not written, while 512 is.
                if (!skipDefaults || typedInstance._fileName != null)
                {
                    typedInstance.FileName = typedInstance._fileName;
                }
                if (!skipDefaults || typedInstance._fileSize != default(int))
                {
                    typedInstance.FileSize = typedInstance._fileSize;
                }
                if (!skipDefaults || typedInstance._fileUri != null)
                {
                    typedInstance.FileUri = typedInstance._fileUri;
                }
                if (!skipDefaults || typedInstance._code != null)
                {
                    typedInstance.Code = typedInstance._code;
                }
                if (!skipDefaults || typedInstance._description != null)
                {
                    typedInstance.Description = typedInstance._description;
                }
                // Because false is the bool default, with skipDefaults set an unmanaged IsLocal of
                // false leaves the stored value unchanged.
                if (!skipDefaults || typedInstance._isLocal != false)
                {
                    typedInstance.IsLocal = typedInstance._isLocal;
                }
            }

            [Realms.PreserveAttribute()]
            public bool TryGetPrimaryKeyValue(global::Realms.RealmObject instance, out object value)
            {
                var typedInstance = (PelleRel.Common.LocalModel.FileDetails)instance;
                // The int key is boxed into the out object, and the method reports success for
                // every instance.
                value = typedInstance.FileCode;
                return true;
            }
        }
    }

    [Realms.PreserveAttribute(true, false)]
    [Realms.WovenAttribute(typeof(HcBarcodeItem.RealmHelper))]

    public class HcBarcodeItem : Realms.RealmObject, PelleRel.Common.Interfaces.ICodeData
    {

        #region Constructors

        [Realms.PreserveAttribute()]
        public HcBarcodeItem()
        {
        }
        // Object Constructor usable from code
        public HcBarcodeItem( string _Code, string _Barcode )
        {
            Code = _Code;
            Data = _Barcode;
            // The two-argument constructor fills HcType with the fixed value "NN"; the
            // three-argument form lets the caller choose it.
            HcType = "NN";
        }
        public HcBarcodeItem( string _Code, string _Barcode, string _HcType )
        {
            Code = _Code;
            Data = _Barcode;
            HcType = _HcType;
        }

        #endregion //Constructors


        #region Private Members
        // Private members
        private string _code;
        private string _data;
        /// <summary>
        /// As in the other classes, these fields matter only before the object is managed and
        /// during CopyToRealm.
        /// </summary>
        private string _hcType;

        #endregion //Private Members


        #region Public Properties

        #region Implement ICodeData

        /// <summary>
        /// Code is the unique key, while Data and HcType are indexed so lookups by barcode or type
        /// can use the index.
        /// </summary>
        [Realms.PrimaryKeyAttribute()]
        [Realms.PreserveAttribute()]
        [Realms.WovenPropertyAttribute()]
        public string Code
        {
            get
            {
                if (IsManaged)
                {
                    return GetStringValue("Code");
                }
                return _code;
            }
            set
            {
                if (!IsManaged)
                {
                    _code = value;
                    RaisePropertyChanged("Code");
                    return;
                }
                // The key is written through the Unique accessor, unlike the indexed Data and
                // HcType setters below.
                SetStringValueUnique("Code", value);
            }
        }

        [Realms.IndexedAttribute()]
        [Realms.PreserveAttribute()]
        [Realms.WovenPropertyAttribute()]
        public string Data
        {
            get
            {
                if (IsManaged)
                {
                    return GetStringValue("Data");
                }
                return _data;
            }
            set
            {
                if (!IsManaged)
                {
                    _data = value;
                    RaisePropertyChanged("Data");
                    return;
                }
                SetStringValue("Data", value);
            }
        }

        [Realms.IndexedAttribute()]
        [Realms.PreserveAttribute()]
        [Realms.WovenPropertyAttribute()]
        public string HcType
        {
            get
            {
                if (IsManaged)
                {
                    return GetStringValue("HcType");
                }
                return _hcType;
            }
            set
            {
                if (!IsManaged)
                {
                    _hcType = value;
                    RaisePropertyChanged("HcType");
                    return;
                }
                SetStringValue("HcType", value);
            }
        }

        #endregion

        #endregion //Public Properties

        private class RealmHelper : global::Realms.Weaving.IRealmObjectHelper
        {
            [Realms.PreserveAttribute()]
            public RealmHelper()
            {
            }

            /// <summary>
            /// Returns a blank HcBarcodeItem, so HcType is null rather than "NN" until Realm or a
            /// caller fills it.
            /// </summary>
            public global::Realms.RealmObject CreateInstance()
            {
                return new PelleRel.Common.LocalModel.HcBarcodeItem();
            }

            [Realms.PreserveAttribute()]
            public void CopyToRealm(global::Realms.RealmObject instance, bool update, bool skipDefaults)
            {
                var typedInstance = (PelleRel.Common.LocalModel.HcBarcodeItem)instance;
                // The key Code is left out of the copy; Data and HcType are copied, each skipped
                // when it is null and skipDefaults is true.
                if (!skipDefaults || typedInstance._data != null)
                {
                    typedInstance.Data = typedInstance._data;
                }
                if (!skipDefaults || typedInstance._hcType != null)
                {
                    typedInstance.HcType = typedInstance._hcType;
                }
            }

            [Realms.PreserveAttribute()]
            public bool TryGetPrimaryKeyValue(global::Realms.RealmObject instance, out object value)
            {
                var typedInstance = (PelleRel.Common.LocalModel.HcBarcodeItem)instance;
                // Code is returned as the key, and true is returned even when Code is null.
                value = typedInstance.Code;
                return true;
            }
        }
    }

}
