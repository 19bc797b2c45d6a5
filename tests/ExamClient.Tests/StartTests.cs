using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using ExamClient.Bootstrap;
using ExamClient.Examing;
using Microsoft.Win32;
using Xunit;

namespace ExamClient.Tests
{
    public class StartTests
    {
        [Fact]
        public void LaunchLinkFillsTheArguments()
        {
            ExamLauncher.LaunchArguments.Clear();
            Launcher.Call("ParseLaunchArguments", "ExamClient://type=exam&username=S001&realname=%E5%BC%A0%20%E4%B8%89&examid=1b4e28ba-2fa1-11d2-883f-0016d3cca427/");
            Assert.Equal(4, ExamLauncher.LaunchArguments.Count);
            Assert.Equal("S001", ExamLauncher.LaunchArguments["username"]);
            Assert.Equal("张 三", ExamLauncher.LaunchArguments["realname"]);
            Assert.Equal("1b4e28ba-2fa1-11d2-883f-0016d3cca427", ExamLauncher.LaunchArguments["examid"]);

            ExamLauncher.LaunchArguments.Clear();
            Launcher.Call("ParseLaunchArguments", "ExamClient://start/?type=practice&questionid=q1");
            Assert.Equal("practice", ExamLauncher.LaunchArguments["type"]);
            Assert.Equal("q1", ExamLauncher.LaunchArguments["questionid"]);
        }

        [Fact]
        public void SecondStartEndsAtOnce()
        {
            Assert.False((bool)Launcher.Call("PerformSelfCheck"));
            using (Process second = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExamClient.exe") + "\"") { UseShellExecute = false }))
            {
                bool ended = second.WaitForExit(30000);
                if (!ended)
                {
                    second.Kill();
                }
                Assert.True(ended);
                Assert.Equal(0, second.ExitCode);
            }
        }

        [Fact]
        public void RegistersTheExamClientScheme()
        {
            ExamLauncher.RegisterProtocolHandler();
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Classes\\ExamClient"))
            {
                Assert.Equal("", key.GetValue("URL Protocol"));
                Assert.Equal("\"" + Application.ExecutablePath + "\" \"%1\"", key.OpenSubKey("shell\\open\\command").GetValue(""));
            }
        }

        [Fact]
        public void ConnectsWithTheConfiguredDatabase()
        {
            ServerConfig.InfoConnString = null;
            Assert.True((bool)Launcher.Call("ConnectToServer"));
            Assert.Equal(Db.ConnString, ServerConfig.InfoConnString);
        }

        [Fact]
        public void SessionMakesTheLogFolderAndLogsAppend()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ExamClientLog" + Guid.NewGuid().ToString("N"));
            ExamLauncher.LogDirectory = folder;
            SessionInfo.StudentNumber = "S001";
            SessionManager.Initialize();
            Assert.True(Directory.Exists(folder));
            Assert.Equal("", SessionInfo.StudentNumber);

            ExamLauncher.LogDirectory = Path.Combine(folder, "操作过程.log");
            ServerClient.WriteLog("first");
            ExamLauncher.WriteOperationLog("second");
            string[] lines = File.ReadAllLines(ExamLauncher.LogDirectory);
            Assert.Equal(2, lines.Length);
            Assert.Matches(@"^\[\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\] first$", lines[0]);
            Assert.EndsWith("second", lines[1]);
            Directory.Delete(folder, true);
        }
    }
}
