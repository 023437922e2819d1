/*
 * A mutable key/value pair whose parameterless constructor starts both parts as empty strings, not
 * null.
 */
using System;

namespace GALDENOR.Open.Api.Model
{
    public class Parameter
    {
        public Parameter() : this(String.Empty, String.Empty) { }

        public Parameter(String key, String value)
        {
            Key = key;
            Value = value;
        }

        public String Key { get; set; }

        public String Value { get; set; }
    }
}
