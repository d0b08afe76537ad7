/*
 * Per-table repositories over the shared context, each inheriting the base reads, writes and
 * deletes. The materiel repository adds a check that a whole set of codes is stored. The location
 * repository adds group and ordered lookups, and a status reset that writes one or two rows back
 * in a single save.
 */
using System.Linq.Expressions;
using DORDEBEX_Common.BasicEnum;
using DORDEBEX_Core.BaseRepository;
using DORDEBEX_DTO.Basic;
using DORDEBEX_IBasicRepository;
using DORDEBEX_Model.Models;
using Microsoft.EntityFrameworkCore;

namespace DORDEBEX_BasicRepository
{
    public class EquipmentRepository : RepositoryBase<Dt_Equipment>, IEquipmentRepository
    {
        public EquipmentRepository(DbContext context) : base(context) { }
    }

    public class MaterielInfoRepository : RepositoryBase<Dt_MaterielInfo>, IMaterielInfoRepository
    {
        public MaterielInfoRepository(DbContext context) : base(context) { }

        public bool ExsitMateriels(List<string> materielCodes)
        {
            // Both sides are de-duplicated. The list ["A","A","B"] gives 2 codes, and a code
            // stored twice still counts once, so the counts match only when each listed code is
            // present. An empty list gives 0 == 0, which is true.
            var codes = materielCodes.Distinct().ToList();
            return Entities.Where(x => codes.Contains(x.MaterielCode)).Select(x => x.MaterielCode).Distinct().Count() == codes.Count;
        }
    }

    public class RoadwayInfoRepository : RepositoryBase<Dt_RoadwayInfo>, IRoadwayInfoRepository
    {
        public RoadwayInfoRepository(DbContext context) : base(context) { }
    }

    public class WarehouseRepository : RepositoryBase<Dt_Warehouse>, IWarehouseRepository
    {
        public WarehouseRepository(DbContext context) : base(context) { }
    }

    public class LocationInfoRepository : RepositoryBase<Dt_LocationInfo>, ILocationInfoRepository
    {
        public LocationInfoRepository(DbContext context) : base(context) { }

        public Dt_LocationInfo QueryLastLocation(int warehouseId, string roadwayNo, string areaNo)
        {
            return Entities.Where(x => x.WarehouseId == warehouseId && x.RoadwayNo == roadwayNo && x.AreaNo == areaNo)
                .OrderByDescending(x => x.LocationID).FirstOrDefault();
        }

        public Dt_LocationInfo FindMyFirst(Expression<Func<Dt_LocationInfo, bool>> predicate)
        {
            // Ordering by LocationID makes the pick repeatable, unlike QueryFirst, which takes
            // whichever matching row the store returns first.
            return Entities.Where(predicate).OrderBy(x => x.LocationID).FirstOrDefault();
        }

        public bool InitializationLocation(InitializationLocationDTO initializationLocationDTO, Dt_LocationInfo locationInfo, Dt_LocationInfo locationInfo2)
        {
            var locations = new List<Dt_LocationInfo> { locationInfo };
            if (locationInfo2 != null)
            {
                locations.Add(locationInfo2);
            }
            // UpdateRange writes every column of the passed objects, not only the status, so any
            // other field changed on them is stored too. The result is true only when the save
            // writes a row.
            locations.ForEach(x => x.LocationStatus = (int)LocationStatusEnum.Free);
            return UpdateData(locations);
        }
    }
}
