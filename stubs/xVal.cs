// Stand-in for the xVal validation library (not served by any registry): only the two types the
// services use, RulesException carrying its ErrorInfo list and ErrorInfo itself.
using System;
using System.Collections.Generic;
using System.Linq;

namespace xVal.ServerSide
{
    public class ErrorInfo
    {
        public ErrorInfo(string propertyName, string errorMessage)
        {
            PropertyName = propertyName;
            ErrorMessage = errorMessage;
        }

        public string PropertyName { get; private set; }
        public string ErrorMessage { get; private set; }
    }

    public class RulesException : Exception
    {
        public RulesException(IEnumerable<ErrorInfo> errors)
            : base(string.Join("; ", errors.Select(e => e.PropertyName + ": " + e.ErrorMessage)))
        {
            Errors = errors.ToList();
        }

        public IEnumerable<ErrorInfo> Errors { get; private set; }
    }
}
