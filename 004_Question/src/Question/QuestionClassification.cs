using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Encryption;
using DataAccessLayer;
using System.Data.SqlClient;
using bCopy = System.Byte[];
using jlCopy = System.Int64[];
using xsCopy = System.Int16[];
using SClientT = System.Type;
namespace Question
{
    /// <summary>
    /// Question库试题分类。目前仅有「一级分类/二级分类」种分类。
    /// </summary>
    public class QuestionClassification
    {
        /// <summary>
        /// Public and private classifications are told apart by comparing against this value. It is
        /// exposed read-only through SuperBaseID.
        /// </summary>
        private Guid superBaseID;//用于判断公有、私有分类

 
        /// <summary>
        /// The string is kept as given by the constructor and is not checked or parsed here.
        /// </summary>
        private string examString;
        /// <summary>
        /// 公有、私有分类
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public QuestionClassification(string examString)
        {
            this.examString = examString;
        }
        /// <summary>
        /// Read-only. No member shown here assigns superBaseID, so it holds whatever value it
        /// already has.
        /// </summary>
        public Guid SuperBaseID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return superBaseID; }
        }
        /// <summary>
        /// 添加分类
        /// </summary>
        /// <param name="cis"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddClass(ref ClassificationInfoStruct cis)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddLGClass(ref ClassificationInfoStruct cis)
        {
        }
        /// <summary>
        /// 取基本分类，不递归(一级分类/简单、新、中、毕业)
        /// </summary>
        /// <param name="qGroup"></param>
        /// <param name="user"></param>
        /// <param name="cisl"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetBaseClass(QuestionGroupType qGroup, Guid user, bool isAdmin, ref List<ClassificationInfoStruct> cisl)
        {

        }
        /// <summary>
        /// 取基本分类,不递归,自拟题及其他
        /// </summary>
        /// <param name="qcGroup"></param>
        /// <param name="cisl"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetBaseClass(int qcGroup, Guid user, bool isAdmin, ref List<ClassificationInfoStruct> cisl)
        {

        }
        /// <summary>
        /// The name is returned through the ref parameter rather than as a return value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetClassName(Guid cID, ref string Name)
        {
        }
        /// <summary>
        /// 根据某结节取该结点的一级子分类(递归由外部实现)
        /// </summary>
        /// <param name="cisl"></param>
        /// <param name="user"></param>
        /// <param name="parentID"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetClass(ref List<ClassificationInfoStruct> cisl, Guid user, bool isAdmin, Guid parentID)
        {
        }
        /// <summary>
        /// 获取某分类父分类的Guid码，一级分类返回Guid.Empty
        /// </summary>
        /// <param name="classID"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Guid GetParentID(Guid classID)
        {
            // Guid.Empty is the value that marks a first-level classification, so callers read
            // Empty as meaning no parent.
            return Guid.Empty;
        }
        /// <summary>
        /// isPrivate tells whether the name belongs to a private classification or a public one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateClassName(Guid classID, string name, bool isPrivate)
        {
        }
        /// <summary>
        /// Moves the classification under newParentID. Callers walking the tree through GetClass
        /// see the new position afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateClassParent(Guid classID, Guid newParentID)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteClass(Guid classID)
        {
        }
    }
}
