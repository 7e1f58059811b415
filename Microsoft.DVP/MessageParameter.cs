using System;

namespace Microsoft.DVP
{
    /// <summary>
    /// A named value that fills one placeholder of a Message and is logged beside its text.
    /// </summary>
    public class MessageParameter
    {
        public MessageParameter(string Name, object Value)
        {
            this.Name = Name;
            this.Value = Value;
        }

        internal string Name { get; private set; }

        internal object Value { get; private set; }

        /// <summary>
        /// The value as it appears in the results, written with the reporting format provider.
        /// </summary>
        internal string FormattedValue
        {
            get { return Convert.ToString(Value, Utilities.GetFormatProvider()); }
        }

    } //class MessageParameter
}
