/*
 * Exercises the basic master-data services for equipment, materiel, roadways and warehouses
 * through the shared Wms fixture. The tests check that adds stamp the signed-in user, that
 * duplicate codes are refused, that deletes depend on lock flags, that lookups answer from stored
 * rows, and that disable and enable toggle IsLock. Each test builds its input with Form and its
 * keys with NewCode, so tests share one store without their codes colliding. DisableThenEnable
 * runs one lock-toggle sequence for both roadways and warehouses through delegates.
 */
using System.Data;
using System.DirectoryServices.Protocols;
using DORDEBEX_Core;
using DORDEBEX_Core.DBManager;
using DORDEBEX_Model.Models;
using Xunit;
using static VelsaVo.Tests.Wms;

namespace VelsaVo.Tests
{
    public class MasterDataTests
    {
        [Fact]
        public void AddEquipmentStampsSignedInUser()
        {
            // A fresh code lets the FindFirst lookup below match only the row added here, even
            // though every test writes to the same store.
            string code = NewCode();
            Assert.True(Basic.EquipmentService.AddData(Form(("EquipmentCode", code), ("EquipmentName", "堆垛机"))).Status);

            var stored = Basic.EquipmentService.Repository.FindFirst(x => x.EquipmentCode == code);
            Assert.Equal("tester", stored.CreateUser);
            Assert.Equal("tester", stored.ModifyUser);
            // Only the date part is compared, so the time of day of the add does not matter.
            Assert.Equal(DateTime.Today, stored.CreateDate.Date);
            Assert.NotNull(stored.ModifyDate);
        }

        [Fact]
        public void AddMaterielRefusesDuplicateCodeAndUpdateStampsModifier()
        {
            var service = Basic.MaterielInfoService;
            string code = NewCode();
            Assert.True(service.AddData(Form(("MaterielCode", code), ("MaterielName", "螺栓"))).Status);

            var duplicate = service.AddData(Form(("MaterielCode", code), ("MaterielName", "螺母")));
            Assert.False(duplicate.Status);
            // The expected refusal message embeds the code that was duplicated.
            Assert.Equal($"数据{code}在表中已存在", duplicate.Message);
            // Single proves that the refused add left no second row behind.
            Assert.Single(service.GetMaterielInfos(new List<string> { code }));

            var stored = service.GetMaterielInfo(code);
            // Changing the signed-in name makes ModifyUser distinguishable from CreateUser after
            // the update; the finally block restores "tester", which the other tests assert
            // against.
            UserContext.Current.UserInfo.User_Name = "editor";
            try
            {
                // The form resends ID and the original CreateDate and CreateUser, and the test
                // expects CreateUser to stay "tester" while only the name and modifier change.
                var form = Form(("ID", stored.ID.ToString()), ("MaterielCode", code), ("MaterielName", "垫片"), ("CreateDate", stored.CreateDate), ("CreateUser", stored.CreateUser));
                Assert.True(service.UpdateData(form).Status);
            }
            finally
            {
                UserContext.Current.UserInfo.User_Name = "tester";
            }
            var updated = service.GetMaterielInfo(code);
            Assert.Equal("垫片", updated.MaterielName);
            Assert.Equal("editor", updated.ModifyUser);
            Assert.Equal("tester", updated.CreateUser);
        }

        [Fact]
        public void DeleteMaterielOnlyWhenAllSelectedAreLocked()
        {
            var service = Basic.MaterielInfoService;
            string locked = NewCode(), unlocked = NewCode();
            // The add results are not asserted; if either add failed, the GetMaterielInfo(...).ID
            // calls below would throw on a null result.
            service.AddData(Form(("MaterielCode", locked), ("IsLock", true)));
            service.AddData(Form(("MaterielCode", unlocked), ("IsLock", false)));
            object[] keys = { service.GetMaterielInfo(locked).ID, service.GetMaterielInfo(unlocked).ID };

            // A mixed selection is refused as a whole, so the locked row survives even though it
            // alone would be deletable.
            Assert.False(service.DeleteData(keys).Status);
            Assert.True(service.ExsitMateriel(locked));

            // With only the locked key selected the delete succeeds, and the unlocked row is left
            // in place.
            Assert.True(service.DeleteData(new object[] { keys[0] }).Status);
            Assert.False(service.ExsitMateriel(locked));
            Assert.True(service.ExsitMateriel(unlocked));
        }

        [Fact]
        public void MaterielLookupsAnswerFromStoredRows()
        {
            var service = Basic.MaterielInfoService;
            string first = NewCode(), second = NewCode(), missing = NewCode();
            service.AddData(Form(("MaterielCode", first), ("MaterielName", "甲")));
            service.AddData(Form(("MaterielCode", second), ("MaterielName", "乙")));

            Assert.True(service.ExsitMateriel(first));
            Assert.False(service.ExsitMateriel(missing));
            Assert.True(service.ExsitMateriels(new List<string> { first, second }));
            // ExsitMateriels is expected to be true only when every listed code exists, so one
            // missing code makes it false.
            Assert.False(service.ExsitMateriels(new List<string> { first, missing }));
            Assert.Equal("乙", service.GetMaterielInfo(second).MaterielName);
            Assert.Null(service.GetMaterielInfo(missing));
            // The missing code is skipped rather than yielding a null entry, so three codes give
            // two rows.
            Assert.Equal(2, service.GetMaterielInfos(new List<string> { first, second, missing }).Count);
        }

        [Fact]
        public void GetMaterialTypesReturnsEveryRow()
        {
            var db = DBServerProvider.DbContext;
            // Material types are inserted directly through the context, because the test uses no
            // service add for them.
            db.Set<Dt_MaterialType>().AddRange(new Dt_MaterialType { MaterialTypeName = "原料" }, new Dt_MaterialType { MaterialTypeName = "成品" });
            db.SaveChanges();

            var content = Basic.MaterielInfoService.GetMaterialTypes(new SearchRequest());
            Assert.True(content.Status);
            var table = Assert.IsType<DataTable>(content.Data);
            // The expected count is read from the table itself rather than fixed at 2, so any
            // material-type rows already present are also expected in the result.
            Assert.Equal(db.Set<Dt_MaterialType>().Count(), table.Rows.Count);
            Assert.Contains(table.Rows.Cast<DataRow>(), x => (string)x["MaterialTypeName"] == "成品");
        }

        [Fact]
        public void RoadwayAddUpdateDelete()
        {
            var service = Basic.RoadwayInfoService;
            string code = NewCode();
            Assert.True(service.AddData(Form(("RoadwayNo", code))).Status);
            var stored = service.Repository.FindFirst(x => x.RoadwayNo == code);
            Assert.Equal("tester", stored.CreateUser);

            string renamed = NewCode();
            // Renaming to a second fresh code lets the lookup prove that the update reached the
            // stored row.
            Assert.True(service.UpdateData(Form(("ID", stored.ID), ("RoadwayNo", renamed))).Status);
            Assert.NotNull(service.Repository.FindFirst(x => x.RoadwayNo == renamed));

            // Here the key is passed as a string, while the warehouse test passes the int ID, so
            // both key forms reach DeleteData.
            Assert.True(service.DeleteData(new object[] { stored.ID.ToString() }).Status);
            Assert.Null(service.Repository.FindFirst(x => x.ID == stored.ID));
        }

        [Fact]
        public void WarehouseAddUpdateDelete()
        {
            var service = Basic.WarehouseService;
            string code = NewCode();
            Assert.True(service.AddData(Form(("WarehouseCode", code), ("WarehouseName", "原料库"))).Status);
            var stored = service.Repository.FindFirst(x => x.WarehouseCode == code);
            Assert.Equal("tester", stored.ModifyUser);

            Assert.True(service.UpdateData(Form(("ID", stored.ID), ("WarehouseCode", code), ("WarehouseName", "成品库"))).Status);
            Assert.Equal("成品库", service.Repository.FindFirst(x => x.ID == stored.ID).WarehouseName);

            Assert.True(service.DeleteData(new object[] { stored.ID }).Status);
            Assert.Null(service.Repository.FindFirst(x => x.ID == stored.ID));
            // Deleting an ID that is already gone is expected to fail.
            Assert.False(service.DeleteData(new object[] { stored.ID }).Status);
        }

        /// <summary>
        /// Runs batch disable, batch enable, single disable, then single enable, and checks IsLock
        /// after each step so that every call must flip the flag. Finally ID 0 must be refused by
        /// both single calls; because || short-circuits, disable(0) runs only when enable(0) fails.
        /// </summary>
        static void DisableThenEnable(int id, Func<int, bool> isLock, Func<int[], WebResponseContent> disableAll, Func<int[], WebResponseContent> enableAll, Func<int, WebResponseContent> disable, Func<int, WebResponseContent> enable)
        {
            Assert.True(disableAll(new[] { id }).Status);
            Assert.True(isLock(id));
            Assert.True(enableAll(new[] { id }).Status);
            Assert.False(isLock(id));
            Assert.True(disable(id).Status);
            Assert.True(isLock(id));
            Assert.True(enable(id).Status);
            Assert.False(isLock(id));
            Assert.False(enable(0).Status || disable(0).Status);
        }

        [Fact]
        public void RoadwayDisableThenEnable()
        {
            var service = Basic.RoadwayInfoService;
            string code = NewCode();
            service.AddData(Form(("RoadwayNo", code)));
            // The same method group fills both the int[] and the int delegates, and C# picks the
            // matching overload for each Func type.
            DisableThenEnable(service.Repository.FindFirst(x => x.RoadwayNo == code).ID, id => service.Repository.FindFirst(x => x.ID == id).IsLock,
                service.RoadwayDisableStatus, service.RoadwayEnableStatus, service.RoadwayDisableStatus, service.RoadwayEnableStatus);
        }

        [Fact]
        public void WarehouseDisableThenEnable()
        {
            var service = Basic.WarehouseService;
            string code = NewCode();
            service.AddData(Form(("WarehouseCode", code)));
            // This follows the roadway test, with the IsLock probe reading the warehouse row by
            // ID.
            DisableThenEnable(service.Repository.FindFirst(x => x.WarehouseCode == code).ID, id => service.Repository.FindFirst(x => x.ID == id).IsLock,
                service.WarehouseDisableStatus, service.WarehouseEnableStatus, service.WarehouseDisableStatus, service.WarehouseEnableStatus);
        }
    }
}
