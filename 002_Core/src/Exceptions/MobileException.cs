/*
 * Plain exception that carries a message and nothing else.
 */
using System;

namespace Core.Exceptions
{
    public class MobileException : Exception
    {
        public MobileException(string message) : base(message)
        {
        }
    }
}
