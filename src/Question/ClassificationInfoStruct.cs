using System;

namespace Question
{
    /// <summary>
    /// 试题分类信息。ParentID 为 Guid.Empty 时是一级分类。
    /// </summary>
    public struct ClassificationInfoStruct
    {
        public Guid ID;
        public Guid ParentID;
        public string Name;
        public int QGroup;
        public Guid Owner;
    }

    /// <summary>
    /// 基本分类组(简单、新、中、毕业)
    /// </summary>
    public enum QuestionGroupType
    {
        Simple,
        New,
        Middle,
        Graduate
    }
}
