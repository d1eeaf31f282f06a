/*
 * Binds a WPF window into another top-level window, finding both by a Win32 title search.
 * WindowsParentContext walks every top-level window with EnumWindows. It records the window whose
 * title contains the parent pattern and the one whose title contains the child window's title, and
 * calls SetParent only when both are found. Exceptions raised inside the enumeration callback are
 * stored and rethrown afterwards, wrapped in WindowsBinderException, instead of propagating
 * through the native enumeration. ParentWindowSettings holds the process-wide switch and the
 * parent pattern that callers read.
 */
using System;
using System.Text;
using System.Windows;

namespace RendaRa.UI
{
	public class WindowsBinderException : Exception
	{
		public WindowsBinderException(string message, Exception innerException)
			: base(message, innerException) {}
	}

	public static class ParentWindowSettings
	{
		/// <summary>
		/// Matched as a substring, so any window whose title contains it counts as the parent.
		/// </summary>
		public static string BraratroFrontTitlePattern="braratroFront.Net";
		/// <summary>
		/// Read each time a window's native source is initialized, so a change affects only windows
		/// initialized afterwards.
		/// </summary>
		public static bool UseParent=true;
	}

	internal class WindowsParentContext
	{
		private readonly string parentTitlePattern;
		readonly Window childWindow;
		string actualParentTitle;
		string actualChildTitle;

		/// <summary>
		/// Zero means not found yet; Set relies on this to detect a second match.
		/// </summary>
		nint parentPtr=IntPtr.Zero;
		nint childPtr=IntPtr.Zero;
		Exception callbackException;
		//---------------------------------------------------------------------

		public WindowsParentContext(Window childWindow, string parentTitlePattern)
		{
			this.childWindow=childWindow;
			this.parentTitlePattern=parentTitlePattern;
		}

		//---------------------------------------------------------------------

		public bool TrySetParent()
		{
			// Clearing both handles makes each call search from scratch.
			this.childPtr=IntPtr.Zero;
			this.parentPtr=IntPtr.Zero;
			// EnumWindows calls Callback once per top-level window until Callback returns false.
			User32Native.EnumWindows(Callback, 0);
			if(this.callbackException!=null)
			{
				throw new WindowsBinderException(this.callbackException.Message, this.callbackException);
			}
			// If either window is missing, the method returns false and SetParent is never called.
			if(this.parentPtr==IntPtr.Zero || this.childPtr==IntPtr.Zero)
			{
				return false;
			}
			User32Native.SetParent(this.childPtr, this.parentPtr);
			return true;
		}

		//---------------------------------------------------------------------

		public void AutoSize()
		{
			var parentRect=Int32Rect.Empty;
			if(User32Native.GetWindowRect(this.parentPtr, ref parentRect))
			{
				// Example: parent edges left 100, top 50, right 1380, bottom 850 give a child
				// 1380-100-20 = 1260 wide and 850-50-20 = 780 high, placed at offset 10,10.
				this.childWindow.Left=10;
				this.childWindow.Top=10;
				// GetWindowRect пишет в Int32Rect правый и нижний края (RECT), а не ширину и высоту
				this.childWindow.Width=parentRect.Width-parentRect.X-20;
				this.childWindow.Height=parentRect.Height-parentRect.Y-20;
				// Win32 treats -1 as the topmost insert-after handle; the native size repeats the
				// values given to the WPF properties above.
				User32Native.SetWindowPos(this.childPtr, 
					new IntPtr(-1), 
					10, 10,
					parentRect.Width - parentRect.X - 20, parentRect.Height - parentRect.Y - 20, 0);

				User32Native.DefWindowProc(this.childPtr, User32Native.WM_UPDATEUISTATE, new IntPtr(0x04), IntPtr.Zero);
				User32Native.DefWindowProc(this.parentPtr, User32Native.WM_UPDATEUISTATE, new IntPtr(0x04), IntPtr.Zero);
			}
		}

		//---------------------------------------------------------------------

		private bool Callback(int hWnd, int lParam)
		{
			try
			{
				var text = new StringBuilder(256);
				// Titles longer than the 256-character buffer are truncated before matching.
				User32Native.GetWindowText(hWnd, text, 256);
				if(text.Length==0)
				{
					// A window with no title cannot match either pattern and is skipped.
					return true;
				}
				var windowTitle=text.ToString();
				// One window may satisfy both patterns, because the two checks are independent.
				Set(windowTitle, hWnd, this.parentTitlePattern, ref this.parentPtr, ref this.actualParentTitle);
				Set(windowTitle, hWnd, this.childWindow.Title,  ref this.childPtr,  ref this.actualChildTitle);
				return true;
			}
			catch(Exception e)
			{
				this.callbackException=e;
				// Returning false stops the enumeration; TrySetParent then rethrows the stored
				// exception.
				return false;
			}
		}

		//---------------------------------------------------------------------

		private static void Set(string title, nint hWnd, string pattern, ref nint windowHandle, ref string windowTitle)
		{
			// String.Contains makes this a case-sensitive ordinal substring test.
			if(!title.Contains(pattern))
			{
				return;
			}
			if(windowHandle==IntPtr.Zero)
			{
				windowHandle=hWnd;
				windowTitle=title;
				return;
			}
			// A second match makes the target ambiguous, so both candidates are reported with
			// their handles.
			throw new System.Reflection.AmbiguousMatchException(
				String.Format("There are several windows matching '{0}': {1} ({2}), {3} ({4}) ", 
				pattern, windowTitle, (int)windowHandle, title, (int)hWnd));
		}
	}
}
