/*
 * Builds, once per test run, the IBasicService that the tests use, on a database that is deleted
 * and recreated in the static constructor, with "tester" as the signed-in user. Form turns
 * key/value pairs into a SaveModel, and NewCode supplies unique short codes. Parallel test
 * execution is turned off, so tests run one at a time against this single shared store.
 */
using DORDEBEX_BasicRepository;
using DORDEBEX_Core;
using DORDEBEX_Core.DBManager;
using DORDEBEX_IBasicService;
using VelsaVo;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VelsaVo.Tests
{
    /// <summary>
    /// The services joined as the example joins them, on a fresh store, with "tester" signed in.
    /// </summary>
    public static class Wms
    {
        public static readonly IBasicService Basic;

        static Wms()
        {
            var db = DBServerProvider.DbContext;
            db.Database.EnsureDeleted();
            db.Database.EnsureCreated();
            // Every repository wraps the same context, so rows written through one service or
            // straight through the context are visible to all the others.
            Basic = new BasicService(null,
                new LocationInfoService(new LocationInfoRepository(db)),
                new MaterielInfoService(new MaterielInfoRepository(db)),
                new RoadwayInfoService(new RoadwayInfoRepository(db)),
                new WarehouseService(new WarehouseRepository(db)),
                null, null,
                new EquipmentService(new EquipmentRepository(db)));
            UserContext.Current.UserInfo.User_Name = "tester";
        }

        public static SaveModel Form(params (string Key, object Value)[] fields)
        {
            // ToDictionary throws if the same key is given twice.
            return new SaveModel { MainData = fields.ToDictionary(x => x.Key, x => x.Value) };
        }

        /// <summary>
        /// For example, a GUID in "N" format is 32 hex digits with no dashes, and the first 12 of
        /// them become the code.
        /// </summary>
        public static string NewCode() => Guid.NewGuid().ToString("N")[..12];
    }
}
