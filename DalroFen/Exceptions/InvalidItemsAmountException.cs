/*
 * Invalid-command exception for a bad item amount, carrying only a message.
 */
namespace DalroFen.Exceptions
{
    public sealed class InvalidItemsAmountException : InvalidCommandException
    {
        public InvalidItemsAmountException(string message) : base(message)
        {
        }
    }
}
