using System.Collections.Generic;

namespace Microsoft.DVP
{
    /// <summary>
    /// A test item's test, holding its testcases in order.
    /// </summary>
    public class Test
    {
        public Test(string Name, string Description)
        {
            this.Name = Name;
            this.Description = Description;
            this.Testcases = new List<Testcase>();
        }

        /// <summary>
        /// Add a testcase to this test.
        /// </summary>
        /// <returns>The testcase that was added.</returns>
        public Testcase AddTestCase(Testcase TestCase)
        {
            Testcases.Add(TestCase);
            return TestCase;
        }

        internal string Name { get; private set; }

        internal string Description { get; private set; }

        internal List<Testcase> Testcases { get; private set; }

    } //class Test
}
