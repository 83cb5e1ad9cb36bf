/*
 * Font choices named in Chinese, valued from 0 in declaration order.
 */
namespace AncestryExporter.Model
{
    public enum FTFont
    {
        黑体,
        楷体,
        宋体,
        中宋体,
        大标宋体简,
        华为新魏,
        方正隶书简,
        大标宋体繁,
        方正隶书繁,
        方正黑体繁,
        隶书,
    }
}
