/*
 * Carries the selected picker field and its position, both set once in the constructor and
 * read-only afterward.
 */
namespace BRARENEX.MobileBase.PresentationFields
{
    public class PickerSelectedEventArgs
    {
        public PickerSelectedEventArgs(SelectableEntityPresentationField _Field, int _Position)
        {
            Field = _Field;
            Position = _Position;
        }

        public SelectableEntityPresentationField Field { get; }
        public int Position { get; }
    }
}
