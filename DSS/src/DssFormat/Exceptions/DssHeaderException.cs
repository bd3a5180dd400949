using System;

namespace DSS.DssFormat.Exceptions
{
    /// <summary>
    /// Thrown by <see cref="DssHeaderControl"/> when <see cref="DssHeaderControl.EnableThrowException"/>
    /// is set and a header call fails.
    /// </summary>
    public class DssHeaderException : Exception
    {
        public DssHeaderResult Result { get; private set; }

        public DssHeaderException(DssHeaderResult result, string message)
            : base(message)
        {
            Result = result;
        }
    }
}
