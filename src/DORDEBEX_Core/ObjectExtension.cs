using System.Globalization;

namespace DORDEBEX_Core
{
    public static class ObjectExtension
    {
        /// <summary>
        /// Builds a model from the posted fields; a value is converted to the property's type, so
        /// numbers, numeric strings and dates all fit. Missing and null fields keep their default.
        /// </summary>
        public static T DicToModel<T>(this Dictionary<string, object> dic) where T : new()
        {
            T model = new T();
            foreach (var property in typeof(T).GetProperties())
            {
                if (property.CanWrite && dic.TryGetValue(property.Name, out object value) && value != null)
                {
                    Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                    property.SetValue(model, Convert.ChangeType(value, type, CultureInfo.InvariantCulture));
                }
            }
            return model;
        }

        public static Dictionary<string, object> ObjToDictionary(this object obj)
        {
            return obj.GetType().GetProperties().ToDictionary(x => x.Name, x => x.GetValue(obj));
        }
    }
}
