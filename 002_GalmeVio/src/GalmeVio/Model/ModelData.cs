/*
 * Pairs a code with its description and exposes both through domain interfaces.
 */
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    public class ModelData : IModel, ICodeEntity
    {
        public string Code { get; set; }

        public string Description { get; set; }
    }
}
