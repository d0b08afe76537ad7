/*
 * Service contracts for warehouse master data, reached through one IBasicService facade. The
 * entity services extend IService with add, update and delete, and expose their repository for
 * direct reads. The location service adds locking, status resets, inbound assignment and depth
 * lookups. The area, area router and cache point contracts declare no members.
 */
using System.DirectoryServices.Protocols;
using DORDEBEX_Core;
using DORDEBEX_Core.BaseServices;
using DORDEBEX_DTO.Basic;
using DORDEBEX_IBasicRepository;
using DORDEBEX_Model.Models;

namespace DORDEBEX_IBasicService
{
    public interface IBasicService
    {
        IAreaInfoService AreaInfoService { get; }
        ILocationInfoService LocationInfoService { get; }
        IMaterielInfoService MaterielInfoService { get; }
        IRoadwayInfoService RoadwayInfoService { get; }
        IWarehouseService WarehouseService { get; }
        IAreaRouterService AreaRouterService { get; }
        ICachePointService CachePointService { get; }
        IEquipmentService EquipmentService { get; }
    }

    public interface IAreaInfoService
    {
    }

    public interface IAreaRouterService
    {
    }

    public interface ICachePointService
    {
    }

    public interface IEquipmentService : IService<Dt_Equipment>
    {
        IEquipmentRepository Repository { get; }
    }

    public interface IMaterielInfoService : IService<Dt_MaterielInfo>
    {
        IMaterielInfoRepository Repository { get; }
        bool ExsitMateriel(string materielCode);
        bool ExsitMateriels(List<string> materielCodes);
        Dt_MaterielInfo GetMaterielInfo(string materielCode);
        List<Dt_MaterielInfo> GetMaterielInfos(List<string> materielCodes);
        WebResponseContent GetMaterialTypes(SearchRequest request);
    }

    public interface IRoadwayInfoService : IService<Dt_RoadwayInfo>
    {
        IRoadwayInfoRepository Repository { get; }
        WebResponseContent RoadwayEnableStatus(int[] keys);
        WebResponseContent RoadwayDisableStatus(int[] keys);
        WebResponseContent RoadwayEnableStatus(int key);
        WebResponseContent RoadwayDisableStatus(int key);
    }

    public interface IWarehouseService : IService<Dt_Warehouse>
    {
        IWarehouseRepository Repository { get; }
        WebResponseContent WarehouseEnableStatus(int[] keys);
        WebResponseContent WarehouseDisableStatus(int[] keys);
        WebResponseContent WarehouseEnableStatus(int key);
        WebResponseContent WarehouseDisableStatus(int key);
    }

    public interface ILocationInfoService : IService<Dt_LocationInfo>
    {
        ILocationInfoRepository Repository { get; }
        /// <summary>
        /// Array and single-key forms. The tests expect disable to set IsLock, enable to clear it,
        /// and key 0 to answer Status false.
        /// </summary>
        WebResponseContent LocationEnableStatus(int[] keys);
        WebResponseContent LocationDisableStatus(int[] keys);
        WebResponseContent LocationEnableStatus(int key);
        WebResponseContent LocationDisableStatus(int key);
        /// <summary>
        /// The tests expect the first code to exist and be InStock, with codes trimmed. A non-empty
        /// second code is checked the same way, then both locations are set Free.
        /// </summary>
        WebResponseContent InitializationLocation(InitializationLocationDTO initializationLocationDTO);
        /// <summary>
        /// For a tray inbound it returns the station's fixed location while that location is free,
        /// and marks it InStock. An unknown station, or one without a location code, gives null.
        /// </summary>
        Dt_LocationInfo AssignLocation(string stationCode, int inboundType);
        Dt_LocationInfo AssignLocation(string RoadwayNo);
        /// <summary>
        /// Returns the next depth on the same floor, wrapping from the deepest back to depth 1; a
        /// single-depth location returns itself.
        /// </summary>
        Dt_LocationInfo AdjacentDepthLocation(string locationCode);
        Dt_LocationInfo AdjacentDepthLocation(Dt_LocationInfo locationInfo);
        void UpdateLocationFree(Dt_LocationInfo locations, int TaskNum, int changType, bool black);
        /// <summary>
        /// For depth 2 of a double-deep location it returns the depth-1 neighbour on the same
        /// floor; otherwise it returns null.
        /// </summary>
        Dt_LocationInfo isDepth(Dt_LocationInfo locationInfo);
    }
}
