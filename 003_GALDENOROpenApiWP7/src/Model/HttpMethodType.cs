namespace GALDENOR.Open.Api.Model
{
    /// <summary>
    /// 请求方式
    /// </summary>
    public enum HttpMethodType
    {
        /// <summary>
        /// 未知类型
        /// </summary>
        Unknown,
        /// <summary>
        /// Get类型
        /// </summary>
        Get,
        /// <summary>
        /// Post类型
        /// </summary>
        Post
    }
}
