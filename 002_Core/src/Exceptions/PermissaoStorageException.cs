/*
 * Exception with no message; only its type tells callers what happened.
 */
using System;

namespace Core.Exceptions
{
    public class PermissaoStorageException : Exception
    {
        public PermissaoStorageException() : base()
        {
        }
    }
}
