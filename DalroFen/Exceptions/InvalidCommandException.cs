/*
 * Message-only exception base for commands rejected as invalid.
 */
using System;

namespace DalroFen.Exceptions
{
    public class InvalidCommandException : Exception
    {
        public InvalidCommandException(string message) : base(message)
        {
        }
    }
}
