using System.Linq.Expressions;
using DORDEBEX_Core.BaseRepository;
using DORDEBEX_DTO.Basic;
using DORDEBEX_Model.Models;

namespace DORDEBEX_IBasicRepository
{
    public interface IEquipmentRepository : IRepository<Dt_Equipment>
    {
    }

    public interface IMaterielInfoRepository : IRepository<Dt_MaterielInfo>
    {
        /// <summary>
        /// True when every code in the list is stored.
        /// </summary>
        bool ExsitMateriels(List<string> materielCodes);
    }

    public interface IRoadwayInfoRepository : IRepository<Dt_RoadwayInfo>
    {
    }

    public interface IWarehouseRepository : IRepository<Dt_Warehouse>
    {
    }

    public interface ILocationInfoRepository : IRepository<Dt_LocationInfo>
    {
        /// <summary>
        /// The location of the warehouse, roadway and area with the highest LocationID, or null.
        /// </summary>
        Dt_LocationInfo QueryLastLocation(int warehouseId, string roadwayNo, string areaNo);

        /// <summary>
        /// The first match in LocationID order, or null.
        /// </summary>
        Dt_LocationInfo FindMyFirst(Expression<Func<Dt_LocationInfo, bool>> predicate);

        /// <summary>
        /// Sets the location(s) back to Free in one save; the second may be null.
        /// </summary>
        bool InitializationLocation(InitializationLocationDTO initializationLocationDTO, Dt_LocationInfo locationInfo, Dt_LocationInfo locationInfo2);
    }
}
