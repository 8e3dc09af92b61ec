/*
 * Pairs a key with a value; ToString shows only the value.
 */
namespace BRARENEX.MobileBase.PresentationFields
{
    public struct KeyValueItem
    {
        public string Key;

        public string Value;

        public override string ToString()
        {
            return Value;
        }
    }
}
