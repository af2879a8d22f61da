/*
 * Marks a request property with the key name it is sent under; at most one per property, and it is
 * inherited by overriding properties.
 */
using System;

namespace RaldaNix.MyDealer.Core
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class RequestKeyAttribute : Attribute
    {
        public string RequestKey { get; set; }

        public RequestKeyAttribute(string requestKey)
        {
            RequestKey = requestKey;
        }
    }
}
