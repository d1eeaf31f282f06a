/*
 * Bit flags for input dialog kinds; Card | Number combines to 3.
 */
using System;

namespace Brarovo.Front.Api.V6Preview4.Data.View
{
    [Flags]
    public enum InputDialogTypes
    {
        Card = 0x0001,
        Number = 0x0002
    }
}
