using System;

namespace DorteVik
{
    public class UnexpectedResponseException : Exception
    {
        public UnexpectedResponseException(string message) : base(message) { }
    }
}
