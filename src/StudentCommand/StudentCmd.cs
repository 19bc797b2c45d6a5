/*
 * A serializable value type that holds one learner command, recording who issued it, where it
 * belongs and goes, and whether it has finished.
 */
using System;

namespace StudentCommand
{
    [Serializable]
    public struct StudentCmd
    {
        public int SC_Num; //学习者命令编号
        public string SC_StudentNumber; //系统操作学习者
        public Guid SC_SolutionID; //学习者命令所在的解决方案
        public Guid SC_QuestionID; //学习者命令所在的题目
        public string SC_Destination; //发送命令的主机

        public string SC_CommandName; //命令的名称
        public string SC_CommandArgument; //命令参数
        public int SC_Finished; //命令是否已经执行
    }
}
