using DORDEBEX_IBasicService;

namespace VelsaVo
{
    /// <summary>
    /// Groups the basic master-data services behind one interface. The properties are get-only,
    /// with no setter or constructor shown.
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
    }
}
