/*
 * Puts one shared SQLite context under every repository and builds the services on top of them. It
 * then sets a signed-in user name and adds a warehouse, roadway, equipment, material and location,
 * printing each service answer. Finally it checks that the material exists and assigns a free
 * location in roadway SC01.
 */
using DORDEBEX_BasicRepository;
using DORDEBEX_Core;
using DORDEBEX_Core.DBManager;
using DORDEBEX_IBasicService;
using VelsaVo;

// Joins the store, the repositories and the services as the program does, then runs a few jobs.
var db = DBServerProvider.DbContext;
// The null arguments leave three slots unfilled. The jobs below use only the location, materiel,
// roadway, warehouse and equipment services.
IBasicService basic = new BasicService(null,
    new LocationInfoService(new LocationInfoRepository(db)),
    new MaterielInfoService(new MaterielInfoRepository(db)),
    new RoadwayInfoService(new RoadwayInfoRepository(db)),
    new WarehouseService(new WarehouseRepository(db)),
    null, null,
    new EquipmentService(new EquipmentRepository(db)));
// This is set before any save, because the location tests expect added and updated rows to carry
// the signed-in name in CreateUser and ModifyUser.
UserContext.Current.UserInfo.User_Name = "admin";

string code = "M" + DateTime.Now.Ticks;
Print("添加仓库", basic.WarehouseService.AddData(new SaveModel { MainData = new() { ["WarehouseCode"] = "WH01", ["WarehouseName"] = "成品库" } }));
Print("添加巷道", basic.RoadwayInfoService.AddData(new SaveModel { MainData = new() { ["RoadwayNo"] = "SC01" } }));
Print("添加设备", basic.EquipmentService.AddData(new SaveModel { MainData = new() { ["EquipmentCode"] = "SC01", ["EquipmentName"] = "堆垛机" } }));
Print("添加物料", basic.MaterielInfoService.AddData(new SaveModel { MainData = new() { ["MaterielCode"] = code } }));
Print("重复物料", basic.MaterielInfoService.AddData(new SaveModel { MainData = new() { ["MaterielCode"] = code } }));
Console.WriteLine($"物料 {code} 存在: {basic.MaterielInfoService.ExsitMateriel(code)}");
var location = new SaveModel { MainData = new() { ["LocationCode"] = "L" + DateTime.Now.Ticks, ["WarehouseId"] = 1, ["RoadwayNo"] = "SC01", ["AreaNo"] = "A1", ["MaxDepth"] = 1 } };
Print("添加货位", basic.LocationInfoService.AddData(location));
// The location tests expect this to take the free, unlocked location with the lowest LocationID in
// the roadway and mark it InStock. It returns null when none is left, and the ?? below prints that
// case.
var assigned = basic.LocationInfoService.AssignLocation("SC01");
Console.WriteLine($"分配货位: {assigned?.LocationCode ?? "无空货位"}");

static void Print(string job, WebResponseContent content)
{
    Console.WriteLine($"{job}: Status={content.Status}, Message={content.Message}");
}
