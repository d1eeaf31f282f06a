/*
 * Carries a caption and a callback for a custom input-form button as a remoting object;
 * PerformAction hands the view manager, printer and progress bar straight to the callback.
 */
using System;

namespace Brarovo.Front.Api.V6Preview4.UI {
    /// <summary>
    /// Класс, позволяющий добавить кастомную кнопку на форму ввода
    /// </summary>
    public sealed class Button : MarshalByRefObject {

        private readonly String           caption;
        private readonly Action<IViewManager, IReceiptPrinter, IProgressBar> action;

        // ReSharper disable once MethodNameNotMeaningful
        public override Object InitializeLifetimeService() 
        {
            // A null lease keeps this object reachable over remoting for as long as the host holds
            // it, instead of expiring.
            return null;
        }

        public Button(String caption, Action<IViewManager, IReceiptPrinter, IProgressBar> action) {
            this.caption = caption;
            this.action = action;
        }

        /// <summary>
        /// Текст кнопки
        /// </summary>
        public String Caption { get { return caption; }}

        public void PerformAction(IViewManager veiwManager, IReceiptPrinter printer, IProgressBar progressBar) {
            action(veiwManager, printer, progressBar);
        }
    }
}
