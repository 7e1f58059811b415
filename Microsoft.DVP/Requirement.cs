namespace Microsoft.DVP
{
    /// <summary>
    /// A program requirement that testcases report to.
    /// </summary>
    public class Requirement
    {
        public Requirement(string Name, string Description)
        {
            this.Name = Name;
            this.Description = Description;
        }

        internal string Name { get; private set; }

        internal string Description { get; private set; }

    } //class Requirement
}
