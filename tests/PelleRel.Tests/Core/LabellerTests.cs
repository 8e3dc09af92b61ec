using System.Linq;
using PelleRel.Common.LocalModel;
using Realms;
using Xunit;

namespace PelleRel.Tests.Core
{
    /// <summary>
    /// Screen texts come from the label tables: the label the server sent, else the default label.
    /// </summary>
    public class LabellerTests
    {
        [Fact]
        public void EmptyTable_IsFilledWithDefaultsBeforeReading()
        {
            var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
            using (var trans = realm.BeginWrite())
            {
                realm.RemoveAll<StockTransferFieldConfig>();
                trans.Commit();
            }

            Assert.Equal("Quantity To Transfer", Labeller.Get<StockTransferFieldConfig>((int)StockTransferFieldConfig.Ids.quantitytotransfer));
            Assert.Equal(System.Enum.GetValues<StockTransferFieldConfig.Ids>().Length, realm.All<StockTransferFieldConfig>().Count());
        }

        [Theory]
        [InlineData(null, "Server Url")]
        [InlineData("", "Server Url")]
        [InlineData("Adresse du serveur", "Adresse du serveur")]
        public void ServerLabel_WinsOverDefault(string serverLabel, string expected)
        {
            var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
            Labeller.Get(MainMenuLabels.ServerURL);
            var label = realm.All<MainMenuLabels>().First(l => l.Id == MainMenuLabels.Ids.prefserverurl);
            try
            {
                using (var trans = realm.BeginWrite())
                {
                    label.Label = serverLabel;
                    trans.Commit();
                }

                Assert.Equal(expected, Labeller.Get(MainMenuLabels.ServerURL));
            }
            finally
            {
                using (var trans = realm.BeginWrite())
                {
                    label.Label = null;
                    trans.Commit();
                }
            }
        }

        [Theory]
        [InlineData((int)MainMenuLabels.StationLabelIndex.SigningIn, "Signing in...")]
        [InlineData((int)MainMenuLabels.StationLabelIndex.Password, "Password")]
        [InlineData(MainMenuLabels.SyncFrame_NextSync, "Next refresh at {0}")]
        public void MainMenuLabels_SeedEveryIdTheScreensRead(int id, string expected)
        {
            var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
            MainMenuLabels.InitialiseTable(realm);

            Assert.Equal(expected, Labeller.Get<MainMenuLabels>(id));
        }
    }
}
