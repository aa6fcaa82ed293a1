// Test helper: real pointer and key input on the X display (XTest), then Mono's message loop.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace JalroTra.DS.DigeXam.Controls.Tests
{
	internal class ControlInput
	{
		[DllImport("libX11.so.6")]
		private static extern IntPtr XOpenDisplay(IntPtr name);
		[DllImport("libX11.so.6")]
		private static extern int XFlush(IntPtr display);
		[DllImport("libX11.so.6")]
		private static extern byte XKeysymToKeycode(IntPtr display, IntPtr keysym);
		[DllImport("libXtst.so.6")]
		private static extern int XTestFakeKeyEvent(IntPtr display, uint keycode, bool press, IntPtr delay);
		[DllImport("libXtst.so.6")]
		private static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, IntPtr delay);
		[DllImport("libXtst.so.6")]
		private static extern int XTestFakeButtonEvent(IntPtr display, uint button, bool press, IntPtr delay);

		private static IntPtr display = XOpenDisplay(IntPtr.Zero);

		/// <summary>
		/// Application.Run's loop hands key messages to PreProcessControlMessage before it dispatches them;
		/// DoEvents does not, so this filter does it for Pump.
		/// </summary>
		private class KeyPreprocessor : IMessageFilter
		{
			public bool PreFilterMessage(ref Message m)
			{
				Control control = m.Msg >= 0x100 && m.Msg <= 0x105 ? Control.FromHandle(m.HWnd) : null;
				return control != null && control.PreProcessControlMessage(ref m) == PreProcessControlState.MessageProcessed;
			}
		}

		static ControlInput()
		{
			Application.AddMessageFilter(new KeyPreprocessor());
		}

		/// <summary>
		/// Shows the controls on a form at the screen's top left (or the form itself, when one is given first).
		/// </summary>
		public static Form Show(Form form, params Control[] controls)
		{
			if (form == null)
				form = new Form();
			form.StartPosition = FormStartPosition.Manual;
			form.Location = new Point(0, 0);
			form.ClientSize = new Size(500, 400);
			form.Controls.AddRange(controls);
			form.Show();
			Pump();
			return form;
		}

		public static void Pump()
		{
			for (int i = 0; i < 15; i++)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		public static void MoveTo(Control control, int x, int y)
		{
			Point p = control.PointToScreen(new Point(x, y));
			XTestFakeMotionEvent(display, -1, p.X, p.Y, IntPtr.Zero);
			XFlush(display);
			Pump();
		}

		public static void Button(bool press)
		{
			XTestFakeButtonEvent(display, 1, press, IntPtr.Zero);
			XFlush(display);
			Pump();
		}

		public static void Click(Control control, int x, int y)
		{
			MoveTo(control, x, y);
			Button(true);
			Button(false);
			// lets the double-click time pass, so that the next click is a single one
			Thread.Sleep(SystemInformation.DoubleClickTime);
		}

		/// <summary>
		/// Presses and releases the key (an X keysym, e.g. 0x20 Space, 0xff1b Escape) in the focused control.
		/// The pointer goes over the control first: without a window manager X sends keys to the window under it.
		/// </summary>
		public static void Key(Control control, int keysym)
		{
			control.Focus();
			MoveTo(control, 1, 1);
			uint keycode = XKeysymToKeycode(display, (IntPtr)keysym);
			XTestFakeKeyEvent(display, keycode, true, IntPtr.Zero);
			XTestFakeKeyEvent(display, keycode, false, IntPtr.Zero);
			XFlush(display);
			Pump();
		}
	}
}
