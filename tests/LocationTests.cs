/*
 * xUnit tests of the location service against the shared SQLite context. Rows are either written
 * straight through the repository under codes from NewCode or posted as forms through the service,
 * then read back to check what was stored. The tests fix the validation messages, per-group
 * numbering with reuse of freed numbers, update stamping, delete refusal and locking. They also
 * cover status resets, station and roadway assignment, and the depth lookups.
 */
using DORDEBEX_Common.BasicEnum;
using DORDEBEX_Core;
using DORDEBEX_Core.DBManager;
using DORDEBEX_DTO.Basic;
using DORDEBEX_IBasicService;
using DORDEBEX_Model.Models;
using Microsoft.EntityFrameworkCore;
using Xunit;
using static VelsaVo.Tests.Wms;

namespace VelsaVo.Tests
{
    public class LocationTests
    {
        static ILocationInfoService Service => Basic.LocationInfoService;
        const int Free = (int)LocationStatusEnum.Free, InStock = (int)LocationStatusEnum.InStock;

        /// <summary>
        /// Adds through the repository, which skips service validation, numbering and stamping. The
        /// defaults make a single-deep location at floor, row, column and depth 1 in warehouse 1,
        /// area A, and set adjusts it before the save. After the add, the object carries the ID the
        /// store gave it.
        /// </summary>
        static Dt_LocationInfo Store(string roadway, Action<Dt_LocationInfo> set = null)
        {
            var location = new Dt_LocationInfo { LocationCode = NewCode(), RoadwayNo = roadway, WarehouseId = 1, AreaNo = "A", Floor = 1, Column = 1, Row = 1, Depth = 1, MaxDepth = 1 };
            set?.Invoke(location);
            Assert.True(Service.Repository.AddData(location));
            return location;
        }

        /// <summary>
        /// Queries do not track, so this returns the row as it is now stored, or null once deleted,
        /// rather than the object Store returned.
        /// </summary>
        static Dt_LocationInfo Find(Dt_LocationInfo location) => Service.Repository.FindFirst(x => x.ID == location.ID);

        [Theory]
        [InlineData("RoadwayNo", "巷道编号不能为空")]
        [InlineData("WarehouseId", "仓库编号不能为空")]
        [InlineData("AreaNo", "区域编号不能为空")]
        public void AddLocationRefusesEmptyKeyField(string field, string message)
        {
            // Every key field is valid until the one under test is blanked, so each case can fail
            // only for that field. The tuple compare checks status and message together.
            var form = Form(("RoadwayNo", NewCode()), ("WarehouseId", 1), ("AreaNo", "A"));
            form.MainData[field] = "";
            var result = Service.AddData(form);
            Assert.Equal((false, message), (result.Status, result.Message));
        }

        [Fact]
        public void AddLocationNumbersItsGroupAndReusesIdsFreedByDelete()
        {
            string roadway = "SC_" + NewCode();
            // The form posts WarehouseId as the string "3", Floor 5 and MaxDepth 2. The asserts
            // expect the string to be converted, and Floor, Depth and BackSecond to be set by the
            // service rather than taken from the form.
            SaveModel Location(string code) => Form(("LocationCode", code), ("RoadwayNo", roadway), ("WarehouseId", "3"), ("AreaNo", "A_1"), ("MaxDepth", 2), ("Floor", 5));
            Dt_LocationInfo Added(string code)
            {
                Assert.True(Service.AddData(Location(code)).Status);
                // AddData answers only with a status, so the new row is read back by its code.
                return Service.Repository.FindFirst(x => x.LocationCode == code);
            }

            var first = Added(roadway + "-1");
            // The first location in the group is numbered 1 and carries the test user in both
            // stamps.
            Assert.Equal((1, 1, 1, 0, "tester", "tester"), (first.LocationID, first.Floor, first.Depth, first.BackSecond, first.CreateUser, first.ModifyUser));
            var second = Added(roadway + "-2");
            Assert.Equal((4, 1), (second.LocationID, second.Floor));

            var deleted = Service.DeleteData(new object[] { first.ID });
            Assert.Equal((true, "删除成功"), (deleted.Status, deleted.Message));
            Assert.Null(Find(first));
            // The LocationID freed by the delete is handed out again before any new number. The
            // recovery store is in memory, so this reuse holds only within one process.
            Assert.Equal(1, Added(roadway + "-3").LocationID);
        }

        [Fact]
        public void UpdateLocationStoresFieldsAndStampsModifier()
        {
            var location = Store(NewCode());
            // ObjToDictionary copies every property, so the update writes the row back whole with
            // only Floor changed. Because Update writes all columns, a partial form would reset
            // the others. Floor is sent as the string "3" to exercise conversion.
            var form = location.ObjToDictionary();
            form["Floor"] = "3";
            Assert.True(Service.UpdateData(new SaveModel { MainData = form }).Status);
            Assert.Equal((3, "tester"), (Find(location).Floor, Find(location).ModifyUser));
        }

        [Fact]
        public void DeleteLocationRefusedWhileAnyIsNotFree()
        {
            string roadway = NewCode();
            var free = Store(roadway);
            var taken = Store(roadway, x => x.LocationStatus = InStock);
            // One free key and one InStock key: the whole call is refused, naming the non-free
            // code. The free row is still there afterwards, so nothing is deleted before the check
            // passes.
            var result = Service.DeleteData(new object[] { free.ID, taken.ID });
            Assert.Equal((false, $"货位：{taken.LocationCode} 非空余状态"), (result.Status, result.Message));
            Assert.NotNull(Find(free));
        }

        [Fact]
        public void LockAndUnlockLocations()
        {
            string roadway = NewCode();
            var first = Store(roadway);
            var second = Store(roadway);
            int[] keys = { first.ID, second.ID };

            Assert.True(Service.LocationDisableStatus(keys).Status);
            Assert.True(Find(first).IsLock && Find(second).IsLock);
            Assert.True(Service.LocationEnableStatus(first.ID).Status);
            Assert.False(Find(first).IsLock);
            Assert.True(Service.LocationEnableStatus(keys).Status);
            Assert.False(Find(second).IsLock);
            Assert.True(Service.LocationDisableStatus(second.ID).Status);
            Assert.True(Find(second).IsLock);
            // Key 0 matches no row, so each single-key form must answer Status false. Because of
            // ||, the disable call runs only when enable answered false.
            Assert.False(Service.LocationEnableStatus(0).Status || Service.LocationDisableStatus(0).Status);
        }

        [Fact]
        public void InitializationLocationChecksBothCodesThenFreesThem()
        {
            string roadway = NewCode();
            var free = Store(roadway);
            var first = Store(roadway, x => x.LocationStatus = InStock);
            var second = Store(roadway, x => x.LocationStatus = InStock);
            var third = Store(roadway, x => x.LocationStatus = InStock);
            // Folds each response into one string, prefixed "OK " on success, so a single Equal
            // checks both outcome and message.
            string Initialize(string code, string code2)
            {
                var result = Service.InitializationLocation(new InitializationLocationDTO { LocationCodes = new List<string> { code, code2 } });
                return result.Status ? "OK " + result.Message : result.Message;
            }

            // The checks run in order: the first code must exist, then be InStock, and then the
            // second code is checked the same two ways.
            Assert.Equal("货位不存在", Initialize(NewCode(), ""));
            Assert.Equal("货位非有货状态", Initialize(free.LocationCode, ""));
            Assert.Equal("第二个货位不存在", Initialize(first.LocationCode, NewCode()));
            Assert.Equal("第二个货位非有货状态", Initialize(first.LocationCode, free.LocationCode));

            // Surrounding spaces are trimmed, and an empty second code resets only the first
            // location, leaving second InStock.
            Assert.Equal("OK 修改成功", Initialize(" " + first.LocationCode + " ", ""));
            Assert.Equal((Free, InStock), (Find(first).LocationStatus, Find(second).LocationStatus));
            Assert.Equal("OK 修改成功", Initialize(second.LocationCode, third.LocationCode));
            Assert.Equal((Free, Free), (Find(second).LocationStatus, Find(third).LocationStatus));
        }

        [Fact]
        public void TrayInboundTakesTheStationsFreeFixedLocation()
        {
            var fixedLocation = Store(NewCode());
            string station = NewCode(), stationWithoutLocation = NewCode();
            var db = DBServerProvider.DbContext;
            db.Set<Dt_StationInfo>().AddRange(new Dt_StationInfo { StationCode = station, LocationCode = fixedLocation.LocationCode }, new Dt_StationInfo { StationCode = stationWithoutLocation });
            db.SaveChanges();
            int tray = (int)InboundTypeEnum.TravyInbound;

            Assert.Null(Service.AssignLocation(NewCode(), tray));
            Assert.Null(Service.AssignLocation(stationWithoutLocation, tray));
            // The fixed location comes back and is now InStock, so the repeat call below gets
            // null.
            Assert.Equal(fixedLocation.ID, Service.AssignLocation(station, tray).ID);
            Assert.Equal(InStock, Find(fixedLocation).LocationStatus);
            Assert.Null(Service.AssignLocation(station, tray));
        }

        [Fact]
        public void OtherInboundAssignsInTheRoadwayOfTheFirstFreeLocation()
        {
            // Empties the location table so that the free location with the lowest LocationID is
            // one created here; rows left by other tests could otherwise decide the roadway.
            DBServerProvider.DbContext.Set<Dt_LocationInfo>().ExecuteDelete();
            string fullRoadway = NewCode(), freeRoadway = NewCode();
            Store(fullRoadway, x => { x.LocationID = 1; x.LocationStatus = InStock; });
            // This location is free but locked, so the full roadway has no usable location and
            // assignment must move to the free roadway.
            Store(fullRoadway, x => { x.LocationID = 2; x.IsLock = true; });
            var free = Store(freeRoadway, x => x.LocationID = 3);

            Assert.Equal(free.ID, Service.AssignLocation(NewCode(), 0).ID);
            Assert.Equal(InStock, Find(free).LocationStatus);
        }

        [Fact]
        public void AssignLocationInRoadwayTakesFirstFreeUnlockedInLocationIdOrder()
        {
            string roadway = NewCode();
            Store(roadway, x => { x.LocationID = 3; x.IsLock = true; });
            Store(roadway, x => { x.LocationID = 4; x.LocationStatus = InStock; });
            // Added before LocationID 5, so picking 5 first shows the order is by LocationID, not
            // by insertion or ID. LocationID 3 is locked and 4 is InStock, so both are passed
            // over.
            var later = Store(roadway, x => x.LocationID = 6);
            var first = Store(roadway, x => x.LocationID = 5);

            Assert.Equal(first.ID, Service.AssignLocation(roadway).ID);
            Assert.Equal(InStock, Find(first).LocationStatus);
            Assert.Equal(later.ID, Service.AssignLocation(roadway).ID);
            Assert.Null(Service.AssignLocation(roadway));
        }

        [Fact]
        public void AdjacentDepthLocationStaysOnTheFloorAndWraps()
        {
            string roadway = NewCode();
            Enumerable.Range(1, 3).ToList().ForEach(d => Store(roadway, x => { x.Depth = d; x.MaxDepth = 3; }));
            // Two floors of three depths in one roadway share row and column, so the lookup must
            // keep to the caller's floor. The floor-2 rows are kept for the asserts.
            var upper = Enumerable.Range(1, 3).Select(d => Store(roadway, x => { x.Floor = 2; x.Depth = d; x.MaxDepth = 3; })).ToList();
            var single = Store(NewCode());

            Assert.Equal(upper[2].ID, Service.AdjacentDepthLocation(upper[1].LocationCode).ID);
            Assert.Equal(upper[0].ID, Service.AdjacentDepthLocation(upper[2].LocationCode).ID);
            Assert.Equal(upper[1].ID, Service.AdjacentDepthLocation(upper[0]).ID);
            Assert.Equal(upper[0].ID, Service.AdjacentDepthLocation(upper[2]).ID);
            Assert.Equal(single.ID, Service.AdjacentDepthLocation(single.LocationCode).ID);
        }

        [Fact]
        public void IsDepthGivesTheOuterSlotOfADoubleDeepLocation()
        {
            string roadway = NewCode();
            // A double-deep depth-1 slot on floor 1, placed so the inner slot on floor 2 must not
            // match it.
            Store(roadway, x => { x.LocationID = 1; x.MaxDepth = 2; });
            var outer = Store(roadway, x => { x.LocationID = 2; x.Floor = 2; x.MaxDepth = 2; });
            var inner = Store(roadway, x => { x.LocationID = 3; x.Floor = 2; x.Depth = 2; x.MaxDepth = 2; });
            var triple = Store(roadway, x => { x.Depth = 3; x.MaxDepth = 3; });

            Assert.Equal(outer.ID, Service.isDepth(inner).ID);
            Assert.Null(Service.isDepth(outer));
            // Depth 3 of a triple-deep location is not a double-deep inner slot, so the answer is
            // null.
            Assert.Null(Service.isDepth(triple));
        }

        [Fact]
        public void UpdateLocationFreeSetsItFree()
        {
            var location = Store(NewCode(), x => x.LocationStatus = InStock);
            Service.UpdateLocationFree(location, 1, 0, false);
            Assert.Equal(Free, Find(location).LocationStatus);
        }
    }
}
