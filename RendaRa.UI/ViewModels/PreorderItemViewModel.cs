/*
 * Represents one line of a preorder, which can be a product, a modifier or the order type, with
 * its price and count. It notifies bindings when the line's availability changes. A line counts as
 * a modifier exactly when MainProduct is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace RendaRa.UI.ViewModels
{
    public class PreorderItemViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Lines start out available, so an order can be confirmed until a line is marked
        /// unavailable.
        /// </summary>
        private bool isAvailable = true;
        public PreorderItemViewModel MainProduct { get; set; }
        /// <summary>
        /// The list starts empty, but the setter can replace it with null, which the confirmation
        /// view model checks for.
        /// </summary>
        public List<PreorderItemViewModel> Modifiers { get; set; } = new List<PreorderItemViewModel>();
        public decimal Count { get; set; } = 1;
        public bool IsModifier => MainProduct != null;
        public Guid ExternalId { get; set; }
        public string Name { get; set; }
        public decimal Price { get; set; }
        public bool IsProduct { get; set; } = true;

        public bool IsAvailable
        {
            get => isAvailable;
            set
            {
                // Returning on an equal value means PropertyChanged is raised only for real
                // changes.
                if (isAvailable == value)
                {
                    return;
                }

                isAvailable = value;
                OnPropertyChanged(nameof(IsAvailable));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
