/*
 * Serializable exception that carries only a caller-supplied message.
 */
using System;

namespace BELDADEX
{
    [Serializable]
    public class UserAbortException : Exception
    {
        public UserAbortException(string message):
            base(message)
        {
        }
    }
}
