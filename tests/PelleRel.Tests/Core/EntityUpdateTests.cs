using System;
using System.Collections.Generic;
using GalmeVio.UI.Mobile;
using PelleRel.Common;
using PelleRel.Common.LocalModel;
using Realms;
using Xunit;
using static GalmeVio.G;

namespace PelleRel.Tests.Core
{
    /// <summary>
    /// The sync queue: every change the user makes is kept as an EntityUpdate until the server has it.
    /// </summary>
    public class EntityUpdateTests
    {
        [Fact]
        public void QueuedUpdate_KeepsStatusAndPayloadForTheServer()
        {
            ApplicationState.UserID = "tester";
            var phoneCode = Guid.NewGuid().ToString("N");
            var local = new UiEntityUpdate
            {
                EntityType = Entities.Assets.ToString(),
                EntityCode = "A1",
                PhoneCode = phoneCode,
                ActualDateTime = "2024-03-01 10:20:30",
                Items = new Dictionary<string, string> { { "Description", "Pump" }, { "LocationCode", "L9" } },
                PellerelAction = "Edit"
            };

            var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
            using (var trans = realm.BeginWrite())
            {
                realm.Add(new EntityUpdate(local) { RequestStatus = RequestStatusEnum.Pending });
                trans.Commit();
            }

            var queued = Realm.GetInstance(Configuration.GetRealmConfiguration()).Find<EntityUpdate>(phoneCode);
            Assert.Equal(RequestStatusEnum.Pending, queued.RequestStatus);
            Assert.Equal(Entities.Assets, queued.Entity);
            Assert.Equal(PelleRelAction.edit, queued.PellerelAction);

            using (var trans = realm.BeginWrite())
            {
                queued.RequestStatus = RequestStatusEnum.Processed;
                trans.Commit();
            }

            var server = realm.Find<EntityUpdate>(phoneCode).ToServerEntityUpdate();
            Assert.Equal(RequestStatusEnum.Processed, realm.Find<EntityUpdate>(phoneCode).RequestStatus);
            Assert.Equal("Assets", server.EntityType);
            Assert.Equal("A1", server.EntityCode);
            Assert.Equal("edit", server.PellerelAction);
            Assert.Equal("tester", server.User);
            Assert.Equal("2024-03-01 10:20:30", server.ActualDateTime);
            Assert.Equal("Pump", server.Items["Description"]);
            Assert.Equal("L9", server.Items["LocationCode"]);
        }

        [Theory]
        [InlineData("ACI", PelleRelAction.ACI)]              // the edit screen's create
        [InlineData("AssetIssue", PelleRelAction.AssetIssue)] // not the lower-case assetissue of the same letters
        public void QueuedUpdate_KeepsTheActionTheAppNames(string _Action, PelleRelAction _Expected)
        {
            var update = new EntityUpdate(new UiEntityUpdate { PhoneCode = "P1", PellerelAction = _Action, Items = new Dictionary<string, string>() });

            Assert.Equal(_Expected, update.PellerelAction);
            Assert.Equal(_Expected.ToString(), update.ToServerEntityUpdate().PellerelAction);
        }
    }
}
