using System;
using System.Collections.Generic;
using System.Linq;
using GtpState;
using Question;
using Xunit;

namespace ExamClient.Tests
{
    public class CustomSubjectTests
    {
        private static CustomSubjectInfo Create(string name)
        {
            CustomSubjectInfo csi = new CustomSubjectInfo { Subjectname = name, Subject = "语文", Content = "春眠不觉晓", Answer = "处处闻啼鸟" };
            // CreateCustomSubject fills index through ref, so the returned copy carries the new
            // identity.
            CustomSubject.CreateCustomSubject(Db.ConnString, ref csi);
            return csi;
        }

        [Fact]
        public void CreatedSubjectIsCountedAndReadBack()
        {
            int before = 0, after = 0;
            CustomSubject.GetHasCustomSubjectCount(Db.ConnString, ref before);
            CustomSubjectInfo created = Create("古诗");
            CustomSubject.GetHasCustomSubjectCount(Db.ConnString, ref after);
            // Expecting exactly one more row assumes nothing else writes CustomSubject meanwhile.
            // xUnit runs the tests of one class one at a time.
            Assert.Equal(before + 1, after);

            CustomSubjectInfo read = new CustomSubjectInfo();
            CustomSubject.GetCustomSubjectInfo(Db.ConnString, created.index, ref read);
            Assert.Equal(created.index, read.index);
            Assert.Equal("古诗", read.Subjectname);
            Assert.Equal("处处闻啼鸟", read.Answer);
        }

        [Fact]
        public void ListKeepsTheNewestUpToMax()
        {
            Create("一");
            short second = Create("二").index, third = Create("三").index;
            List<CustomSubjectInfo> csil = new List<CustomSubjectInfo>();
            CustomSubject.GetHasCustomSubjectList(Db.ConnString, ref csil, 2);
            // Rows come highest index first and Max 2 cuts after two, so the first of the three is
            // dropped. These three are the newest rows, so older ones never reach the list.
            Assert.Equal(new short[] { third, second }, csil.Select(c => c.index));

            csil.Clear();
            CustomSubject.GetHasCustomSubjectList(Db.ConnString, ref csil, 0);
            // A Max of zero adds nothing, even when rows exist.
            Assert.Empty(csil);
        }
    }

    public class ClassificationTests
    {
        private readonly QuestionClassification classes = new QuestionClassification(Db.ConnString);
        /// <summary>
        /// A random QGroup keeps this instance's first-level rows apart from other tests' rows,
        /// because Base filters on it.
        /// </summary>
        private readonly int group = new Random().Next(1000, int.MaxValue);
        private readonly Guid owner = Guid.NewGuid();

        private ClassificationInfoStruct Add(string name, Guid parent, Guid owner)
        {
            ClassificationInfoStruct cis = new ClassificationInfoStruct { ParentID = parent, Name = name, QGroup = group, Owner = owner };
            if (parent == Guid.Empty)
            {
                classes.AddLGClass(ref cis);
            }
            else
            {
                classes.AddClass(ref cis);
            }
            return cis;
        }

        private List<string> Base(Guid user, bool isAdmin)
        {
            List<ClassificationInfoStruct> cisl = new List<ClassificationInfoStruct>();
            classes.GetBaseClass(group, user, isAdmin, ref cisl);
            return cisl.Select(c => c.Name).ToList();
        }

        private List<string> Children(Guid parent)
        {
            List<ClassificationInfoStruct> cisl = new List<ClassificationInfoStruct>();
            classes.GetClass(ref cisl, owner, false, parent);
            return cisl.Select(c => c.Name).ToList();
        }

        [Fact]
        public void ClassTreeIsBuiltReadMovedAndDeleted()
        {
            ClassificationInfoStruct top = Add("一级", Guid.Empty, classes.SuperBaseID);
            ClassificationInfoStruct other = Add("另一级", Guid.Empty, classes.SuperBaseID);
            ClassificationInfoStruct child = Add("二级", top.ID, classes.SuperBaseID);
            // AddClass replaced the empty ID with a new Guid.
            Assert.NotEqual(Guid.Empty, child.ID);

            string name = null;
            classes.GetClassName(child.ID, ref name);
            Assert.Equal("二级", name);
            Assert.Equal(top.ID, classes.GetParentID(child.ID));

            classes.UpdateClassParent(child.ID, other.ID);
            Assert.Empty(Children(top.ID));
            Assert.Equal(new[] { "二级" }, Children(other.ID));

            classes.DeleteClass(child.ID);
            Assert.Empty(Children(other.ID));
            // A deleted class reads as Guid.Empty, the same as a first-level one.
            Assert.Equal(Guid.Empty, classes.GetParentID(child.ID));
        }

        [Fact]
        public void PrivateClassesShowToTheirOwnerAndAdmins()
        {
            Add("公有", Guid.Empty, classes.SuperBaseID);
            Add("私有", Guid.Empty, owner);
            Assert.Equal(new[] { "公有", "私有" }, Base(owner, false));
            // A stranger sees only the public class, while an admin sees both.
            Assert.Equal(new[] { "公有" }, Base(Guid.NewGuid(), false));
            Assert.Equal(new[] { "公有", "私有" }, Base(Guid.NewGuid(), true));
        }

        [Fact]
        public void BaseClassesAreFirstLevelOnly()
        {
            ClassificationInfoStruct top = Add("一级", Guid.Empty, owner);
            Add("二级", top.ID, owner);
            Assert.Equal(new[] { "一级" }, Base(owner, false));
            Assert.Equal(new[] { "二级" }, Children(top.ID));
            Assert.Equal(Guid.Empty, classes.GetParentID(top.ID));
        }

        [Fact]
        public void RenameTouchesOnlyTheGivenKind()
        {
            ClassificationInfoStruct shared = Add("公有", Guid.Empty, classes.SuperBaseID);
            ClassificationInfoStruct own = Add("私有", Guid.Empty, owner);
            // Each call names the wrong kind, so neither row is renamed.
            classes.UpdateClassName(shared.ID, "改", true);
            classes.UpdateClassName(own.ID, "改", false);
            Assert.Equal(new[] { "公有", "私有" }, Base(owner, false));

            // Now the kinds match, so both renames take effect.
            classes.UpdateClassName(shared.ID, "公有改", false);
            classes.UpdateClassName(own.ID, "私有改", true);
            Assert.Equal(new[] { "公有改", "私有改" }, Base(owner, false));
        }
    }

    public class GtpStateTests
    {
        private readonly GTPDBManager gtp = new GTPDBManager(Db.ConnString);

        [Fact]
        public void StateIsWrittenAndReadBack()
        {
            gtp.CheckGTP();
            gtp.SetGTPSL(true, "数学");
            bool has = false;
            string subject = null;
            gtp.GetGTPSL(ref has, ref subject);
            Assert.True(has);
            Assert.Equal("数学", subject);

            gtp.SetHasGTPSL(false);
            gtp.GetGTPHas(ref has);
            Assert.False(has);
            // Repeated writes keep gtpinfo at a single row.
            Assert.Single(Db.Run("Select * from gtpinfo").Rows);
        }

        [Fact]
        public void ClearedStateReadsEmpty()
        {
            gtp.SetGTPSL(true, "数学");
            gtp.ClearGTPDB();
            bool has = true;
            string subject = null;
            // After ClearGTPDB, the flag reads false and the subject comes back empty rather than
            // null.
            gtp.GetGTPSL(ref has, ref subject);
            Assert.False(has);
            Assert.Equal("", subject);

            // CheckGTP after a clear still leaves exactly one row.
            gtp.CheckGTP();
            gtp.GetGTPSL(ref has, ref subject);
            Assert.Single(Db.Run("Select * from gtpinfo").Rows);
            Assert.Equal("", subject);
        }
    }
}
