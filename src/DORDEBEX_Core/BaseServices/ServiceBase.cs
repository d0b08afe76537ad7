/*
 * Generic save service. Each call converts the posted dictionary to a T and passes it to the
 * repository. The bool result becomes a response whose message is read from appsettings under
 * Response, keyed by the action plus Success or Failed.
 */
using DORDEBEX_Core.BaseRepository;

namespace DORDEBEX_Core.BaseServices
{
    public interface IService<T> where T : class
    {
        WebResponseContent AddData(SaveModel saveModel);
        WebResponseContent UpdateData(SaveModel saveModel);
        WebResponseContent DeleteData(object[] keys);
    }

    /// <summary>
    /// Saves the posted model through the repository; Status tells whether it was saved.
    /// </summary>
    public class ServiceBase<T, TRepository> : IService<T> where T : class, new() where TRepository : IRepository<T>
    {
        protected TRepository BaseDal { get; }

        public ServiceBase(TRepository BaseDal)
        {
            this.BaseDal = BaseDal;
        }

        public virtual WebResponseContent AddData(SaveModel saveModel)
        {
            // A value that cannot convert to its property type throws here instead of producing an
            // error response.
            return Result(BaseDal.AddData(saveModel.MainData.DicToModel<T>()), "Add");
        }

        public virtual WebResponseContent UpdateData(SaveModel saveModel)
        {
            return Result(BaseDal.UpdateData(saveModel.MainData.DicToModel<T>()), "Modify");
        }

        public virtual WebResponseContent DeleteData(object[] keys)
        {
            return Result(BaseDal.DeleteData(keys), "Delete");
        }

        static WebResponseContent Result(bool saved, string action)
        {
            WebResponseContent content = new WebResponseContent();
            // For example, a failed delete reads Response:DeleteFailed; a key absent from the file
            // leaves Message null.
            return saved ? content.OK(Appsettings.app("Response", action + "Success")) : content.Error(Appsettings.app("Response", action + "Failed"));
        }
    }
}
