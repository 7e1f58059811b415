namespace Microsoft.DVP
{
    /// <summary>
    /// A warning raised by a Testcase.
    /// </summary>
    public class Warning : Message
    {
        public Warning(string Format, params MessageParameter[] Parameters) : base(Format, Parameters)
        {
        }

    } //class Warning
}
