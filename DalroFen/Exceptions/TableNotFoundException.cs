/*
 * Exception that records which table number was not found and sets no message text.
 */
using System;

namespace DalroFen.Exceptions
{
    public class TableNotFoundException : Exception
    {
        public int TableNumber { get; }

        public TableNotFoundException(int tableNumber)
        {
            TableNumber = tableNumber;
        }
    }
}
