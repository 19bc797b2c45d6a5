using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ExamClient.SafeControl;
using ExamClient.SafeControl.UsbEject;
using Xunit;

namespace ExamClient.Tests
{
    public class SafetyTests
    {
        private readonly SafeControlThread safe = new SafeControlThread();
        private string no, yes;

        public SafetyTests()
        {
            AnswerCard.IP = safe.GetIPAddress();
            AnswerCard.DenyIP = AnswerCard.DenyMac = AnswerCard.DenyHost = "DENIED";
        }

        [Fact]
        public void IPOrMacIsDenied()
        {
            AnswerCard.DenyIP = safe.GetIPAddress().ToUpper();
            Assert.False(safe.CheckLoaclIPSuccess(ref no, ref yes));
            Assert.Equal("IP或Mac已禁用", no);

            AnswerCard.DenyIP = "DENIED";
            AnswerCard.DenyMac = safe.GetMacAddress().ToUpper();
            Assert.False(safe.CheckLoaclIPSuccess(ref no, ref yes));

            AnswerCard.DenyMac = "DENIED";
            Assert.True(safe.CheckLoaclIPSuccess(ref no, ref yes));
            Assert.Equal(safe.GetIPAddress() + ";", yes);

            AnswerCard.IP = "";
            Assert.False(safe.CheckLoaclIPSuccess(ref no, ref yes));
            Assert.Equal("未获取到IP地址", no);
        }

        [Fact]
        public void MacIsDenied()
        {
            Assert.NotEqual("", safe.GetMacAddress());
            AnswerCard.DenyMac = safe.GetMacAddress().ToUpper();
            Assert.False(safe.CheckLoaclMacSuccess(ref no, ref yes));
            Assert.Equal("Mac已禁用", no);

            AnswerCard.DenyMac = "DENIED";
            Assert.True(safe.CheckLoaclMacSuccess(ref no, ref yes));

            AnswerCard.IP = "";
            Assert.False(safe.CheckLoaclMacSuccess(ref no, ref yes));
            Assert.Equal("未获取到Mac地址", no);
        }

        [Fact]
        public void HostIsDenied()
        {
            AnswerCard.DenyHost = Dns.GetHostName().ToUpper();
            Assert.False(safe.CheckLoaclHostSuccess(ref no, ref yes));
            Assert.Equal("主机名已禁用", no);

            AnswerCard.DenyHost = "DENIED";
            Assert.True(safe.CheckLoaclHostSuccess(ref no, ref yes));
            Assert.Equal(Dns.GetHostName() + ";", yes);

            AnswerCard.IP = "";
            Assert.False(safe.CheckLoaclHostSuccess(ref no, ref yes));
            Assert.Equal("未获取到主机名", no);
        }

        [Fact]
        public void RemovableDriveCheckRunsThrough()
        {
            // A notice already made is hidden rather than shown, so a removable drive opens no dialog.
            typeof(SafeControlThread).GetField("usbNotice", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(safe, new USBNotice());
            Assert.True(safe.CloseRemovableUSB());
        }

        /// <summary>
        /// A device class as a caller writes one: disk drives.
        /// </summary>
        private class DiskDrives : DeviceClass
        {
            public static readonly Guid DiskGuid = new Guid("53f56307-b6bf-11d0-94f2-00a0c91efb8b");

            public DiskDrives() : base(DiskGuid)
            {
            }
        }

        [Fact]
        public void DeviceClassReadsAnEmptySetAndDisposes()
        {
            DiskDrives disks = new DiskDrives();
            Assert.Equal(DiskDrives.DiskGuid, disks.ClassGuid);
            Assert.Empty(disks.Devices);

            DeviceInfoData info = disks.GetDeviceInfoData(0);
            Assert.Equal(Marshal.SizeOf(typeof(DeviceInfoData)), info.cbSize);
            Assert.Equal("无", disks.GetDeviceProperty(info, 0, "无"));
            Assert.Equal(-1, disks.GetDeviceIntProperty(info, 0, -1));

            disks.Dispose();
            Assert.Null(disks.Devices);
            disks.Dispose();
        }

        [Fact]
        public void UpdateFileReplacesTheOneBesideTheProgram()
        {
            string beside = Path.Combine(Application.StartupPath, "AutoUpdate.exe");
            string update = Path.Combine(Application.StartupPath, "Update", "AutoUpdate.exe");
            try
            {
                File.WriteAllText(beside, "old");
                ReplaceUpdateFile.ReplaceAutoUpdateFile();
                Assert.Equal("old", File.ReadAllText(beside));

                Directory.CreateDirectory(Path.GetDirectoryName(update));
                File.WriteAllText(update, "new");
                ReplaceUpdateFile.ReplaceAutoUpdateFile();
                Assert.Equal("new", File.ReadAllText(beside));
                Assert.False(File.Exists(update));
            }
            finally
            {
                File.Delete(beside);
                Directory.Delete(Path.GetDirectoryName(update), true);
            }
        }
    }
}
