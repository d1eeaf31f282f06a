/*
 * Holds the outcome of the preorder confirmation dialog: accepted or refused, plus the external
 * IDs of refused products and modifiers.
 */
using System;

namespace DalroFen.Services
{
    public sealed class PreorderDialogResult
    {
        public PreorderApprovementStatus ApprovementStatus;
        public Guid[] RefusedModifiers;
        public Guid[] RefusedProducts;
    }
}
