/*
 * A WPF window that shows a given data context and, when the shared settings allow, places itself
 * inside another top-level window found by title once its native handle exists. If the parent
 * cannot be found or bound, the error goes to the optional callback and the window stays on its
 * own. In every case it ends up maximized.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace RendaRa.UI
{
	/// <summary>
	/// Interaction logic for PluginWindow.xaml
	/// </summary>
	public partial class PluginWindow : Window
	{
		/// <summary>
		/// Optional; when it is null, binding failures are swallowed without any report.
		/// </summary>
		private readonly Action<Exception> errorLogger;
		/// <summary>
		/// Set only while a binding attempt is under way or has succeeded; any failure resets it to
		/// null.
		/// </summary>
		private WindowsParentContext context;

		//---------------------------------------------------------------------

		public PluginWindow ()
		{
			InitializeComponent();
			// Re-parenting needs the native window handle, which exists only from
			// SourceInitialized on, so it cannot be done in the constructor.
			this.SourceInitialized += this.OnSourceInitialized;
		}

		//---------------------------------------------------------------------

		public PluginWindow(object dataContext, string title = null, Action<Exception> errorLogger=null)
			: this()
		{
			this.DataContext = dataContext;
			// A null or empty title keeps the XAML title, which is also the text used later to
			// find this window among the top-level windows.
			if( !String.IsNullOrEmpty(title))
			{
				this.Title=title;
			}
			this.errorLogger=errorLogger;
		}

		//---------------------------------------------------------------------

		private void OnSourceInitialized(object sender, EventArgs args)
		{
			try
			{
				// The early return still passes through the finally block, so a window left
				// unparented is maximized too.
				if(!ParentWindowSettings.UseParent)
				{
					// установка родителя отключена,
					// ставим на экран в обычном виде
					return;
				}
				// пробуем установить родителя
				this.context=new WindowsParentContext(this, ParentWindowSettings.BraratroFrontTitlePattern);
				// TrySetParent can also throw when a title matches more than one window; that
				// exception and the one thrown below both end in the catch.
				if(!this.context.TrySetParent())
				{
					// не нашли указанного родителя,
					// отдаём исключение
					throw new ApplicationException("Faild to set parent '"+ParentWindowSettings.BraratroFrontTitlePattern+"' for '"+this.Title+"'");
				}
				// установили родителя, делаем прозрачным
				this.Background=null;
			}
			catch(Exception exception)
			{
				// в случае ошибки ставим в обычном виде
				this.context=null;
				errorLogger?.Invoke(exception);
			}
			finally
			{
				// максимизируем
				this.WindowState=WindowState.Maximized;
			}
		}

		//---------------------------------------------------------------------

		protected override void OnClosed(EventArgs e)
		{
			this.SourceInitialized -= this.OnSourceInitialized;
			base.OnClosed(e);
		}
	}
}
