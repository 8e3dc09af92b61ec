namespace PelleRel.Common.Utils
{
    /// <summary>
    /// An option offered to the user when a scanned barcode is not found
    /// </summary>
    public class Outcome
    {
        /// <summary>
        /// The title of the option
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// The message under the title
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// The entity type the option is about
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// The scanned barcode
        /// </summary>
        public string Barcode { get; set; }
    }

    /// <summary>
    /// The option to create a new entity with the scanned barcode
    /// </summary>
    public class CreateOutcome : Outcome
    {
        /// <summary>
        /// A null _EntityType gives the title "Create ". A null argument leaves a blank in Message,
        /// because concatenation and interpolation turn null into empty text.
        /// </summary>
        public CreateOutcome(string _EntityType, string _Barcode)
        {
            Type = _EntityType;
            Barcode = _Barcode;
            Title = "Create " + _EntityType;
            Message = $"Create a new {_EntityType} with barcode '{_Barcode}'";
        }
    }
}
