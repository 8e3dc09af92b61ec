namespace PelleRel.Common.LocalModel
{
    public partial class SupplierLabels
    {
        /// <summary>
        /// Ids of the supplier labels
        /// </summary>
        public enum Ids
        {
        }
    }
}
