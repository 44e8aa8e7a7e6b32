namespace Clear.Framework.WebAPI
{
    /// <summary>
    /// 统一回发模型
    /// </summary>
    public class APIResultModel
    {
        /// <summary>
        /// 消息编码
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// 描述信息  根据编码解析出来
        /// </summary>
        public string message { get; set; }
        /// <summary>
        /// 数据体
        /// </summary>
        public object data { get; set; }
    }
}
