namespace PelleRel.Common.CustomArgs;


/// <summary>
/// Entity types for sync
/// </summary>
public enum SyncEntityTypes
{
    /// <summary>
    /// Assets
    /// </summary>
    assets,
    
    /// <summary>
    /// Asset MoreText
    /// </summary>
    assetmoretext,
    
    /// <summary>
    /// Asset Presets
    /// </summary>
    assetpresets,
    
    /// <summary>
    /// Asset Global Presets
    /// </summary>
    assetglobalpresets,
    
    /// <summary>
    /// Asset Units
    /// </summary>
    assetunits,
    
    /// <summary>
    /// Problems
    /// </summary>
    problems,
    
    /// <summary>
    /// Problem MoreText
    /// </summary>
    problemmoretext,
    
    /// <summary>
    /// Problem presets
    /// </summary>
    problempresets,
    
    /// <summary>
    /// Problem Global presets
    /// </summary>
    problemglobalpresets,
    
    /// <summary>
    /// Problem Actions
    /// </summary>
    problemactions,
    
    /// <summary>
    /// Work Orders
    /// </summary>
    workorders,

    /// <summary>
    /// Work Order MoreText
    /// </summary>
    workordermoretext,

    /// <summary>
    /// Work Order presets
    /// </summary>
    workorderpresets,
    
    /// <summary>
    /// Work Order Global presets
    /// </summary>
    workorderglobalpresets,

    /// <summary>
    /// Work Order Actions
    /// </summary>
    workorderactions,

    /// <summary>
    /// Deleted entities
    /// </summary>
    deletedentities,

    /// <summary>
    /// Unknown entity type
    /// </summary>
    unknown,

    /// <summary>
    /// Upload
    /// </summary>
    upload,

    /// <summary>
    /// Offline photos
    /// </summary>
    offlinephotos,

    /// <summary>
    /// Asset files
    /// </summary>
    assetfiles,

    /// <summary>
    /// Problem Files
    /// </summary>
    problemfiles,

    /// <summary>
    /// Work Order Files
    /// </summary>
    workorderfiles,

    /// <summary>
    /// Offline fetch
    /// </summary>
    offlinefetch,

    /// <summary>
    /// Login fetch
    /// </summary>
    loginfetch,

    /// <summary>
    /// Tasks
    /// </summary>
    tasks,

    /// <summary>
    /// Folders and leaves
    /// </summary>
    foldersandleaves,

    /// <summary>
    /// Stock (list)
    /// </summary>
    stock,

    /// <summary>
    /// Stock Item (specific stock with code known)
    /// </summary>
    stockitem
}
