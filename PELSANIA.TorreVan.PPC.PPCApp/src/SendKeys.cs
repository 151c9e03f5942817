using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PELSANIA.TorreVan.PPC.PPCApp
{
	/// <summary>
	/// Sends Ctrl+Z (undo) to the text box that has the focus.
	/// </summary>
	public class SendKeys
	{
		private const byte VK_CONTROL = 0x11;
		private const byte VK_Z = 0x5A;
		private const int KEYEVENTF_KEYUP = 0x02;

		[DllImport("coredll.dll")]
		private static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

		private SendKeys()
		{
		}

		/// <summary>
		/// On the desktop the undo is given to the focused box directly.
		/// </summary>
		public static void SendControlZ()
		{
			foreach (Form frm in Application.OpenForms)
			{
				TextBoxBase txtFocused = frm.ActiveControl as TextBoxBase;
				if (txtFocused != null && txtFocused.Focused)
				{
					txtFocused.Undo();
					return;
				}
			}
		}

		/// <summary>
		/// On the device the keys go through the keyboard queue to the focused box.
		/// </summary>
		public static void SendControlZIsWinCE()
		{
			keybd_event(VK_CONTROL, 0, 0, 0);
			keybd_event(VK_Z, 0, 0, 0);
			keybd_event(VK_Z, 0, KEYEVENTF_KEYUP, 0);
			keybd_event(VK_CONTROL, 0, KEYEVENTF_KEYUP, 0);
		}
	}
}
