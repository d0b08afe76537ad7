/*
 * Exposes eight master-data services (area, location, material, roadway, warehouse, area router,
 * cache point and equipment) through one IBasicService object, so callers can reach all of them
 * from a single injected dependency. The properties are get-only, so each service can be set only
 * by the constructor.
 */
using DORDEBEX_IBasicService;

namespace VelsaVo
{
    /// <summary>
    /// Groups the basic master-data services behind one interface; the constructor takes each
    /// service.
    /// </summary>
    public class BasicService : IBasicService
    {
        public IAreaInfoService AreaInfoService { get; }
        public ILocationInfoService LocationInfoService { get; }
        public IMaterielInfoService MaterielInfoService { get; }
        public IRoadwayInfoService RoadwayInfoService { get; }
        public IWarehouseService WarehouseService { get; }
        public IAreaRouterService AreaRouterService { get; }
        public ICachePointService CachePointService { get; }
        public IEquipmentService EquipmentService { get; }

        /// <summary>
        /// Each argument is stored as given, with no null check. A null service stays null and only
        /// fails when a caller uses that property.
        /// </summary>
        public BasicService(IAreaInfoService areaInfoService, ILocationInfoService locationInfoService, IMaterielInfoService materielInfoService, IRoadwayInfoService roadwayInfoService, IWarehouseService warehouseService, IAreaRouterService areaRouterService, ICachePointService cachePointService, IEquipmentService equipmentService)
        {
            AreaInfoService = areaInfoService;
            LocationInfoService = locationInfoService;
            MaterielInfoService = materielInfoService;
            RoadwayInfoService = roadwayInfoService;
            WarehouseService = warehouseService;
            AreaRouterService = areaRouterService;
            CachePointService = cachePointService;
            EquipmentService = equipmentService;
        }
    }
}
