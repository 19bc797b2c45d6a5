using System;
using System.Reflection;
using System.Windows.Forms;
using ExamClient.Typing;
using Xunit;

namespace ExamClient.Tests
{
    /// <summary>
    /// Attempts in a shown TypingForm: keys reach its TypingCode as WM_CHAR messages, and the
    /// timer's ticks are called one by one.
    /// </summary>
    public class TypingTests : IDisposable
    {
        private readonly TypingForm form = new TypingForm();
        private readonly TypingCode code;

        public TypingTests()
        {
            code = (TypingCode)Launcher.Field(form, "typingCode");
        }

        public void Dispose()
        {
            form.Dispose();
        }

        private void Start(string target, int seconds)
        {
            form.TypingContent = target;
            form.SecondCount = seconds;
            form.Show();
        }

        private void Type(string keys)
        {
            foreach (char key in keys)
            {
                object[] message = { Message.Create(code.Handle, 0x102, (IntPtr)key, IntPtr.Zero) };
                typeof(TypingCode).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(code, message);
            }
        }

        private void Tick(int times)
        {
            for (int i = 0; i < times; i++)
            {
                typeof(TypingCode).GetMethod("Timer_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(code, new object[] { null, EventArgs.Empty });
            }
        }

        private string Label(string name)
        {
            return ((Label)Launcher.Field(form, name)).Text;
        }

        [Fact]
        public void TimeUpShowsSpeedAndRate()
        {
            Start("abcd", 2);
            Type("abx");
            Tick(1);
            Assert.Equal("速度：", Label("labelSpeed"));
            Tick(1);
            // 2 right in 2 seconds: 60 a minute; 2 right of 3 typed: 66%.
            Assert.Equal(60, form.Speed);
            Assert.Equal(66, form.Rate);
            Assert.Equal("速度：60 字/分", Label("labelSpeed"));
            Assert.Equal("正确率：66%", Label("labelRate"));
            Assert.Equal("用时：2 秒", Label("labelTime"));
        }

        [Fact]
        public void BackspaceRemovesTheCharacterButKeepsTheCount()
        {
            Start("abc", 1);
            Type("ax\bb");
            Assert.Equal("ab", code.TestContent);
            Tick(1);
            Assert.Equal(66, form.Rate);
        }

        [Fact]
        public void InputPastTheTargetIsDroppedAndEndsTheAttempt()
        {
            Start("ab", 0);
            Type("abc");
            Assert.Equal("ab", code.TestContent);
            Tick(1);
            Assert.Equal(100, form.Rate);
            Assert.Equal("用时：1 秒", Label("labelTime"));
        }

        [Fact]
        public void TargetEndsAtItsFirstNul()
        {
            Start("ab\0cd", 0);
            Assert.Equal("ab", form.TypingContent);
        }

        [Fact]
        public void DisposingTheFormReleasesItsControl()
        {
            Start("ab", 0);
            form.Dispose();
            Assert.True(code.IsDisposed);
        }

        [Fact]
        public void ZeroSecondsMeansNoTimeLimit()
        {
            Start("abc", 0);
            Type("a");
            Tick(100);
            Assert.Equal("速度：", Label("labelSpeed"));
            Type("bc");
            Tick(1);
            Assert.Equal("速度：1 字/分", Label("labelSpeed"));
        }
    }
}
