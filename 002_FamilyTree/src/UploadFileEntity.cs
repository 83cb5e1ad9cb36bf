using System;

namespace FamilyTree
{
    /// <summary>
    /// FileData holds the whole file in memory, and FileType is kept apart from FileName.
    /// </summary>
    public class UploadFileEntity
    {
        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// 文件二进制数据
        /// </summary>
        public byte[] FileData { get; set; }

        /// <summary>
        /// 文件类型
        /// </summary>
        public String FileType { get; set; }
    }
}
