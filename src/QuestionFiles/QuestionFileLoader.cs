/*
 * Declares static entry points for loading and deleting question files, each taking a Guid key or
 * list, a list of QuestionFileInfo and a SqlData, all by ref. Every method body is empty, so each
 * call returns at once and leaves the caller's list and SqlData exactly as passed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Encryption;
using DataAccessLayer;
using System.Data.SqlClient;
using Question;
namespace QuestionFiles
{
    internal class QuestionFileLoader
    {
        /// <summary>
        /// 两个类自己的题
        /// </summary>
        /// <param name="kpGuid"></param>
        /// <param name="qFileList"></param>
        /// <param name="sData"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void GetQuestionSubjectDPOScore(Guid kpGuid, ref List<QuestionFileInfo> qFileList, ref SqlData sData)
        {
        }
        /// <summary>
        /// VR题部分
        /// </summary>
        /// <param name="qFile"></param>
        /// <param name="sData"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void HasVRQuestionScore(ref List<QuestionFileInfo> qFile, ref SqlData sData)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LoadQuestionFiles(Guid kpGuid, ref List<QuestionFileInfo> qFile, ref SqlData sData)
        {

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LoadQuestionFilesByOwner(Guid qTypeGuid, ref List<QuestionFileInfo> qFile, ref SqlData sData)
        {
        }
        /// <summary>
        /// The score list is neither read nor changed, and sData is not used.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void  DeleteQuestionFiles(ref List<Guid> score, ref SqlData sData)
        {

        }
        /// <summary>
        /// The constructor sets no state; every other member is static, so no instance is needed to
        /// call them.
        /// </summary>
        public QuestionFileLoader()
        {
        }
    }
}
