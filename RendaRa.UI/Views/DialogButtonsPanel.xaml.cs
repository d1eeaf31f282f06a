/*
 * A reusable OK/Cancel button strip whose captions and visibilities are dependency properties, so
 * a dialog can bind them from its view model. Either button walks up the visual tree to the
 * hosting Window, sets DialogResult if a modal loop is running, and closes the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Interop;
using RendaRa.UI.Properties;

namespace RendaRa.UI.Views
{
	public partial class DialogButtonsPanel : UserControl
	{
		public DialogButtonsPanel()
		{
			this.InitializeComponent();
		}

		//---------------------------------------------------------------------

		public static readonly DependencyProperty OkVisibilityProperty = DependencyProperty.Register("OkVisibility",
			typeof(Visibility), typeof(DialogButtonsPanel), new PropertyMetadata(Visibility.Visible));

		public static readonly DependencyProperty CancelVisibilityProperty = DependencyProperty.Register("CancelVisibility",
			typeof(Visibility), typeof(DialogButtonsPanel), new PropertyMetadata(Visibility.Visible));

		/// <summary>
		/// If the hosting view binds nothing, the captions fall back to the localized resource
		/// strings.
		/// </summary>
		public static readonly DependencyProperty OkTextProperty = DependencyProperty.Register("OkText",
			typeof(string), typeof(DialogButtonsPanel), new PropertyMetadata(RendaRa.UI.Properties.Resources.Ok));

		public static readonly DependencyProperty CancelTextProperty = DependencyProperty.Register("CancelText",
			typeof(string), typeof(DialogButtonsPanel), new PropertyMetadata(RendaRa.UI.Properties.Resources.Cancel));

		//---------------------------------------------------------------------

		public Visibility OkVisibility
		{
			get { return (Visibility)this.GetValue(OkVisibilityProperty); }
			set { this.SetValue(OkVisibilityProperty, value); }
		}

		public Visibility CancelVisibility
		{
			get { return (Visibility)this.GetValue(CancelVisibilityProperty); }
			set { this.SetValue(CancelVisibilityProperty, value); }
		}

		public string OkText
		{
			get { return (string)this.GetValue(OkTextProperty); }
			set { this.SetValue(OkTextProperty, value); }
		}

		public string CancelText
		{
			get { return (string)this.GetValue(CancelTextProperty); }
			set { this.SetValue(CancelTextProperty, value); }
		}

		//---------------------------------------------------------------------

		private void ConfirmationButton_OnClick(object sender, RoutedEventArgs e)
		{
			this.SetResult(true);
		}

		private void CancelButton_OnClick(object sender, RoutedEventArgs e)
		{
			this.SetResult(false);
		}

		//---------------------------------------------------------------------

		private void SetResult(bool result)
		{
			// Because the search starts at the control itself, the panel works at any nesting
			// depth inside the window.
			var window = this.FindWindow(this);
			if (window == null)
			{
				// Outside any window there is nothing to close, so the click does nothing.
				return;
			}

			try
			{
				// DialogResult may only be set on a window shown with ShowDialog. IsThreadModal is
				// true while a modal loop runs, and the catch absorbs any remaining case where
				// setting it throws.
				if (ComponentDispatcher.IsThreadModal)
				{
					window.DialogResult = result;
				}
			}
			catch
			{
				// ignored
			}

			// Close runs whether or not a result was stored, so a non-modal host simply closes.
			window.Close();
		}

		private Window FindWindow(DependencyObject element)
		{
			// Stops at the first Window ancestor and returns null after passing the root.
			while (!(element is Window))
			{
				if (element == null)
				{
					return null;
				}
				// Only the visual tree is followed, not the logical tree.
				element = VisualTreeHelper.GetParent(element);
			}
			return element as Window;
		}
	}
}
