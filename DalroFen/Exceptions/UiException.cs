/*
 * Message-only exception that adds no data beyond its base class.
 */
using System;

namespace DalroFen.Exceptions
{
    public class UiException : Exception
    {
        public UiException(string message) : base(message)
        {
        }
    }
}
