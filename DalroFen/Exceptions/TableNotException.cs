using System;

namespace DalroFen.Exceptions
{
    public class TableNotException : Exception
    {
        public int TableId { get; }

        public TableNotException(int tableId)
        {
            TableId = tableId;
        }
    }
}
