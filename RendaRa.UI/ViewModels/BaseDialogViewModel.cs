/*
 * Dialog view models. A base class holds button captions, visibility flags and two commands that
 * record the user's choice in Confirmed. A preorder summary model renders its fields as multi-line
 * text. The commands are built lazily and cached, check the overridable CanConfirm and CanDiscard,
 * and let WPF re-query their state through CommandManager, with ActionCommand adapting a pair of
 * delegates to ICommand.
 */
using System;
using System.Text;
using System.Windows.Input;
using System.ComponentModel;
using RendaRa.UI.Properties;
using System.Runtime.CompilerServices;

namespace RendaRa.UI.ViewModels
{
	public abstract class BaseDialogViewModel : INotifyPropertyChanged
	{
		public string Title { get; set; } = "SOLVONOR";
		public bool ShowOkButton    { get; set; } = true;
		public bool ShowCancelButton{ get; set; } = true;
		public string OkText        { get; set; } = "ОК";
		public string CancelText    { get; set; } = "ОТМЕНИТЬ";
		ActionCommand confirmCommand;
		/// <summary>
		/// Created on first read and then reused, so every binding shares one command instance.
		/// </summary>
		public ICommand ConfirmCommand => this.confirmCommand
			?? (this.confirmCommand = new ActionCommand(() => this.Confirmed = true, ()=>this.CanConfirm));

		ActionCommand discardCommand;
		public ICommand DiscardCommand => this.discardCommand
			?? (this.discardCommand = new ActionCommand(() => this.Confirmed = false, () => this.CanDiscard));

		/// <summary>
		/// Derived models override this to disable the button; WPF sees a new value only when it
		/// re-queries commands.
		/// </summary>
		public virtual bool CanConfirm => true;
		public virtual bool CanDiscard => true;
		/// <summary>
		/// Null until either command runs, then true after confirm and false after discard.
		/// </summary>
		public bool? Confirmed { get; private set; }
		public event PropertyChangedEventHandler PropertyChanged;
		protected virtual void OnPropertyChanged(string propertyName)
		{
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}

	public class PreorderCreatedViewModel : BaseDialogViewModel
	{
		public bool IsPaid { get; set; } = true;
		public int GuestsAmount { get; set; } = 1;

		public PreorderCreatedViewModel()
		{
			// This summary only acknowledges the order, so it shows a single button.
			this.ShowCancelButton = false;
		}

		public DateTime? CreationTime { get; set; }
		public Guid? OrderExternalId { get; set; }
		public string OrderNumber { get; set; }
		public string Name { get; set; }
		public string Phone { get; set; }
		public string PickupMessage { get; set; }
		public bool? IsTakeaway { get; set; }
		public string Comment { get; set; }
		public string DeliveryAddress { get; set; }

		public override string ToString()
		{
			// With IsPaid true and no DeliveryAddress, the first line is the upper-cased Preorder
			// text with the lower-cased Paid text in parentheses; a non-empty address switches the
			// label to Delivery.
			var paidStatus = this.IsPaid ? Resources.Paid : Resources.NotPaid;
			var result = new StringBuilder(
				String.IsNullOrEmpty(this.DeliveryAddress)
				? Resources.Preorder.ToUpperInvariant() + " (" + paidStatus.ToLowerInvariant() + ")"
				: Resources.Delivery.ToUpperInvariant() + " (" + paidStatus.ToLowerInvariant() + ")")
			.AppendLine();

			// Each optional field below adds a line only when it has a value, so an order with
			// only a number gives the header plus one line.
			if (!String.IsNullOrEmpty(this.OrderNumber))
			{
				result.AppendLine(Resources.NumberSign + " " + this.OrderNumber);
			}
			if (!String.IsNullOrEmpty(this.Name))
			{
				result.AppendLine(Resources.Guest + ": " + this.Name);
			}
			if (!String.IsNullOrEmpty(this.Phone))
			{
				result.AppendLine(Resources.Phone + ": " + this.Phone);
			}
			if (!String.IsNullOrEmpty(this.PickupMessage))
			{
				// время приезда гостя ("когда гость приедет")
				result.AppendLine(Resources.WhenGuestCome + ": " + this.PickupMessage);
			}
			// Zero or negative counts are left out.
			if (this.GuestsAmount > 0)
			{
				// количество гостей
				result.AppendLine(Resources.GuestAmount + ": " + this.GuestsAmount);
			}
			if (this.DeliveryAddress != null)
			{
				// адрес доставки
				result.AppendLine(Resources.DeliveryAddress + ": " + this.DeliveryAddress);
			}
			else
			{
				// заказ 'С собой'
				if (this.IsTakeaway.HasValue)
				{
					// Reached only when IsTakeaway has a value; null omits the takeaway line
					// rather than printing No.
					var takeawayStatus = this.IsTakeaway.Value ? Resources.Yes : Resources.No;
					result.AppendLine(Resources.Takeaway + ": " + takeawayStatus);
				}
			}
			if (!String.IsNullOrEmpty(this.Comment))
			{
				// The comment is set apart by a blank line and its own label line, and printed as
				// given.
				result.AppendLine()
					.AppendLine(Resources.Comment + ":")
					.AppendLine(this.Comment);
			}
			return result.ToString();
		}
	}

	class ActionCommand : ICommand
	{
		private readonly Action onExecute;
		private readonly Func<bool> canExecute;

		public ActionCommand(Action onExecute, Func<bool> canExecute = null)
		{
			this.onExecute = onExecute;
			this.canExecute = canExecute;
		}

		/// <summary>
		/// The parameter is ignored because the action takes none.
		/// </summary>
		public void Execute(object parameter) => this.onExecute();

		/// <summary>
		/// Without a predicate the command can always execute.
		/// </summary>
		public bool CanExecute(object parameter) => this.canExecute?.Invoke() ?? true;
		public event EventHandler CanExecuteChanged
		{
			// Forwarding to RequerySuggested lets WPF re-evaluate CanExecute on its own input
			// events, so this class never raises the event itself.
			add => CommandManager.RequerySuggested += value;
			remove => CommandManager.RequerySuggested -= value;
		}
	}

}
