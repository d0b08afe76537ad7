/*
 * Maintains warehouse records: it adds and updates them with audit stamps, deletes them through
 * the base logic, and sets or clears IsLock for one ID or a set of IDs. The array forms load every
 * matching row, change the flag and save the rows in one call. The single-key forms load one row
 * and return ModifyFailed when it is missing or the save fails.
 */
using DORDEBEX_Common.BasicEnum;
using DORDEBEX_Core;
using DORDEBEX_Core.BaseServices;
using DORDEBEX_IBasicRepository;
using DORDEBEX_IBasicService;
using DORDEBEX_Model.Models;

namespace VelsaVo
{
    public class WarehouseService : ServiceBase<Dt_Warehouse, IWarehouseRepository>, IWarehouseService
    {
        public WarehouseService(IWarehouseRepository BaseDal) : base(BaseDal)
        {
        }

        public IWarehouseRepository Repository => BaseDal;

        public override WebResponseContent AddData(SaveModel saveModel)
        {
            // The model is built from MainData, the creation and modification fields are
            // overwritten with the current user and time, and the model is converted back for
            // base.AddData.
            var warehouse = saveModel.MainData.DicToModel<Dt_Warehouse>();
            warehouse.CreateDate = DateTime.Now;
            warehouse.CreateUser = UserContext.Current.UserInfo.User_Name;
            warehouse.ModifyDate = DateTime.Now;
            warehouse.ModifyUser = UserContext.Current.UserInfo.User_Name;
            return base.AddData(new SaveModel() { MainData = warehouse.ObjToDictionary() });
        }

        public override WebResponseContent UpdateData(SaveModel saveModel)
        {
            // Only the modify stamps change. CreateDate, CreateUser and all other fields are
            // passed to base.UpdateData as sent.
            var warehouse = saveModel.MainData.DicToModel<Dt_Warehouse>();
            warehouse.ModifyDate = DateTime.Now;
            warehouse.ModifyUser = UserContext.Current.UserInfo.User_Name;
            return base.UpdateData(new SaveModel() { MainData = warehouse.ObjToDictionary() });
        }

        public override WebResponseContent DeleteData(object[] keys)
        {
            // Deletion runs with no lock or status check, unlike material deletion, which requires
            // locked records.
            return base.DeleteData(keys);
        }

        /// <summary>
        /// Unlocks every warehouse whose ID is in keys; the disable forms lock them.
        /// </summary>
        public WebResponseContent WarehouseEnableStatus(int[] keys)
        {
            WebResponseContent result = new WebResponseContent();

            // IDs with no record are ignored without error. The one UpdateData call over the found
            // rows decides between ModifySuccess and ModifyFailed.
            var warehouses = BaseDal.QueryData(x => keys.Contains(x.ID));
            warehouses.ForEach(x => x.IsLock = false);
            if (BaseDal.UpdateData(warehouses))
            {
                return result.OK(Appsettings.app(new string[] { "Response", "ModifySuccess" }));
            }
            else
            {
                return result.Error(Appsettings.app(new string[] { "Response", "ModifyFailed" }));
            }
        }

        public WebResponseContent WarehouseDisableStatus(int[] keys)
        {
            WebResponseContent result = new WebResponseContent();

            var warehouses = BaseDal.QueryData(x => keys.Contains(x.ID));
            // The selection is the same as in the enable form; only IsLock = true differs.
            warehouses.ForEach(x => x.IsLock = true);
            if (BaseDal.UpdateData(warehouses))
            {
                return result.OK(Appsettings.app(new string[] { "Response", "ModifySuccess" }));
            }
            else
            {
                return result.Error(Appsettings.app(new string[] { "Response", "ModifyFailed" }));
            }
        }
        /// <summary>
        /// An id that is not found, or an update that is not saved, gives ModifyFailed.
        /// </summary>
        public WebResponseContent WarehouseEnableStatus(int key)
        {
            WebResponseContent result = new WebResponseContent();

            // Repository is the same BaseDal, so this single-key form uses the same repository as
            // the array form, one entity at a time.
            var warehouse = Repository.FindFirst(x => x.ID == key);
            if (warehouse == null)
            {
                return result.Error(Appsettings.app(new string[] { "Response", "ModifyFailed" }));
            }
            warehouse.IsLock = false;
            if (Repository.UpdateData(warehouse))
            {
                return result.OK(Appsettings.app(new string[] { "Response", "ModifySuccess" }));
            }
            return result.Error(Appsettings.app(new string[] { "Response", "ModifyFailed" }));
        }

        public WebResponseContent WarehouseDisableStatus(int key)
        {
            WebResponseContent result = new WebResponseContent();

            var warehouse = Repository.FindFirst(x => x.ID == key);
            if (warehouse == null)
            {
                return result.Error(Appsettings.app(new string[] { "Response", "ModifyFailed" }));
            }
            // Only IsLock changes before the save. Other warehouse fields are written back as
            // loaded.
            warehouse.IsLock = true;
            if (Repository.UpdateData(warehouse))
            {
                return result.OK(Appsettings.app(new string[] { "Response", "ModifySuccess" }));
            }
            return result.Error(Appsettings.app(new string[] { "Response", "ModifyFailed" }));
        }
    }
}
