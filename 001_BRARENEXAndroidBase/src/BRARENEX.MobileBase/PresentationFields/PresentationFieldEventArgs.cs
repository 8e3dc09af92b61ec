/*
 * Event data that carries the field involved and its integer position. The barcode subclass also
 * carries the captured barcode string.
 */
using BRARENEX.MobileBase.PresentationFields;

namespace BRARENEX.MobileBase.PresentationFields
{
    public class PresentationFieldEventArgs
    {
        public PresentationFieldEventArgs(BasePresentationField _Field, int _Position)
        {
            Field = _Field;
            Position = _Position;
        }

        public BasePresentationField Field { get; }
        public int Position { get; }
    }

    public class BarcodeCapturedEventArgs : PresentationFieldEventArgs
    {
        public string Barcode { get; }

        public BarcodeCapturedEventArgs(string _Barcode, BasePresentationField _Field, int _Position) : base(_Field, _Position)
        {
            Barcode = _Barcode;
        }
    }
}
