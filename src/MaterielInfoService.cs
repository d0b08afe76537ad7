/*
 * Provides material master data: adding with a duplicate-code check, updating with audit stamps,
 * lookups by MaterielCode, deleting only locked records, and reading the Dt_MaterialType table.
 * Add and update rebuild the dictionary from the stamped model before calling ServiceBase.
 */
using DORDEBEX_Common.BasicEnum;
using DORDEBEX_Core;
using DORDEBEX_Core.BaseServices;
using DORDEBEX_IBasicRepository;
using DORDEBEX_IBasicService;
using DORDEBEX_Model.Models;

using System.DirectoryServices.Protocols;

namespace VelsaVo
{
    public class MaterielInfoService : ServiceBase<Dt_MaterielInfo, IMaterielInfoRepository>, IMaterielInfoService
    {
        public MaterielInfoService(IMaterielInfoRepository BaseDal) : base(BaseDal)
        {
        }

        public IMaterielInfoRepository Repository => BaseDal;

        public override WebResponseContent AddData(SaveModel saveModel)
        {
            var materiel = saveModel.MainData.DicToModel<Dt_MaterielInfo>();
            // An existing record with the same MaterielCode blocks the add. UpdateData does not
            // repeat this check.
            var exsit = Repository.FindFirst(x => x.MaterielCode == materiel.MaterielCode);
            if (exsit != null) return WebResponseContent.Instance.Error($"数据{materiel.MaterielCode}在表中已存在");
            materiel.CreateDate = DateTime.Now;
            materiel.CreateUser = UserContext.Current.UserInfo.User_Name;
            materiel.ModifyDate = DateTime.Now;
            materiel.ModifyUser = UserContext.Current.UserInfo.User_Name;

            return base.AddData(new SaveModel() { MainData = materiel.ObjToDictionary() });
        }

        public override WebResponseContent UpdateData(SaveModel saveModel)
        {
            // Only the modify stamps are set. CreateDate and CreateUser stay as sent in MainData.
            var materiel = saveModel.MainData.DicToModel<Dt_MaterielInfo>();
            materiel.ModifyDate = DateTime.Now;
            materiel.ModifyUser = UserContext.Current.UserInfo.User_Name;

            return base.UpdateData(new SaveModel() { MainData = materiel.ObjToDictionary() });
        }

        /// <summary>
        /// 判断物料编码是否存在
        /// </summary>
        /// <param name="materielCode"></param>
        /// <returns></returns>
        public bool ExsitMateriel(string materielCode)
        {
            // Matches MaterielCode exactly and is true when any record has that code.
            Dt_MaterielInfo materielInfo = BaseDal.QueryFirst(x => x.MaterielCode == materielCode);
            return materielInfo != null;
        }
        /// <summary>
        /// 判断物料编码是否存在
        /// </summary>
        /// <param name="materielCodes"></param>
        /// <returns></returns>
        public bool ExsitMateriels(List<string> materielCodes)
        {
            return BaseDal.ExsitMateriels(materielCodes);
        }
        /// <summary>
        /// 根据物料编码获取物料信息
        /// </summary>
        /// <param name="materielCode"></param>
        /// <returns></returns>
        public Dt_MaterielInfo GetMaterielInfo(string materielCode)
        {
            return BaseDal.QueryFirst(x => x.MaterielCode == materielCode);
        }
        /// <summary>
        /// 根据物料编码获取物料信息
        /// </summary>
        /// <param name="materielCodes"></param>
        /// <returns></returns>
        public List<Dt_MaterielInfo> GetMaterielInfos(List<string> materielCodes)
        {
            // Codes with no record are left out of the result, so it can hold fewer entries than
            // the list.
            return BaseDal.QueryData(x => materielCodes.Contains(x.MaterielCode));
        }

        public override WebResponseContent DeleteData(object[] keys)
        {
            WebResponseContent result = new WebResponseContent();
            var list = BaseDal.QueryData(x => keys.Contains(x.ID)); 
            // Every selected material must have IsLock equal to true. A single unlocked one blocks
            // the whole delete.
            if (list.Exists(a => a.IsLock != true)){
                return result.Error($"有数据未处于锁定状态，无法删除");
            }
            return base.DeleteData(keys);
        }


        public WebResponseContent GetMaterialTypes(SearchRequest request)
        {
            WebResponseContent content = new WebResponseContent();
            // Reads the whole Dt_MaterialType table using an empty SQL string and returns it as
            // the response data with no message.
            var dt = Repository.QueryDataTable(string.Empty, tableName: "Dt_MaterialType");
            content.OK(null, dt);
            return content;
        }
    }
}
