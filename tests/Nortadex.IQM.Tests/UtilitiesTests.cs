/*
 * Tests the Xml wrapper and FileUtilities against a fresh temporary directory for each test, which
 * holds a small XML file and is deleted afterwards. The Xml tests cover opening and saving,
 * reading and writing attributes by element path or by element value, and finding, adding and
 * setting elements. Every get falls back to the given default when the element or attribute is
 * absent. The FileUtilities tests cover appending text and lines, setting access rights and
 * clearing the read-only attribute, and each call reports failure as false.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Xml.Linq;
using Nortadex.Utilities.File;
using Xunit;
using XmlFile = Nortadex.Utilities.Xml.Xml;

namespace Nortadex.IQM.Tests
{
    public class UtilitiesTests : IDisposable
    {
        /// <summary>
        /// A random name for each test instance keeps tests from sharing or deleting each other's
        /// files.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly string file;

        public UtilitiesTests()
        {
            Directory.CreateDirectory(dir);
            file = Path.Combine(dir, "test.xml");
            // Only the first Item has Size. The third Item lies one level down under Group, and
            // Count holds a number for the element-value tests.
            System.IO.File.WriteAllText(file, "<Root><Item Size=\"2\">one</Item><Item>two</Item>" +
                "<Group><Item Flag=\"True\">three</Item></Group><Setup><Count>3</Count></Setup></Root>");
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void OpenAndSaveRoundTrip()
        {
            XmlFile xml = new XmlFile();
            Assert.False(xml.Open(Path.Combine(dir, "missing.xml")));
            Assert.True(xml.Open(file));
            xml.SetAttribute("Root", "Item", "Size", 7);
            Assert.True(xml.Save());
            // A second instance reads the file from disk again, so the value 7 proves that Save
            // wrote it.
            XmlFile again = new XmlFile();
            again.Open(file);
            Assert.Equal(7, again.GetAttribute("Root", "Item", "Size", 0));
        }

        [Fact]
        public void AttributesByNameAndByPathFallBackToTheirDefaults()
        {
            XmlFile xml = new XmlFile();
            xml.Open(file);
            Assert.Equal(2, xml.GetAttributeByName("Root", "Item", "one", "Size", 0));
            // "two" exists but has no Size, and "four" does not exist; both cases give the default
            // of 9.
            Assert.Equal(9, xml.GetAttributeByName("Root", "Item", "two", "Size", 9));
            Assert.Equal(9, xml.GetAttributeByName("Root", "Item", "four", "Size", 9));
            // The extra path step reaches the Item under Group, and the text "True" is read as a
            // bool.
            Assert.True(xml.GetAttributeByName("Root", "Group", "Item", "three", "Flag", false));
            Assert.True(xml.SetAttributeByName("Root", "Item", "two", "Size", 5));
            Assert.False(xml.SetAttributeByName("Root", "Item", "four", "Size", 5));
            Assert.Equal(5, xml.GetAttributeByName("Root", "Item", "two", "Size", 0));
            Assert.True(xml.SetAttribute("Root", "Group", "Item", "Flag", false));
            Assert.False(xml.GetAttribute("Root", "Group", "Item", "Flag", true));
            Assert.Equal("x", xml.GetAttribute("Root", "Missing", "Size", "x"));
        }

        [Fact]
        public void ElementsAreFoundAddedAndTheirValuesSet()
        {
            XmlFile xml = new XmlFile();
            xml.Open(file);
            // Only Items directly under Root are counted, not the one inside Group.
            Assert.Equal(2, xml.GetElements("Root", "Item").Count());
            Assert.Null(xml.GetElement("Root", "Item", "four"));
            xml.AddElement("Root", "Group", new XElement("Item", "four"));
            Assert.Equal(2, xml.GetElements("Group", "Item").Count());
            Assert.Equal(3, xml.GetElementValue("Setup", "Count", 0));
            Assert.True(xml.SetElementValue("Setup", "Count", 4));
            Assert.Equal(4, xml.GetElementValue("Setup", "Count", 0));
            Assert.Equal(8, xml.GetElementValue("Setup", "Missing", 8));
            // A value written with a dot reads back the same under a culture with a decimal comma.
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                // de-DE uses a decimal comma, so 1.5 survives only if both writing and reading
                // ignore the current culture.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                Assert.True(xml.SetElementValue("Setup", "Count", 1.5f));
                Assert.Equal(1.5f, xml.GetElementValue("Setup", "Count", 0f));
            }
            finally
            {
                // The culture is restored in finally so that later tests run under the original
                // one.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void AppendAddsTextAndLines()
        {
            FileUtilities utilities = new FileUtilities();
            string log = Path.Combine(dir, "log.txt");
            Assert.True(utilities.AppendToFile(log, "a"));
            Assert.True(utilities.AppendToFileCR(log, "b"));
            Assert.True(utilities.AppendToFile(log, "c"));
            // AppendToFileCR adds the text followed by a newline, while AppendToFile adds the text
            // alone.
            Assert.Equal("ab" + Environment.NewLine + "c", System.IO.File.ReadAllText(log));
            // A file in a missing directory gives false rather than being created.
            Assert.False(utilities.AppendToFile(Path.Combine(dir, "missing", "log.txt"), "a"));
        }

        [Fact]
        public void AccessRightsAreRefusedWithoutFileAcls()
        {
            Assert.False(new FileUtilities().SetFileAccessRights(file, FileSystemRights.FullControl, AccessControlType.Allow));
        }

        [Fact]
        public void SetFileAttributeMakesAReadOnlyFileWritable()
        {
            // Set read-only first so that a true result can be checked against the flag actually
            // being cleared.
            System.IO.File.SetAttributes(file, FileAttributes.ReadOnly);
            Assert.True(new FileUtilities().SetFileAttribute(file));
            Assert.False(System.IO.File.GetAttributes(file).HasFlag(FileAttributes.ReadOnly));
            Assert.False(new FileUtilities().SetFileAttribute(Path.Combine(dir, "missing.xml")));
        }
    }
}
