/*
 * Declares static key-press helpers next to private imports of the user32 functions keybd_event
 * and MapVirtualKey, which synthesize key events and translate virtual-key codes.
 */
using System.Runtime.InteropServices;

namespace ExamClient.Input
{
	internal class KeyboardSimulator
	{
		public static void PressKey()
		{
		}

		public static void ReleaseKey()
		{
		}

		public static void SendKeyCombination()
		{
		}

		[DllImport("user32.dll", EntryPoint = "keybd_event")]
		private static extern void KeybdEvent(byte virtualKey, byte scanCode, uint flags, uint extraInfo);

		[DllImport("user32.dll", EntryPoint = "MapVirtualKey")]
		private static extern byte MapVirtualKey(uint code, uint mapType);
	}
}
