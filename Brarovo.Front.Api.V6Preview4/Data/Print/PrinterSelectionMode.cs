/*
 * Lists the printer selection modes; explicit values 0, 1 and 2 keep each number fixed if members
 * move.
 */
namespace Brarovo.Front.Api.V6Preview4.Data.Print
{
    using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

    /// <summary>
    /// Printer selection mode.
    /// </summary>
    [PublicAPI]
    public enum PrinterSelectionMode
    {
        Default = 0,
        BySection = 1,
        ByTerminal = 2
    }
}
