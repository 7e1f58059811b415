using System;
using System.Linq;

namespace Microsoft.DVP
{
    /// <summary>
    /// An informational entry of a Testcase.  Pass, Failure and Warning derive from it.
    /// </summary>
    public class Message
    {
        public Message(string Format, params MessageParameter[] Parameters)
        {
            this.Parameters = Parameters ?? new MessageParameter[0];
            this.Text = String.Format(Utilities.GetFormatProvider(), Format, this.Parameters.Select(x => x.Value).ToArray());
        }

        /// <summary>
        /// The format string filled in with the parameters' values.
        /// </summary>
        internal string Text { get; private set; }

        internal MessageParameter[] Parameters { get; private set; }

    } //class Message
}
