/*
 * Preorder states; InEdit is the zero value, so a default status reads as InEdit.
 */
namespace DalroFen.Services
{
    public enum PreorderApprovementStatus
    {
        InEdit, Accepted, Refused
    }
}
