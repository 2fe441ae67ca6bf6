/*
 * Exception for coordinate operation failures, built from a message alone or from a message plus a
 * wrapped inner exception.
 */
using System;

namespace Cyvovo.Core.CoordinateOperations
{
    public class CoordinateOperationsException : System.Exception
    {
        public CoordinateOperationsException(string msg, Exception ex)
            : base(msg, ex)
        {
          
        }


        public CoordinateOperationsException(string msg)
            : base(msg)
        {
        }
    }
}
