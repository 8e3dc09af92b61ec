using GalmeVio;
using Xunit;
using static GalmeVio.G;

namespace PelleRel.Tests.Models
{
    /// <summary>
    /// The entity-type rules the app takes from GalmeVio when it opens a screen by entity name
    /// (HcGlobalTools.GetEntityTypeFromName / EntityHasBarcode, EnumHelper.GetEntityDataMapping).
    /// </summary>
    public class EntityTypeRulesTests
    {
        [Theory]
        [InlineData("Asset", Entities.Asset)]
        [InlineData("workorder", Entities.WorkOrder)]   // enum name, any case
        [InlineData("HE", Entities.Problem)]            // two-letter GarveVia code
        [InlineData("PJ", Entities.Project)]            // shared code: the first entity that carries it
        [InlineData("Nonsense", Entities.None)]
        [InlineData(null, Entities.None)]
        public void GetEntityTypeFromName_ReadsNameOrCode(string? name, Entities expected)
        {
            // Unknown names and null both come back as Entities.None rather than throwing, so a
            // caller can test for None before opening a screen.
            Assert.Equal(expected, HcGlobalTools.GetEntityTypeFromName(name));
        }

        [Theory]
        [InlineData(Entities.Asset, true)]
        [InlineData(Entities.Problem, false)]
        public void EntityHasBarcode_OnlyForBarcodedEntities(Entities type, bool expected)
        {
            Assert.Equal(expected, HcGlobalTools.EntityHasBarcode(type));
        }

        [Theory]
        [InlineData(Entities.Asset, "AE")]
        [InlineData(Entities.AssetStatus, "NN")]        // no mapping: the "none" code
        public void GetEntityDataMapping_GivesTwoLetterCode(Entities type, string expected)
        {
            // Every type yields a code. A type without a mapping falls back to "NN", never to null
            // or an empty string.
            Assert.Equal(expected, EnumHelper.GetEntityDataMapping(type));
        }
    }
}
