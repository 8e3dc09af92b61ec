/*
 * Stores stock types in a Realm database as one tree of folders and leaf items. Each node links to
 * its parent folder through Parent, and Realm fills Children from the nodes pointing back, which
 * drives the ISelectableEntity navigation members. The constructors copy fields from folder, leaf
 * or entity-update data, and the Realm-aware ones look up the parent folder by code. HierarchyKey
 * joins the codes along the parent chain and is saved the first time it is read empty.
 */
namespace PelleRel.Common.LocalModel
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using BRARENEX.MobileBase.Interface;
	using static GalmeVio.G;
	using GalmeVio.UI.Mobile;
	using global::Realms;

	public class StockTypes : RealmObject, ISelectableEntity
	{
		public StockTypes()
		{
		}

		public StockTypes(UIFolderLeaf _UIFolderLeaf, Realm _Realm)
		{
			Code = _UIFolderLeaf.Code;
			Description = _UIFolderLeaf.Description;
			PresetClassCode = _UIFolderLeaf.PresetClassCode;
			FolderCode = _UIFolderLeaf.FolderCode;
			// This constructor sets FolderCode from the leaf, and it doubles as the parent code
			// used for the folder lookup below.
			ParentCode = FolderCode;

			Parent = _Realm.All<StockTypes>().FirstOrDefault(x => x.Code == ParentCode &&
			                                                      x.IsFolder);

			HierarchyKey = IsRootFolder || Parent == null ?

				Code ?? "" :

				$"{Parent.HierarchyKey}-{Code}";

			ActionTypeGroupCode = _UIFolderLeaf.ForeignKey;

			IsUseIntegers = _UIFolderLeaf.StockTypeIsUseIntegers;
		}

		public StockTypes(UIFolder _UIFolder)
		{
			Code = _UIFolder.Code;
			FolderID = _UIFolder.FolderID;
			Barcode = _UIFolder.Barcode ?? string.Empty;
			Description = _UIFolder.Description ?? string.Empty;
			FloorNumber = _UIFolder.FloorNumber ?? string.Empty;
			IsFolder = true;
			IsRootFolder = _UIFolder.IsRootFolder;
			HasChildFolders = _UIFolder.HasChildFolders;
			HasItems = _UIFolder.HasItems;
			ItemCount = _UIFolder.ItemCount;
			ParentFolderDescription = _UIFolder.ParentFolder ?? string.Empty;
			ParentCode = _UIFolder.ParentFolderCode ?? string.Empty;
			ParentFolderID = _UIFolder.ParentFolderID;
		}

		/// <summary>
		/// Parent and HierarchyKey are left unset here, so the key is worked out later by the lazy
		/// getter.
		/// </summary>
		public StockTypes(UIFolderLeaf _UIFolderLeaf)
		{
			Code = _UIFolderLeaf.Code;
			Barcode = _UIFolderLeaf.Barcode ?? string.Empty;
			Description = _UIFolderLeaf.Description ?? string.Empty;
			FloorNumber = string.Empty;
			IsFolder = false;
			IsRootFolder = false;
			HasChildFolders = false;
			HasItems = false;
			ItemCount = 0;
			ParentFolderID = _UIFolderLeaf.FolderId;
			ParentCode = _UIFolderLeaf.FolderCode ?? string.Empty;

			ActualDateTime = _UIFolderLeaf.ActualDateTime ?? string.Empty;
			ApiClientReference = _UIFolderLeaf.ApiClientReference ?? string.Empty;
			AssetTypeCode = _UIFolderLeaf.AssetTypeCode ?? string.Empty;
			EngineerCode = _UIFolderLeaf.EngineerCode ?? string.Empty;
			PresetClassCode = _UIFolderLeaf.PresetClassCode ?? string.Empty;
			UserKey1 = _UIFolderLeaf.UserKey1 ?? string.Empty;
			UserKey2 = _UIFolderLeaf.UserKey2 ?? string.Empty;

			ActionTypeGroupCode = _UIFolderLeaf.ForeignKey ?? string.Empty;

			IsUseIntegers = _UIFolderLeaf.StockTypeIsUseIntegers;
		}

		/// <summary>
		/// A key missing from Items leaves its out variable null, which is turned into an empty
		/// string.
		/// </summary>
		public StockTypes(UiEntityUpdate _UiEntityUpdate, Realm _Realm)
		{
			Code = _UiEntityUpdate.PhoneCode;
			_UiEntityUpdate.Items.TryGetValue("FolderCode", out var _FolderCode);
			FolderCode = _FolderCode ?? string.Empty;
			ParentCode = _FolderCode ?? string.Empty;
			Parent = _Realm.All<StockTypes>().FirstOrDefault(x => x.Code == ParentCode &&
			                                                      x.IsFolder);

			HierarchyKey = IsRootFolder || Parent == null ?

				Code ?? "" :

				$"{Parent.HierarchyKey}-{Code}";
			_UiEntityUpdate.Items.TryGetValue("Description", out var _Description);
			Description = _Description ?? string.Empty;
			_UiEntityUpdate.Items.TryGetValue("PresetClassCode", out var _PresetClassCode);
			PresetClassCode = _PresetClassCode ?? string.Empty;
			_UiEntityUpdate.Items.TryGetValue("IsUseIntegers", out var _IsUseIntegers);
			// A missing or unparsable value ("yes", null) leaves the flag false; only text that
			// bool.TryParse accepts, such as "True", sets it.
			bool.TryParse(_IsUseIntegers, out var _BoolIsUseIntegers);
			IsUseIntegers = _BoolIsUseIntegers;
		}

		[Indexed]
		public string Code { get; set; }

		[Indexed]
		public long FolderID { get; set; }

		public bool IsFolder { get; set; }

		public string Description { get; set; }

		public string FolderCode { get; set; }

		public string Barcode { get; set; }

		public string ActualDateTime { get; set; }

		public string ApiClientReference { get; set; }

		public long ParentFolderID { get; set; }

		public string ParentCode { get; set; }

		public string ParentFolderDescription { get; set; }

		public bool HasChildFolders { get; set; }

		public bool HasItems { get; set; }

		public bool IsRootFolder { get; set; }

		public int ItemCount { get; set; }

		public string FloorNumber { get; set; }

		public string AssetTypeCode { get; set; }

		public string EngineerCode { get; set; }

		public string UserKey2 { get; set; }

		public string UserKey1 { get; set; }

		public string PresetClassCode { get; set; }

		public string ActionTypeGroupCode { get; set; }

		public bool IsUseIntegers { get; set; }

		public StockTypes Parent { get; set; }

		/// <summary>
		/// Realm fills this from every StockTypes whose Parent is this object, so it is never
		/// assigned here.
		/// </summary>
		[Backlink(nameof(Parent))]
		public IQueryable<StockTypes> Children { get; }

		/// <summary>
		/// The stored column keeps the name HierarchyKey while the public property below adds lazy
		/// filling around it.
		/// </summary>
		[MapTo(nameof(HierarchyKey))]
		private string _HierarchyKey { get; set; }

		public string HierarchyKey
		{
			get
			{
				// Reading a parent's key can itself fill and save that parent's key, so one read
				// may walk and write up the whole chain.
				if (string.IsNullOrEmpty(_HierarchyKey))
				{
					var _HierarchyKeyValue = Parent == null ?

						Code ?? ""

						: Parent.HierarchyKey + "-" + Code;

					var _Realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

					// Realm does not allow nesting write transactions, so an open one is reused
					// and a new one is committed only when none is active.
					if (_Realm.IsInTransaction)
					{
						_HierarchyKey = _HierarchyKeyValue;
					}
					else
					{
						using var _Transaction = _Realm.BeginWrite();
						_HierarchyKey = _HierarchyKeyValue;
						_Transaction.Commit();
					}
				}

				// When Code is null or empty and there is no parent, the key stays empty, so the
				// computation and write repeat on every read.
				return _HierarchyKey;
			}
			set => _HierarchyKey = value;
		}

		/// <summary>
		/// Counts direct children only, folders and leaves alike.
		/// </summary>
		public int SelectableChildCount => Children.Count();

		public bool IsCaptured { get; set; }

		public IList<string> JobContexts { get; }

		public List<ISelectableEntity> SelectableChildren
		{
			get { var _SelectableChildren = new List<ISelectableEntity>(); foreach (var _StockType in Children) { _SelectableChildren.Add(_StockType); } return _SelectableChildren; }
		}

		public List<ISelectableEntity> FolderChildren
			=> Children.Where(l => l.IsFolder).ToList<ISelectableEntity>();

		public ISelectableEntity SelectableParent => Parent;

		public string DisplayName => Description;

		public string HierarchyName => Description;

		/// <summary>
		/// Only leaf items can be picked; folders serve for navigation.
		/// </summary>
		public bool IsSelectable => !IsFolder;

		public string EntityTypeAbbr => Entities.ST.ToString();
	}
}
