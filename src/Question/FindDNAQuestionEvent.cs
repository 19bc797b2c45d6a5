using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using DataAccessLayer;
using Encryption;
using System.IO.Compression;
namespace Question
{
    /// <summary>
    /// 查找DNA触发事件
    /// </summary>
    public class FindDNAQuestionEvent : EventArgs
    {
        /// <summary>
        /// 查出的硬盘文章数据集
        /// </summary>
        public DataTable findDT;
        /// <summary>
        /// 确定进行下一步处理
        /// </summary>
        public bool goON;
    }
}
