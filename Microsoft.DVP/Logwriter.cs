using System;
using System.Collections.Generic;
using System.Xml;

namespace Microsoft.DVP
{
    /// <summary>
    /// The results log that every test item writes to.  The runner saves it as one XML results file.
    /// </summary>
    public class Logwriter
    {
        private List<Requirement> requirements = new List<Requirement>();
        private List<Test> tests = new List<Test>();

        /// <summary>
        /// Add a new requirement to the log.
        /// </summary>
        /// <returns>The requirement that was added.</returns>
        public Requirement AddRequirement(string Name, string Description)
        {
            Requirement req = new Requirement(Name, Description);

            requirements.Add(req);
            return req;

        } //AddRequirement()

        /// <summary>
        /// Add a test to the log.
        /// </summary>
        /// <returns>The test that was added.</returns>
        public Test AddTest(Test Test)
        {
            tests.Add(Test);
            return Test;

        } //AddTest()

        /// <summary>
        /// Write the requirements, then each test with its testcases and their entries, to an XML file.
        /// </summary>
        /// <param name="FilePath">Path of the results file to be written.</param>
        public void Save(string FilePath)
        {
            XmlDocument xDoc = new XmlDocument();
            XmlElement xResults = (XmlElement)xDoc.AppendChild(xDoc.CreateElement("Results"));
            XmlElement xRequirements = Utilities.CreateXmlElement(xResults, "Requirements");
            XmlElement xTests = Utilities.CreateXmlElement(xResults, "Tests");

            foreach (Requirement req in requirements)
            {
                XmlElement xRequirement = Utilities.CreateXmlElement(xRequirements, "Requirement");

                xRequirement.SetAttribute("Id", GetRequirementId(req));
                Utilities.WriteLeafXmlNodeValue(xRequirement, "Name", req.Name);
                Utilities.WriteLeafXmlNodeValue(xRequirement, "Description", req.Description);
            }

            foreach (Test test in tests)
            {
                XmlElement xTest = Utilities.CreateXmlElement(xTests, "Test");

                Utilities.WriteLeafXmlNodeValue(xTest, "Name", test.Name);
                Utilities.WriteLeafXmlNodeValue(xTest, "Description", test.Description);

                foreach (Testcase tc in test.Testcases)
                {
                    XmlElement xTestcase = Utilities.CreateXmlElement(xTest, "Testcase");

                    if (tc.Requirement != null)
                        xTestcase.SetAttribute("RequirementId", GetRequirementId(tc.Requirement));
                    Utilities.WriteLeafXmlNodeValue(xTestcase, "Name", tc.Name);
                    Utilities.WriteLeafXmlNodeValue(xTestcase, "Description", tc.Description);

                    foreach (Message entry in tc.Entries)
                    {
                        // The element is named after the entry's class: Message, Pass, Failure or Warning.
                        XmlElement xEntry = Utilities.CreateXmlElement(xTestcase, entry.GetType().Name);

                        Utilities.WriteLeafXmlNodeValue(xEntry, "Text", entry.Text);
                        foreach (MessageParameter p in entry.Parameters)
                        {
                            Utilities.WriteXmlDictionaryEntry(xEntry, p.Name, p.FormattedValue);
                        }
                    }
                }
            }

            // An XmlWriter indents only elements without text, so empty and multi-line texts stay as they are.
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            using (XmlWriter xWriter = XmlWriter.Create(FilePath, settings))
            {
                xDoc.Save(xWriter);
            }

        } //Save()

        private string GetRequirementId(Requirement Req)
        {
            return (requirements.IndexOf(Req) + 1).ToString(Utilities.GetFormatProvider());
        }

    } //class Logwriter
}
