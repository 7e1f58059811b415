namespace Microsoft.DVP
{
    /// <summary>
    /// A passing result of a Testcase.
    /// </summary>
    public class Pass : Message
    {
        public Pass(string Format, params MessageParameter[] Parameters) : base(Format, Parameters)
        {
        }

    } //class Pass
}
