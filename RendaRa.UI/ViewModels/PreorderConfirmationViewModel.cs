/*
 * Holds the data for the dialog that confirms an incoming preorder. It flattens the order type,
 * each main product and that product's modifiers into one sequence, and it computes confirm and
 * discard availability, the total and the unavailable items from that sequence. Every derived
 * property walks OrderedItems again, and that walk also links each modifier to its main product.
 */
using System.Collections.Generic;
using System.Linq;
using RendaRa.UI.Properties;

namespace RendaRa.UI.ViewModels
{
    public class PreorderConfirmationViewModel : BaseDialogViewModel
    {
        public string ClientName { get; set; } = Resources.NoName;
        public string PickupTime { get; set; } = Resources.From5to10min;
        public string Payments { get; set; } = Resources.SolvonorPaid;

        /// <summary>
        /// Confirm is enabled only when every line, including the order type and the modifiers, is
        /// available. An empty order can be confirmed because All is true on an empty sequence, and
        /// Discard is then disabled.
        /// </summary>
        public override bool CanConfirm => OrderedItems.All(x => x.IsAvailable);

        public override bool CanDiscard => !CanConfirm;

        public PreorderItemViewModel OrderType { get; set; }

        public List<PreorderItemViewModel> Items { get; set; } = new List<PreorderItemViewModel>();
        
        /// <summary>
        /// Each line adds Count times Price. For example, 2 × 150 for a product plus 1 × 20 for its
        /// modifier gives 320.
        /// </summary>
        public decimal FullSum => OrderedItems.Select(x => x.Count * x.Price).Sum();

        public IEnumerable<PreorderItemViewModel> OrderedItems
        {
            get
            {
                if (OrderType != null)
                {
                    yield return OrderType;
                }

                // Only lines without a MainProduct start a group. Modifiers that are stored
                // directly in Items are placed right after the product they point to.
                foreach (var mainProduct in Items.Where(x => !x.IsModifier))
                {
                    yield return mainProduct;

                    if (mainProduct.Modifiers != null)
                    {
                        foreach (var modifier in mainProduct.Modifiers)
                        {
                            // Setting MainProduct makes the modifier report IsModifier. If the
                            // same object is also in Items, later walks skip it as a main product.
                            modifier.MainProduct = mainProduct;
                            yield return modifier;
                        }
                    }

                    foreach (var modifier in Items.Where(x => x.MainProduct == mainProduct))
                    {
                        modifier.MainProduct = mainProduct;
                        yield return modifier;
                    }
                }
            }
        }

        public IEnumerable<PreorderItemViewModel> RefusedProducts => OrderedItems.Where(x => !x.IsAvailable);
        /// <summary>
        /// This scans only the Modifiers lists, including the order type's list. Modifiers linked
        /// only through Items are left out here, but they still appear in RefusedProducts.
        /// </summary>
        public IEnumerable<PreorderItemViewModel> RefusedModifiers => OrderedItems.Where(x => x.Modifiers != null)
            .SelectMany(x => x.Modifiers).Where(x => !x.IsAvailable);

        public PreorderConfirmationViewModel()
        {
            this.OkText = Resources.Accept;
            this.CancelText = Resources.Cancel;
        }
    }
}
