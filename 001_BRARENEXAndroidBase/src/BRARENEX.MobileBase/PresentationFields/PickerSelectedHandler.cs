using BRARENEX.MobileBase.Interface;
using BRARENEX.MobileBase.Model;
using System;

namespace BRARENEX.MobileBase.PresentationFields {
    /// <summary>
    /// Delegate used by a presentation field managing PickerThing to advise of redisplaying
    /// </summary>
    public delegate void PickerSelectedHandler(object _Sender, PickerSelectedEventArgs _E);
}
