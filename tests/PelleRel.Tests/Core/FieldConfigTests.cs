using System.Linq;
using PelleRel.Common.LocalModel;
using Realms;
using Xunit;

namespace PelleRel.Tests.Core
{
    /// <summary>
    /// The edit screens build their fields from the field configuration tables.
    /// </summary>
    public class FieldConfigTests
    {
        [Fact]
        public void InitialiseTable_GivesOneOrderedConfigPerField_AgainAfterReseeding()
        {
            var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
            ProblemFieldConfig.InitialiseTable(realm);
            ProblemFieldConfig.InitialiseTable(realm);

            var configs = realm.All<ProblemFieldConfig>().OrderBy(f => f.Order).ToList();
            Assert.Equal(System.Enum.GetValues<ProblemFieldConfig.Ids>(), configs.Select(c => c.Id));

            var code = configs.First(c => c.Id == ProblemFieldConfig.Ids.code);
            Assert.False(code.DisplayOnNew);
            Assert.True(code.ReadOnlyOnEdit);
            Assert.True(configs.First(c => c.Id == ProblemFieldConfig.Ids.description).IsRequired);
            Assert.Equal("ProblemTypeCode", configs.First(c => c.Id == ProblemFieldConfig.Ids.type).FieldId);
        }
    }
}
