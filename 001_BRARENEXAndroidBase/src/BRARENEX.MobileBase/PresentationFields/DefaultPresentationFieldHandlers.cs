namespace BRARENEX.MobileBase.PresentationFields {
    /// <summary>
    /// Delegate used when an event occured that presentation field needs to inform
    /// </summary>
    public delegate void PresentationFieldEventHandler(object _Sender, PresentationFieldEventArgs _E);

    /// <summary>
    /// Delegate used when an picker field's linklist
    /// </summary>
    public delegate System.Collections.Generic.IEnumerable<T> ListProvider<T>(T _Entity);

    /// <summary>
    /// Delegate used when an care object name entry field's backing string needs to be updated
    /// </summary>
    public delegate void SimpleFieldEventHandler(object _Sender, SimpleFieldEventArgs _E);


    /// <summary>
    /// Delegate used when a barcode data has been captured and presentation field must be informed.
    /// </summary>
    public delegate void BarcodeCapturedEventHandler(object _Sender, BarcodeCapturedEventArgs _E);

    /// <summary>
    /// Delegate used when custom recent is applied.
    /// </summary>
    public delegate System.Linq.IQueryable<MobileBase.Model.RecentItem> GetCustomRecentItems(SelectableEntityPresentationField _SelectableEntityField);

    /// <summary>
    /// Delegate used when custom suggest is applied.
    /// </summary>
    public delegate System.Linq.IQueryable<BRARENEX.MobileBase.Interface.IListableEntity> GetCustomSuggestItems(string _SearchValue, SelectableEntityPresentationField _SelectableEntityField);
}
