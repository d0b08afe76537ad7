/*
 * Stamps the creation and modification fields on a new equipment record before handing it to the
 * shared add logic. Other operations are inherited unchanged from ServiceBase.
 */
using AutoMapper;
using DORDEBEX_Common.BasicEnum;
using DORDEBEX_Core;
using DORDEBEX_Core.BaseRepository;
using DORDEBEX_Core.BaseServices;
using DORDEBEX_DTO.Basic;
using DORDEBEX_IBasicRepository;
using DORDEBEX_IBasicService;
using DORDEBEX_Model.Models;
using DORDEBEX_ManualCraneBasicService;

namespace VelsaVo
{
    public class EquipmentService : ServiceBase<Dt_Equipment, IEquipmentRepository>, IEquipmentService
    {
        public EquipmentService(IEquipmentRepository BaseDal) : base(BaseDal)
        {
        }

        public IEquipmentRepository Repository => BaseDal;

        public override WebResponseContent AddData(SaveModel saveModel)
        {
            var equipment = saveModel.MainData.DicToModel<Dt_Equipment>();
            equipment.CreateDate = DateTime.Now;
            equipment.CreateUser = UserContext.Current.UserInfo.User_Name;

            equipment.ModifyDate = DateTime.Now;
            equipment.ModifyUser = UserContext.Current.UserInfo.User_Name;
            // The model is turned back into a dictionary so base.AddData saves the stamped values.
            // Any CreateUser or dates sent by the client are overwritten.
            return base.AddData(new SaveModel() { MainData = equipment.ObjToDictionary() });
        }
    }
}
