/*
 * Manages the tree of question classifications stored in the Classification table, passing the
 * connection string given to the constructor to every SqlData.Query call. Each row links to its
 * parent by ParentID, where Guid.Empty marks a top-level class, and carries a QGroup number and an
 * Owner. Reads go through AddVisibleClasses, which returns one level of children at a time and
 * keeps only classes owned by SuperBaseID or by the given user, unless the caller is an admin.
 * Walking deeper is left to the caller, and writes insert, rename, move or delete one row by ID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Encryption;
using DataAccessLayer;
using System.Data.SqlClient;
namespace Question
{
    /// <summary>
    /// Question库试题分类。目前仅有「一级分类/二级分类」种分类。
    /// </summary>
    public class QuestionClassification
    {
        /// <summary>
        /// Owner value that marks a class as shared by everyone rather than private to one user.
        /// </summary>
        private Guid superBaseID;//用于判断公有、私有分类

 
        private string examString;
        /// <summary>
        /// 公有、私有分类
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public QuestionClassification(string examString)
        {
            this.examString = examString;
        }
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
            // A caller-supplied ID is kept and only an empty one is replaced; because cis is
            // passed by ref, the caller sees the generated ID.
            if (cis.ID == Guid.Empty)
            {
                cis.ID = Guid.NewGuid();
            }
            SqlData.Query(examString, "Insert Into Classification(ID,ParentID,Name,QGroup,Owner) Values(@ID,@ParentID,@Name,@QGroup,@Owner)",
                "@ID", cis.ID, "@ParentID", cis.ParentID, "@Name", cis.Name, "@QGroup", cis.QGroup, "@Owner", cis.Owner);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddLGClass(ref ClassificationInfoStruct cis)
        {
            // Clearing ParentID makes the new class top-level.
            cis.ParentID = Guid.Empty;
            AddClass(ref cis);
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
            GetBaseClass((int)qGroup, user, isAdmin, ref cisl);
        }
        /// <summary>
        /// 取基本分类,不递归,自拟题及其他
        /// </summary>
        /// <param name="qcGroup"></param>
        /// <param name="cisl"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetBaseClass(int qcGroup, Guid user, bool isAdmin, ref List<ClassificationInfoStruct> cisl)
        {
            // Top-level means ParentID equals Guid.Empty, and the extra condition narrows the
            // result to one question group.
            AddVisibleClasses(ref cisl, user, isAdmin, Guid.Empty, "And QGroup=@QGroup", "@QGroup", qcGroup);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetClassName(Guid cID, ref string Name)
        {
            DataTable dt = SqlData.Query(examString, "Select Name from Classification where ID=@ID", "@ID", cID);
            if (dt.Rows.Count > 0)
            {
                // Name stays as the caller passed it when no row matches, and becomes null if the
                // column holds DBNull.
                Name = dt.Rows[0]["Name"] as string;
            }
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
            AddVisibleClasses(ref cisl, user, isAdmin, parentID, "");
        }
        /// <summary>
        /// Adds the children of parentID that are public or owned by user; an admin sees every
        /// owner's.
        /// </summary>
        private void AddVisibleClasses(ref List<ClassificationInfoStruct> cisl, Guid user, bool isAdmin, Guid parentID, string condition, params object[] nameValues)
        {
            // The caller's extra name/value pairs come first, then the four fixed ones, keeping
            // the flat alternating layout Query takes. The condition must therefore start with And
            // and use only names supplied in nameValues.
            List<object> parameters = new List<object>(nameValues) { "@ParentID", parentID, "@Admin", isAdmin, "@Public", SuperBaseID, "@User", user };
            DataTable dt = SqlData.Query(examString, "Select * from Classification where ParentID=@ParentID " + condition
                + " And (@Admin Or Owner=@Public Or Owner=@User) Order By Name", parameters.ToArray());
            foreach (DataRow row in dt.Rows)
            {
                ClassificationInfoStruct cis = new ClassificationInfoStruct();
                // These casts throw InvalidCastException if a column holds DBNull or another type.
                cis.ID = (Guid)row["ID"];
                cis.ParentID = (Guid)row["ParentID"];
                cis.Name = row["Name"] as string;
                cis.QGroup = (int)row["QGroup"];
                cis.Owner = (Guid)row["Owner"];
                // Rows are appended in Name order after whatever the list already holds.
                cisl.Add(cis);
            }
        }
        /// <summary>
        /// 获取某分类父分类的Guid码，一级分类返回Guid.Empty
        /// </summary>
        /// <param name="classID"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Guid GetParentID(Guid classID)
        {
            DataTable dt = SqlData.Query(examString, "Select ParentID from Classification where ID=@ID", "@ID", classID);
            // A missing class and a top-level class both give Guid.Empty.
            return dt.Rows.Count > 0 ? (Guid)dt.Rows[0]["ParentID"] : Guid.Empty;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateClassName(Guid classID, string name, bool isPrivate)
        {
            // The ID match is combined with a privacy check. With isPrivate true, a class owned by
            // SuperBaseID is not renamed, and with isPrivate false, only such public classes are
            // renamed.
            SqlData.Query(examString, "Update Classification set Name=@Name where ID=@ID And (Owner<>@Public)=@Private",
                "@Name", name, "@ID", classID, "@Public", SuperBaseID, "@Private", isPrivate);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateClassParent(Guid classID, Guid newParentID)
        {
            // Children keep pointing at classID, so the whole subtree moves with it.
            SqlData.Query(examString, "Update Classification set ParentID=@ParentID where ID=@ID", "@ParentID", newParentID, "@ID", classID);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteClass(Guid classID)
        {
            SqlData.Query(examString, "Delete from Classification where ID=@ID", "@ID", classID);
        }
    }
}
