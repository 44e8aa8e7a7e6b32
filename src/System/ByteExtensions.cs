using System.Text;

namespace System
{
    public static class ByteExtensions
    {
        /// <summary>
        /// 按UTF8转换为字符串 为null or no elements时返回null
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static string GetString(this byte[] source)
        {
            // Null and zero-length arrays both give null rather than an empty string.
            if (source.HasValues())
                return Encoding.UTF8.GetString(source);
            return null;
        }
    }
}
