/*
 * An exception that carries only a message, passed on to the base Exception.
 */
using System;

namespace CV4.Data.Exceptions
{
    public class CvGeneralException : Exception
    {
        public CvGeneralException(string message) : base(message)
        {
        }
    }
}
