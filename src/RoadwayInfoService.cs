/*
 * Maintains roadway records: it adds and updates them with audit stamps, deletes them through the
 * base logic, and sets or clears IsLock for one ID or a set of IDs. The array forms load all
 * matching rows, change the flag and save them together. The single-key forms load one row and
 * stop with ModifyFailed when it is missing.
 */
using DORDEBEX_Common.BasicEnum;
using DORDEBEX_Core;
using DORDEBEX_Core.BaseServices;
using DORDEBEX_IBasicRepository;
using DORDEBEX_IBasicService;
using DORDEBEX_Model.Models;

namespace VelsaVo
{
    public class RoadwayInfoService : ServiceBase<Dt_RoadwayInfo, IRoadwayInfoRepository>, IRoadwayInfoService
    {
        public RoadwayInfoService(IRoadwayInfoRepository BaseDal) : base(BaseDal)
        {
        }

        public IRoadwayInfoRepository Repository => BaseDal;

        public override WebResponseContent AddData(SaveModel saveModel)
        {
            // Creation and modification fields take the current user and time, overriding any
            // values sent, and the model is turned back into a dictionary for base.AddData.
            var roadway = saveModel.MainData.DicToModel<Dt_RoadwayInfo>();
            roadway.CreateDate = DateTime.Now;
            roadway.CreateUser = UserContext.Current.UserInfo.User_Name;
            roadway.ModifyDate = DateTime.Now;
            roadway.ModifyUser = UserContext.Current.UserInfo.User_Name;
            return base.AddData(new SaveModel() { MainData = roadway.ObjToDictionary() });
        }

        public override WebResponseContent UpdateData(SaveModel saveModel)
        {
            // Only ModifyDate and ModifyUser are set. Every other field goes to base.UpdateData as
            // sent.
            var roadway = saveModel.MainData.DicToModel<Dt_RoadwayInfo>();
            roadway.ModifyDate = DateTime.Now;
            roadway.ModifyUser = UserContext.Current.UserInfo.User_Name;
            return base.UpdateData(new SaveModel() { MainData = roadway.ObjToDictionary() });
        }

        public override WebResponseContent DeleteData(object[] keys)
        {
            // No lock or status check runs before deletion, unlike material or location deletion.
            return base.DeleteData(keys);
        }

        /// <summary>
        /// Unlocks every roadway whose ID is in keys; the disable forms lock them.
        /// </summary>
        public WebResponseContent RoadwayEnableStatus(int[] keys)
        {
            WebResponseContent result = new WebResponseContent();

            // IDs with no record are skipped without error. The response depends only on the
            // single UpdateData call over the rows that were found.
            var roadways = BaseDal.QueryData(x => keys.Contains(x.ID));
            roadways.ForEach(x => x.IsLock = false);
            if (BaseDal.UpdateData(roadways))
            {
                return result.OK(Appsettings.app(new string[] { "Response", "ModifySuccess" }));
            }
            else
            {
                return result.Error(Appsettings.app(new string[] { "Response", "ModifyFailed" }));
            }
        }

        public WebResponseContent RoadwayDisableStatus(int[] keys)
        {
            WebResponseContent result = new WebResponseContent();

            var roadways = BaseDal.QueryData(x => keys.Contains(x.ID));
            // The selection is the same as in the enable form; only IsLock = true differs.
            roadways.ForEach(x => x.IsLock = true);
            if (BaseDal.UpdateData(roadways))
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
        public WebResponseContent RoadwayEnableStatus(int key)
        {
            WebResponseContent result = new WebResponseContent();

            // Repository is the same BaseDal, so this reads and saves through the same repository
            // as the array forms, one entity at a time.
            var roadway = Repository.FindFirst(x => x.ID == key);
            if (roadway == null)
            {
                return result.Error(Appsettings.app(new string[] { "Response", "ModifyFailed" }));
            }
            roadway.IsLock = false;
            if (Repository.UpdateData(roadway))
            {
                return result.OK(Appsettings.app(new string[] { "Response", "ModifySuccess" }));
            }
            return result.Error(Appsettings.app(new string[] { "Response", "ModifyFailed" }));
        }

        public WebResponseContent RoadwayDisableStatus(int key)
        {
            WebResponseContent result = new WebResponseContent();

            var roadway = Repository.FindFirst(x => x.ID == key);
            if (roadway == null)
            {
                return result.Error(Appsettings.app(new string[] { "Response", "ModifyFailed" }));
            }
            // Setting IsLock to true and saving is the only change. Other roadway fields are left
            // as loaded.
            roadway.IsLock = true;
            if (Repository.UpdateData(roadway))
            {
                return result.OK(Appsettings.app(new string[] { "Response", "ModifySuccess" }));
            }
            return result.Error(Appsettings.app(new string[] { "Response", "ModifyFailed" }));
        }
    }
}
