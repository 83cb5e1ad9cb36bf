/*
 * Common envelope of API replies: Result is the status code, and Suc is derived, true only when
 * Result is 0. Any other code reads as failure, and Suc has no setter of its own.
 */
namespace AncestryExporter.API.DTO
{
    public interface IApiResult
    {
        /// <summary>
        /// 成功否
        /// </summary>
        bool Suc { get; }
        /// <summary>
        /// 消息
        /// </summary>
        string Message { get; set; }
        /// <summary>
        /// 返回结果
        /// </summary>
        int Result { get; set; }
    }
    public class ApiResult : IApiResult
    {
        public bool Suc
        {
            get { return Result == 0; }
        }

        public string Message { get; set; }

        public int Result { get; set; }
    }
}
