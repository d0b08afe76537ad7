/*
 * Manages storage location records: it adds them with generated LocationIDs, updates and deletes
 * them, locks and unlocks them, and assigns free ones during inbound work. AddData and DeleteData
 * share state through IdRecoveryCore.Instance. DeleteData releases each removed LocationID under
 * its warehouse, roadway and area, and AddData rents from that same group, once the group has
 * locations, before computing a fresh id. Assignment and initialisation read and change
 * LocationStatus, using Free, InStock and IsLock as their filters. AdjacentDepthLocation and
 * isDepth find slots that share roadway, floor, column and row and differ only in Depth.
 */
using AutoMapper;
using Microsoft.AspNetCore.Mvc.Formatters;
using DORDEBEX_Common.BasicEnum;
using DORDEBEX_Core;
using DORDEBEX_Core.BaseRepository;
using DORDEBEX_Core.BaseServices;
using DORDEBEX_Core.DBManager;
using DORDEBEX_DTO.Basic;
using DORDEBEX_IBasicRepository;
using DORDEBEX_IBasicService;
using DORDEBEX_ManualCraneBasicService.Location;
using DORDEBEX_Model.Models;
using static NPOI.HSSF.Util.HSSFColor;

namespace VelsaVo
{
    public class LocationInfoService : ServiceBase<Dt_LocationInfo, ILocationInfoRepository>, ILocationInfoService
    {
        public LocationInfoService(ILocationInfoRepository BaseDal) : base(BaseDal)
        {
        }

        public ILocationInfoRepository Repository => BaseDal;

        /// <summary>
        /// Checks RoadwayNo, WarehouseId and AreaNo in that order and returns the error for the
        /// first one that is missing or empty. A null MainData fails the first check. It then takes
        /// LocationID and position from the group's last location or from a recycled id, stamps the
        /// audit fields, and passes the result to base.AddData.
        /// </summary>
        public override WebResponseContent AddData(SaveModel saveModel)
        {
            // 验证关键字段
            if (saveModel.MainData == null || !saveModel.MainData.ContainsKey("RoadwayNo") || saveModel.MainData["RoadwayNo"] == null || string.IsNullOrEmpty(saveModel.MainData["RoadwayNo"].ToString()))
            {
                return new WebResponseContent().Error( "巷道编号不能为空");
            }
            if (saveModel.MainData == null || !saveModel.MainData.ContainsKey("WarehouseId") || saveModel.MainData["WarehouseId"] == null || string.IsNullOrEmpty(saveModel.MainData["WarehouseId"].ToString()))
            {
                return new WebResponseContent().Error( "仓库编号不能为空");
            }
            if (saveModel.MainData == null || !saveModel.MainData.ContainsKey("AreaNo") || saveModel.MainData["AreaNo"] == null || string.IsNullOrEmpty(saveModel.MainData["AreaNo"].ToString()))
            {
                return new WebResponseContent().Error( "区域编号不能为空");
            }
            // All three keys are known to be present and non-empty here. A WarehouseId that is not
            // an integer makes int.Parse throw instead of returning an error response.
            string RoadwayNo = saveModel.MainData["RoadwayNo"].ToString();
            int WarehouseId = int.Parse(saveModel.MainData["WarehouseId"].ToString());
            string AreaNo = saveModel.MainData["AreaNo"].ToString();


            // The last location of this warehouse, roadway and area decides the next LocationID.
            // Null means the group has no locations yet.
            var lastLocation = BaseDal.QueryLastLocation( WarehouseId,RoadwayNo,AreaNo);
            var location = saveModel.MainData.DicToModel<Dt_LocationInfo>();
            location.CreateDate = DateTime.Now;
            location.CreateUser = UserContext.Current.UserInfo.User_Name;
            location.ModifyDate = DateTime.Now;
            location.ModifyUser = UserContext.Current.UserInfo.User_Name;
            // The first location of a group always gets id 1 and the default position. A recycled
            // id is asked for only once the group already has locations.
            if (lastLocation == null)
            {
                location.LocationID = 1;
                location.BackSecond = 0;
                location.Depth = 1;
                location.Floor = 1;
                location.Column = 1;
                location.Row = 1;
            }
            else
            {
                // A nonzero result is an id released earlier for this same warehouse, roadway and
                // area, and it is used as it is. A result of 0 leads to computing a new id.
                var newLocation = IdRecoveryCore.Instance.Rent(WarehouseId, RoadwayNo, AreaNo);

                if (newLocation == 0)
                {
                    // 根据是否有后一排来确定 每排占用的巷道数量
                    int ocuppLocationCount =(int)lastLocation.MaxDepth + 1;
                    // The step is MaxDepth + 1. For example, a last LocationID of 10 with MaxDepth
                    // 2 gives 10 + 3 = 13.
                    location.LocationID = lastLocation.LocationID + ocuppLocationCount;

                    // A newly computed id resets the position fields to their defaults, overriding
                    // any values sent in MainData.
                    Clear(location);
                }
                else
                {
                    // A recycled id keeps the BackSecond, Depth, Floor, Column and Row values that
                    // came in MainData, because Clear is not applied on this path.
                    location.LocationID = newLocation;
                }
            }
            return base.AddData(new SaveModel() { MainData = location.ObjToDictionary() });
        }
        /// <summary>
        /// Sets the default position: BackSecond 0, and Depth, Floor, Column and Row 1, the same
        /// values as the first-location branch.
        /// </summary>
        static void Clear(Dt_LocationInfo location)
        {
            location.BackSecond = 0;
            location.Depth = 1;
            location.Floor = 1;
            location.Column = 1;
            location.Row = 1;
        }
        /// <summary>
        /// Only ModifyDate and ModifyUser are set. LocationID, position and the creation fields go
        /// to base.UpdateData as they were sent.
        /// </summary>
        public override WebResponseContent UpdateData(SaveModel saveModel)
        {
            var location = saveModel.MainData.DicToModel<Dt_LocationInfo>();
            location.ModifyDate = DateTime.Now;
            location.ModifyUser = UserContext.Current.UserInfo.User_Name;
            return base.UpdateData(new SaveModel() { MainData = location.ObjToDictionary() });
        }

        public override WebResponseContent DeleteData(object[] keys)
        {
            WebResponseContent content = new WebResponseContent();
            // keys arrive as objects, and each ID is compared by its string form, so keys given as
            // strings match.
            var list = BaseDal.QueryData(x => keys.Contains(x.ID.ToString()));
            // If any selected location is not Free, nothing is deleted and the message names the
            // LocationCode of the first such location.
            if (list.Exists(x => x.LocationStatus != (int)LocationStatusEnum.Free))
            {
                return content.Error( $"货位：{list.First(x => x.LocationStatus != (int)LocationStatusEnum.Free).LocationCode} 非空余状态");
            }
            // Ids are released only after base.DeleteData reports success, so a failed delete
            // never hands ids back for AddData to reuse.
            if (base.DeleteData(keys).Status)
            {
                // Each LocationID goes back to its own warehouse, roadway and area group.
                list.ForEach(x => IdRecoveryCore.Instance.Release(x.WarehouseId, x.RoadwayNo, x.AreaNo, x.LocationID));
                return  content.OK(Appsettings.app(new string[] { "Response", "DeleteSuccess" }));
            }
            else
            {
                return content.Error(Appsettings.app(new string[] { "Response", "DeleteFailed" }));
            }
        }

        public WebResponseContent LocationEnableStatus(int[] keys)
        {
            WebResponseContent content = new WebResponseContent();

            // IDs with no record are skipped without error. All found rows are saved in one
            // UpdateData call, and that result alone picks the response.
            var locations = BaseDal.QueryData(x => keys.Contains(x.ID));
            locations.ForEach(x => x.IsLock = false);
            if (BaseDal.UpdateData(locations))
            {
                return  content.OK(Appsettings.app(new string[] { "Response", "ModifySuccess" }));
            }
            else
            {
                return content.Error(Appsettings.app(new string[] { "Response", "ModifyFailed" }));
            }
        }

        public WebResponseContent LocationDisableStatus(int[] keys)
        {
            WebResponseContent content = new WebResponseContent();

            var locations = BaseDal.QueryData(x => keys.Contains(x.ID));
            // The selection is the same as in the enable form; only the IsLock value written
            // differs.
            locations.ForEach(x => x.IsLock = true);
            if (BaseDal.UpdateData(locations))
            {
                return  content.OK(Appsettings.app(new string[] { "Response", "ModifySuccess" }));
            }
            else
            {
                return content.Error(Appsettings.app(new string[] { "Response", "ModifyFailed" }));
            }
        }

        /// <summary>
        /// The single-key forms give ModifyFailed for an id that is not found or an update that is
        /// not saved.
        /// </summary>
        public WebResponseContent LocationEnableStatus(int key)
        {
            WebResponseContent content = new WebResponseContent();

            var location = Repository.FindFirst(x => x.ID == key);
            if (location == null)
            {
                return content.Error(Appsettings.app(new string[] { "Response", "ModifyFailed" }));
            }
            location.IsLock = false;
            if (Repository.UpdateData(location))
            {
                return content.OK(Appsettings.app(new string[] { "Response", "ModifySuccess" }));
            }
            return content.Error(Appsettings.app(new string[] { "Response", "ModifyFailed" }));
        }

        public WebResponseContent LocationDisableStatus(int key)
        {
            WebResponseContent content = new WebResponseContent();

            var location = Repository.FindFirst(x => x.ID == key);
            if (location == null)
            {
                return content.Error(Appsettings.app(new string[] { "Response", "ModifyFailed" }));
            }
            location.IsLock = true;
            if (Repository.UpdateData(location))
            {
                return content.OK(Appsettings.app(new string[] { "Response", "ModifySuccess" }));
            }
            return content.Error(Appsettings.app(new string[] { "Response", "ModifyFailed" }));
        }

        /// <summary>
        /// 初始化组盘
        /// </summary>
        /// <param name="initializationLocationDTO"></param>
        /// <returns></returns>
        public WebResponseContent InitializationLocation(InitializationLocationDTO initializationLocationDTO)
        {
            // LocationCodes must hold at least two entries. Both codes are trimmed before lookup.
            Dt_LocationInfo locInfo = BaseDal.QueryFirst(x => x.LocationCode == initializationLocationDTO.LocationCodes[0].Trim());
            WebResponseContent result = new WebResponseContent();
            // The first location must exist and be InStock, and its errors are returned before the
            // second code is looked at.
            if (locInfo == null)
            {
                return result.Error( Appsettings.app(new string[] { "Services", "Location", "LocationEmpty" }));
            }
            if (locInfo.LocationStatus != (int)LocationStatusEnum.InStock)
            {
                return result.Error(Appsettings.app(new string[] { "Services", "Location", "LocationNoStock" }));
            }

            Dt_LocationInfo locationInfo2 = null;
            // A null or empty second code skips the second location, and the repository then
            // receives null for it.
            if (!string.IsNullOrEmpty(initializationLocationDTO.LocationCodes[1]))
            {
                locationInfo2 = BaseDal.QueryFirst(x => x.LocationCode == initializationLocationDTO.LocationCodes[1].Trim());
                if (locationInfo2 == null)
                {
                    return result.Error(Appsettings.app(new string[] { "Services", "Location", "SecondLocationEmpty" }));
                }
                if (locationInfo2.LocationStatus != (int)LocationStatusEnum.InStock)
                {
                    return result.Error(Appsettings.app(new string[] { "Services", "Location", "SecondLocationNoStock" }));
                }
            }
            // The repository gets the DTO and both loaded records, and its bool result alone picks
            // ModifySuccess or ModifyFailed.
            if (BaseDal.InitializationLocation(initializationLocationDTO, locInfo, locationInfo2))
            {
                return result.OK(Appsettings.app(new string[] { "Response", "ModifySuccess" }));
            }
            else
            {
                return result.Error(Appsettings.app(new string[] { "Response", "ModifyFailed" }));
            }
        }
        /// <summary>
        /// 分配货位
        /// </summary>
        /// <param name="stationCode">入库站台号</param>
        /// <param name="inboundType">入库方式</param>
        /// <returns>如果分配到货位则将货位状态修改为锁定并返回 反之返回null</returns>
        public virtual Dt_LocationInfo AssignLocation( string stationCode, int inboundType)
        {
            // TravyInbound uses the station's fixed location. Every other inbound type picks a
            // roadway with a free location and delegates to the roadway overload.
            if (inboundType == (int)InboundTypeEnum.TravyInbound)
            {
                // 根据入库站台查询默认料箱的固定货位
                var stationInfo = DBServerProvider.DbContext.Set<Dt_StationInfo>().FirstOrDefault(x => x.StationCode == stationCode);
                // A missing station, or one without a LocationCode, gives null instead of falling
                // back to roadway assignment.
                if (stationInfo == null) return null;
                if (string.IsNullOrEmpty(stationInfo.LocationCode)) return null;
                // The fixed location is used only while it is Free. IsLock is not part of this
                // filter, unlike in the roadway path.
                var fixedLocation = Repository.FindMyFirst(x => x.LocationCode == stationInfo.LocationCode && x.LocationStatus == (int)LocationStatusEnum.Free);
                if (fixedLocation != null)
                {
                    // Marking it InStock takes it out of the Free pool that later assignments
                    // search.
                    fixedLocation.LocationStatus = (int)LocationStatusEnum.InStock;
                    if (Repository.UpdateData(fixedLocation))
                    {
                        return fixedLocation;
                    }
                }
                return null;
            }
            else
            {
                // The target roadway is taken from the first free, unlocked location that has a
                // roadway. If none exists, the roadway is null.
                var targetRoadwayNo = Repository.FindMyFirst(x => x.LocationStatus == (int)LocationStatusEnum.Free && x.IsLock == false && x.RoadwayNo != null)?.RoadwayNo;
                return AssignLocation(targetRoadwayNo);
            }
        }

        /// <summary>
        /// 根据巷道分配货位
        /// </summary>
        /// <param name="RoadwayNo"></param>
        /// <returns></returns>
        public virtual Dt_LocationInfo AssignLocation(string RoadwayNo)
        {
            // Matches a location that is Free, unlocked and in the given roadway, and gives null
            // when none exists.
            var Location = Repository.FindMyFirst(x => x.LocationStatus == (int)LocationStatusEnum.Free && x.IsLock == false && x.RoadwayNo == RoadwayNo);
            if (Location == null) return null;
            // Setting InStock keeps the next call from picking this location again. A failed save
            // returns null.
            Location.LocationStatus = (int)LocationStatusEnum.InStock;
            if (Repository.UpdateData(Location))
            {
                return Location;
            }
            return null;
        }

        /// <summary>
        /// 获取相邻深位（仅同层同排下一个生成的库位）
        /// </summary>
        /// <param name="locationCode"></param>
        /// <returns></returns>
        public Dt_LocationInfo AdjacentDepthLocation(string locationCode)
        {
            var locationInfo = Repository.QueryFirst(x => x.LocationCode == locationCode);
            // A location with MaxDepth 1 is returned as its own neighbour.
            if (locationInfo.MaxDepth == 1)
            {
                return locationInfo;
            }
            int maxDepth = (int)locationInfo.MaxDepth;
            int depth = locationInfo.Depth;
            // At the deepest position the search wraps around to depth 1 of the same roadway,
            // floor, column and row. Otherwise it moves to depth + 1; with MaxDepth 3, depth 3 gives 1
            // and depth 2 gives 3.
            if (depth == maxDepth)
            {
                // Roadway, floor, column, row and depth select the neighbour.
                var oneLocation = Repository.QueryFirst(x => x.RoadwayNo == locationInfo.RoadwayNo && x.Floor == locationInfo.Floor && x.Column == locationInfo.Column && x.Row == locationInfo.Row && x.Depth == 1);
                return oneLocation;
            }
            else
            {
                depth = depth + 1;
                var locationInfo2 = Repository.QueryFirst(x => x.RoadwayNo == locationInfo.RoadwayNo && x.Floor == locationInfo.Floor && x.Column == locationInfo.Column && x.Row == locationInfo.Row && x.Depth == depth);
                return locationInfo2;
            }
        }

        /// <summary>
        /// 获取相邻深位（仅同层同排下一个生成的库位）
        /// </summary>
        /// <param name="locationInfo"></param>
        /// <returns></returns>
        public Dt_LocationInfo AdjacentDepthLocation(Dt_LocationInfo locationInfo)
        {
            // This runs the same search as the string overload but has no MaxDepth 1 shortcut.
            // With MaxDepth 1, depth 1 equals maxDepth, so the query looks up depth 1 of the same
            // cell.
            int maxDepth = (int)locationInfo.MaxDepth;
            int depth = locationInfo.Depth;
            if (depth == maxDepth)
            {
                var oneLocation = Repository.QueryFirst(x => x.RoadwayNo == locationInfo.RoadwayNo && x.Floor == locationInfo.Floor && x.Column == locationInfo.Column && x.Row == locationInfo.Row && x.Depth == 1);
                return oneLocation;
            }
            else
            {
                depth = depth + 1;
                var locationInfo2 = Repository.QueryFirst(x => x.RoadwayNo == locationInfo.RoadwayNo && x.Floor == locationInfo.Floor && x.Column == locationInfo.Column && x.Row == locationInfo.Row && x.Depth == depth);
                return locationInfo2;
            }
        }

        public void UpdateLocationFree(Dt_LocationInfo locations, int TaskNum, int changType, bool black)
        {
            // Returns the location to the Free pool that AssignLocation searches and saves it at
            // once.
            locations.LocationStatus = (int)LocationStatusEnum.Free;
            Repository.UpdateData(locations);
        }

        /// <summary>
        /// 方法暂时不具备通用性,只用于出库业务
        /// 判断是否为深货位的外侧
        /// 当输入货位为深货位的里侧货位时，返回null
        /// PS：针对双深
        /// </summary>
        /// <param name="locationInfo"></param>
        /// <returns></returns>
        public Dt_LocationInfo isDepth(Dt_LocationInfo locationInfo)
        {
            // Any MaxDepth other than 2 gives null, and so does depth 1 of a double-deep slot.
            if (locationInfo.MaxDepth == 2)
            {
                if (locationInfo.Depth != locationInfo.MaxDepth)
                {
                    return null;
                }
                else
                {
                    // At depth 2, returns the depth-1 slot with the same roadway, floor, column and row,
                    // or null if none exists.
                    Dt_LocationInfo Location = Repository.FindMyFirst(x => x.RoadwayNo == locationInfo.RoadwayNo
            && x.Floor == locationInfo.Floor
            && x.Column == locationInfo.Column
            && x.Row == locationInfo.Row
            && x.Depth == (locationInfo.Depth - 1));
                    return Location;
                }
            }
            return null;
        }
    }
}
