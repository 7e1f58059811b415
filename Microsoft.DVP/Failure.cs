namespace Microsoft.DVP
{
    /// <summary>
    /// A failing result of a Testcase.
    /// </summary>
    public class Failure : Message
    {
        public Failure(string Format, params MessageParameter[] Parameters) : base(Format, Parameters)
        {
        }

    } //class Failure
}
