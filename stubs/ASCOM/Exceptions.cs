// Stand-in for the ASCOM Platform's exceptions (the Platform is not served here): only the
// types and constructors that the drivers use.
using System;

namespace ASCOM
{
    /// <summary>
    /// These derive from Exception, unlike the ASCOM Platform's, which derive from DriverException
    /// and carry an error number.
    /// </summary>
    public class MethodNotImplementedException : Exception
    {
        public MethodNotImplementedException() : base("Method is not implemented in this driver") { }
        public MethodNotImplementedException(string method) : base(method + " is not implemented in this driver") { }
    }

    public class PropertyNotImplementedException : Exception
    {
        public PropertyNotImplementedException(string property, bool accessorSet)
            : base(property + (accessorSet ? " write" : " read") + " is not implemented in this driver") { }
    }

    public class ActionNotImplementedException : Exception
    {
        public ActionNotImplementedException(string message) : base(message) { }
    }

    public class InvalidValueException : Exception
    {
        public InvalidValueException(string message) : base(message) { }
    }
}

namespace ASCOM.Utilities.Exceptions
{
    public class HelperException : Exception
    {
        public HelperException(string message) : base(message) { }
    }
}
