/*
 * Exception signalling a call made in the wrong state, with a fixed message.
 */
using System;

namespace Fabric.JobClock
{
    public class InvalidStateException : Exception
    { 
        public  InvalidStateException(string methodName, string stateName) : base("Method not available for current state") { }
    }
}
