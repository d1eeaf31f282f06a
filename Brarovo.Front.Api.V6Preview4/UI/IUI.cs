using System.Collections.Generic;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;
using Brarovo.Front.Api.V6Preview4.Data.View;

namespace Brarovo.Front.Api.V6Preview4.UI
{
	/// <summary>
	/// Callers can only change the message of a progress bar; this interface offers no other
	/// operation.
	/// </summary>
	public interface IProgressBar
	{
		/// <summary>
		/// message is annotated NotNull, so callers must check for null before calling.
		/// </summary>
		[PublicAPI]
		void ChangeMessage([NotNull] string message);
	}

	/// <summary>
	/// Methods marked CanBeNull return null when the dialog is not confirmed, so callers must test
	/// the result before use. ShowChooserPopup uses -1 both as the default selectedItemIndex,
	/// meaning nothing preselected, and as the cancel result, so a chosen index is always 0 or
	/// above. Its buttonWidth default, Normal, equals ButtonWidth.Default. ShowKeyboard's default
	/// maxLength of int.MaxValue leaves input length unlimited in practice.
	/// </summary>
	public interface IViewManager
	{
        /// <summary>
        /// Shows a black input dialog box
        /// </summary>
        /// <param name="title">Dialog title</param>
        /// <param name="type">Type of data to input</param>
        /// <param name="initialValue">Value to fill in, if any</param>
        /// <returns>Dialog input result, or null for non-positive result</returns>
        [CanBeNull, PublicAPI]
		IInputDialogResult ShowInputDialog(string title, InputDialogTypes type, int? initialValue = null);

        /// <summary>
        /// Shows a white chooser popup with the given list of options.
        /// </summary>
        /// <param name="title">Popup title</param>
        /// <param name="input">List of options to choose from. Each popup button may be from 3 to 40 chars in length.</param>
        /// <param name="selectedItemIndex">Index of the selection, if any.</param> 
        /// <param name="buttonWidth">Button width</param>
        /// <returns>Selected option index, or -1 if selection was canceled</returns>
        [PublicAPI]
		int ShowChooserPopup(string title, [NotNull] IList<string> input, int selectedItemIndex = -1, ButtonWidth buttonWidth = ButtonWidth.Normal);

        /// <summary>
        /// Shows a white text input popup. Numpad is always shown, QWERTY keyboard can be hidden.
        /// </summary>
        /// <param name="title">Dialog title</param>
        /// <param name="hint">Hint (gray) text to be shown in the input field</param>
        /// <param name="settings">Additional keyboard settings</param>
        /// <returns>Dialog input result, or null for non-positive result</returns>
        [CanBeNull, PublicAPI]
		IInputDialogResult ShowExtendedInputDialog(string title, string hint, [NotNull] ExtendedInputDialogSettings settings);
        
        /// <summary>
        /// Shows a white one-button (OK only) popup with given title and message
        /// </summary>
        /// <param name="title">Popup title</param>
        /// <param name="message">Popup text message</param>
        [PublicAPI]
		void ShowOkPopup(string title, string message);

        /// <summary>
        /// Shows a white one-button (OK only) error popup with given message.
        /// </summary>
        /// <param name="message">Popup text message</param>
        [PublicAPI]
		void ShowErrorPopup(string message);

        /// <summary>
        /// Shows a white two-button (Yes/No) popup with given title and message
        /// </summary>
        /// <param name="title">Popup title</param>
        /// <param name="message">Popup text message</param>
        [PublicAPI]
		bool ShowYesNoPopup(string title, string message);

        /// <summary>
        /// Shows a black text input popup. May show numpad and QWERTY keyboard.
        /// </summary>
        /// <param name="title">Dialog title</param>
        /// <param name="initialText">Initial text to be filled in</param>
        /// <param name="isMultiline">Indicates if the text can be entered multiline (using Enter key)</param>
        /// <param name="maxLength">Indicates max text length</param>
        /// <param name="capitalize">Indicates if text should be forced capitalized</param>
        /// <param name="isPassword">Indicates if text should be shown as asterisks (for input passwords)</param>
        /// <returns>Dialog input result, or null for non-positive result</returns>
        [CanBeNull, PublicAPI]
		string ShowKeyboard(string title, string initialText = "", bool isMultiline = true, int maxLength = int.MaxValue, bool capitalize = false, bool isPassword = false);
	}
}
