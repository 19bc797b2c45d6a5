using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using DataAccessLayer;
using Encryption;

namespace Question
{
    /// <summary>
    /// 题目文件信息
    /// </summary>
    public class QuestionFileInfo
    {
    }
    /// <summary>
    /// 题目导入事件
    /// </summary>
    public class BeforeInportQuestionEvent : EventArgs
    {
        /// <summary>
        /// 导入前，设定题目的数量
        /// </summary>
        public int QuestionCount = 0;
    }
    /// <summary>
    /// Raised for each question during an import. InportingQuestionIndex tells which question is
    /// being processed.
    /// </summary>
    public class InportingQuestionEvent : EventArgs
    {
        /// <summary>
        /// 正在导入题目指定题目的题目序号
        /// </summary>
        public int InportingQuestionIndex = 0;
        /// <summary>
        /// 导入中的题目信息。外部开发者应主要获取考试科目，方便统计新增数
        /// </summary>
        public string InportingInfo = string.Empty;
    }
    /// <summary>
    /// Raised once after the import has finished, carrying a summary in Info.
    /// </summary>
    public class InportQuestionOverEvent:EventArgs
    {
        /// <summary>
        /// 题目导入完成后信息
        /// </summary>
        public string Info = string.Empty;
    }
}
