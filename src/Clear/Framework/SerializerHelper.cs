/*
 * Thin wrappers over Json.NET. Serialize picks indented or compact output and can switch property
 * names to camel case, while Deserialize parses text into the requested type with default
 * settings.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Clear.Framework
{
    /// <summary>
    /// JSON序列化
    /// </summary>
    public class SerializerHelper
    {
        /// <summary>
        /// 序列化对象
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="isFormatting">是否格式化 缩进</param>
        /// <param name="camelCasePropertyNamesContractResolver">小驼峰命名方式</param>
        /// <returns></returns>
        public static string Serialize(object obj, bool isFormatting = false, bool camelCasePropertyNamesContractResolver = false)
        {
            // With camel casing, a property named UserNo is written as "userNo"; without it, names
            // stay as declared.
            if (camelCasePropertyNamesContractResolver)
                return JsonConvert.SerializeObject(obj, isFormatting ? Formatting.Indented : Formatting.None, new JsonSerializerSettings { ContractResolver = new CamelCasePropertyNamesContractResolver() });

            return JsonConvert.SerializeObject(obj, isFormatting ? Formatting.Indented : Formatting.None);
        }

        /// <summary>
        /// 反序列化对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="str"></param>
        /// <returns></returns>
        public static T Deserialize<T>(string str)
        {
            // Default settings do not reapply camel casing, but Json.NET matches property names
            // case-insensitively when reading, so camel-cased text still binds.
            return JsonConvert.DeserializeObject<T>(str);
        }
    }
}
