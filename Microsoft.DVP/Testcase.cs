using System.Collections.Generic;

namespace Microsoft.DVP
{
    /// <summary>
    /// One testcase of a Test, holding its messages, passes, failures and warnings in the order they were added.
    /// </summary>
    public class Testcase
    {
        /// <param name="Requirement">Requirement this testcase reports to; may be null.</param>
        public Testcase(Requirement Requirement, string Name, string Description)
        {
            this.Requirement = Requirement;
            this.Name = Name;
            this.Description = Description;
            this.Entries = new List<Message>();
        }

        public void AddMessage(Message Message)
        {
            Entries.Add(Message);
        }

        public void AddPass(Pass Pass)
        {
            Entries.Add(Pass);
        }

        public void AddFailure(Failure Failure)
        {
            Entries.Add(Failure);
        }

        public void AddWarning(Warning Warning)
        {
            Entries.Add(Warning);
        }

        internal Requirement Requirement { get; private set; }

        internal string Name { get; private set; }

        internal string Description { get; private set; }

        internal List<Message> Entries { get; private set; }

    } //class Testcase
}
