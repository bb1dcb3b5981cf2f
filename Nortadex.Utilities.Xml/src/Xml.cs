/*
 * Loads an XML file into an in-memory XDocument and offers typed reads and writes of attribute
 * values and child element text, each addressed by a short chain of element names. Most lookups
 * start with Descendants(elem1), which finds that name at any depth, then step down through direct
 * children named elem2 (and elem3) and take the first hit in document order. The ByName variants
 * also require that element's text to equal name. Open must succeed first, because it sets the
 * shared doc and the fileName that Save() writes back to, and setters change only the tree in
 * memory until a Save runs. Getters fall back to the caller's init value and setters return false
 * when the document, the path or the attribute is absent, printing the path to the console; names
 * are plain strings, so they match only elements in no namespace.
 */
using System;
using System.IO;
using Nortadex.Utilities.File;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Xsl;

namespace Nortadex.Utilities.Xml
{
    /// <summary>
    /// An instance wraps one document at a time: a successful Open replaces both doc and the
    /// remembered file name, and a failed Open leaves the earlier document in place.
    /// </summary>
    public class Xml
    {
        /// <summary>
        /// Public so callers can query or edit the tree directly. It stays null until Open
        /// succeeds, and a getter or setter called before then throws NullReferenceException at
        /// doc.Descendants, so its handler returns the fallback.
        /// </summary>
        public XDocument doc;

        /// <summary>
        /// Path used by Save(); it is null before any successful Open and afterwards names the file
        /// the current doc was loaded from.
        /// </summary>
        string fileName;

        /// <summary>
        /// Returns false only for FileNotFoundException; other failures, such as malformed XML
        /// raising XmlException, propagate to the caller. On false, doc and fileName keep whatever
        /// they held before.
        /// </summary>
        public bool Open(string fileName)
        {
            bool result = true;
            try
            {
                Nortadex.Utilities.File.FileUtilities file = new Nortadex.Utilities.File.FileUtilities();
                // The access-rights call runs before the load, and a FileNotFoundException from
                // either call is handled the same way.
                file.SetFileAccessRights(fileName, System.Security.AccessControl.FileSystemRights.FullControl, System.Security.AccessControl.AccessControlType.Allow);
                doc = XDocument.Load(fileName);
                // Assigned last, so a failed load never points Save() at a file whose contents are
                // not in doc.
                this.fileName = fileName;
            }
            catch (FileNotFoundException)
            {
                result = false;
            }
            return result;
        }


        /// <summary>
        /// Writes doc back over the file from the last successful Open. Only
        /// UnauthorizedAccessException, such as from a read-only file, maps to false; other I/O
        /// errors reach the caller.
        /// </summary>
        public bool Save()
        {
            bool result = true;
            try
            {
                doc.Save(fileName);
            }
            catch (UnauthorizedAccessException)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Writes to another path without changing fileName, so a later Save() still targets the
        /// opened file, much like a save-as copy.
        /// </summary>
        public bool Save(string file)
        {
            bool result = true;
            try
            {
                doc.Save(file);
            }
            catch (UnauthorizedAccessException)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Finds the first elem1/elem2/elem3 element whose text equals name and reads its attrib
        /// attribute as a bool. Example: with &lt;Config&gt;&lt;Axes&gt;&lt;Axis
        /// enabled="True"&gt;X&lt;/Axis&gt;&lt;/Axes&gt;&lt;/Config&gt;, the call
        /// ("Config","Axes","Axis","X","enabled",false) returns true. With name "Y" nothing
        /// matches, so init (false) comes back.
        /// </summary>
        public bool GetAttributeByName(string elem1, string elem2, string elem3, string name, string attrib, bool init)
        {
            bool result = init;
            try
            {
                // XElement.Value concatenates all descendant text, so an element with children
                // matches only on their combined text. For example, <Axis>X<Note>1</Note></Axis>
                // has Value "X1" and is not found by name "X".
                var xml = from xml2 in doc.Descendants(elem1).Elements(elem2).Elements(elem3)
                          where xml2.Value == name
                          select xml2;
                var element = xml.FirstOrDefault();
                // A matched element without attrib makes Attribute return null, so .Value throws
                // NullReferenceException and the handler keeps init. Text other than "true" or
                // "false" in any case throws FormatException, which this handler does not catch.
                if (element != null)
                    result = Convert.ToBoolean(element.Attribute(attrib).Value);
            }
            catch (NullReferenceException)
            {
                // The message names the path and attribute so a missing piece shows up in console
                // output; the method still returns normally with init.
                System.Console.WriteLine("Get " + elem1 + " " + elem2 + " " + elem3 + " " + name + " " + attrib);
            }
            return result;
        }

        /// <summary>
        /// Same lookup as the bool overload, parsed with Convert.ToInt32 under the current culture.
        /// "12" gives 12, while "12.5" or a value beyond int range throws FormatException or
        /// OverflowException to the caller.
        /// </summary>
        public int GetAttributeByName(string elem1, string elem2, string elem3, string name, string attrib, int init)
        {
            int result = init;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1).Elements(elem2).Elements(elem3)
                          where xml2.Value == name
                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                    result = Convert.ToInt32(element.Attribute(attrib).Value);
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Get " + elem1 + " " + elem2 + " " + elem3 + " " + name + " " + attrib);
            }
            return result;
        }

        public Double GetAttributeByName(string elem1, string elem2, string elem3, string name, string attrib, Double init)
        {
            Double result = init;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1).Elements(elem2).Elements(elem3)
                          where xml2.Value == name
                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                    result = Convert.ToDouble(element.Attribute(attrib).Value);
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Get " + elem1 + " " + elem2 + " " + elem3 + " " + name + " " + attrib);
            }
            return result;
        }

        /// <summary>
        /// The overload is chosen by the static type of init: passing 0 selects the int version,
        /// while 0f selects this one.
        /// </summary>
        public Single GetAttributeByName(string elem1, string elem2, string elem3, string name, string attrib, Single init)
        {
            Single result = init;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1).Elements(elem2).Elements(elem3)
                          where xml2.Value == name
                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                    result = Convert.ToSingle(element.Attribute(attrib).Value);
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Get " + elem1 + " " + elem2 + " " + elem3 + " " + name + " " + attrib);
            }
            return result;
        }

        /// <summary>
        /// Returns the raw attribute text, so no conversion error can occur. Init comes back only
        /// when doc, the path, the name match or the attribute is missing.
        /// </summary>
        public string GetAttributeByName(string elem1, string elem2, string elem3, string name, string attrib, string init)
        {
            string result = init;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1).Elements(elem2).Elements(elem3)
                          where xml2.Value == name
                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                    result = element.Attribute(attrib).Value;
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Get " + elem1 + " " + elem2 + " " + elem3 + " " + name + " " + attrib);
            }
            return result;
        }

        /// <summary>
        /// Two-level form: it matches direct elem2 children of any elem1 by text, one level higher
        /// than the five-name overloads. For example, &lt;Limits&gt;&lt;Max
        /// factor="2.5"&gt;Speed&lt;/Max&gt;&lt;/Limits&gt; with
        /// ("Limits","Max","Speed","factor",1.0) gives 2.5 under a culture whose decimal separator
        /// is a dot.
        /// </summary>
        public Double GetAttributeByName(string elem1, string elem2, string name, string attrib, double init)
        {
            Double result = init;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1).Elements(elem2)
                          where xml2.Value == name
                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                    result = Convert.ToDouble(element.Attribute(attrib).Value);
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Get " + elem1 + " " + elem2 + " " + name + " " + attrib);
            }
            return result;
        }

        /// <summary>
        /// Float version of the two-level lookup; a matched element lacking attrib leaves init and
        /// prints the path.
        /// </summary>
        public Single GetAttributeByName(string elem1, string elem2, string name, string attrib, Single init)
        {
            Single result = init;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1).Elements(elem2)
                          where xml2.Value == name
                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                    result = Convert.ToSingle(element.Attribute(attrib).Value);
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Get " + elem1 + " " + elem2  + " " + name + " " + attrib);
            }
            return result;
        }
        /// <summary>
        /// Name is compared with ==, so matching is ordinal and case-sensitive, and surrounding
        /// whitespace in the element text prevents a match.
        /// </summary>
        public int GetAttributeByName(string elem1, string elem2, string name, string attrib, int init)
        {
            int result = init;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1).Elements(elem2)
                          where xml2.Value == name
                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                    result = Convert.ToInt32(element.Attribute(attrib).Value);
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Get " + elem1 + " " + elem2 + " " + name + " " + attrib);
            }
            return result;
        }

        /// <summary>
        /// When several elem2 children carry the same text, only the first in document order is
        /// read; later duplicates are never consulted.
        /// </summary>
        public string GetAttributeByName(string elem1, string elem2, string name, string attrib, string init)
        {
            string result = init;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1).Elements(elem2)
                          where xml2.Value == name
                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                    result = element.Attribute(attrib).Value;
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Get " + elem1 + " " + elem2 + " " + name + " " + attrib);
            }
            return result;
        }

        /// <summary>
        /// Unlike the ByName forms, this takes the first element on the elem1/elem2/elem3 path
        /// regardless of its text, which suits paths that occur once. If that element lacks attrib,
        /// init is returned even when a later sibling has it, because FirstOrDefault stops at the
        /// first element.
        /// </summary>
        public Single GetAttribute(string elem1, string elem2, string elem3, string attrib, Single init)
        {
            Single result = init;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1).Elements(elem2).Elements(elem3)
                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                    result = Convert.ToSingle(element.Attribute(attrib).Value);
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Get " + elem1 + " " + elem2);
            }
            return result;
        }
        /// <summary>
        /// A non-numeric attribute value throws FormatException from Convert.ToInt32, which passes
        /// through the NullReferenceException handler to the caller.
        /// </summary>
        public int GetAttribute(string elem1, string elem2, string elem3, string attrib, int init)
        {
            int result = init;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1).Elements(elem2).Elements(elem3)
                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                    result = Convert.ToInt32(element.Attribute(attrib).Value);
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Get " + elem1 + " " + elem2);
            }
            return result;
        }

        /// <summary>
        /// Returns the unconverted text of attrib on the first element along the three-level path.
        /// </summary>
        public string GetAttribute(string elem1, string elem2, string elem3, string attrib, string init)
        {
            string result = init;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1).Elements(elem2).Elements(elem3)
                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                    result = element.Attribute(attrib).Value;
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Get " + elem1 + " " + elem2);
            }
            return result;
        }

        /// <summary>
        /// Reads "True" or "False" in any case, which is what SetAttribute(bool) writes through
        /// bool.ToString().
        /// </summary>
        public bool GetAttribute(string elem1, string elem2, string elem3, string attrib, bool init)
        {
            bool result = init;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1).Elements(elem2).Elements(elem3)
                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                    result = Convert.ToBoolean(element.Attribute(attrib).Value);
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Get " + elem1 + " " + elem2);
            }
            return result;
        }

        /// <summary>
        /// Descendants(elem1).Elements(elem2) yields the elem2 children of every elem1 in document
        /// order. With two &lt;Motor&gt; elements each holding a &lt;Gain&gt;, the Gain under the
        /// first Motor is read.
        /// </summary>
        public Single GetAttribute(string elem1, string elem2, string attrib, Single init)
        {
            Single result = init;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1).Elements(elem2)
                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                    result = Convert.ToSingle(element.Attribute(attrib).Value);
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Get " + elem1 + " " + elem2);
            }
            return result;
        }

        /// <summary>
        /// Integer read from the first elem2 under any elem1; the text is parsed with
        /// Convert.ToInt32, so signs and surrounding whitespace are accepted.
        /// </summary>
        public int GetAttribute(string elem1, string elem2, string attrib, int init)
        {
            int result = init;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1).Elements(elem2)
                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                    result = Convert.ToInt32(element.Attribute(attrib).Value);
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Get " + elem1 + " " + elem2);
            }
            return result;
        }

        /// <summary>
        /// Raw-text version of the two-level read; no parsing, so only a missing doc, path or
        /// attribute yields init.
        /// </summary>
        public string GetAttribute(string elem1, string elem2, string attrib, string init)
        {
            string result = init;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1).Elements(elem2)
                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                    result = element.Attribute(attrib).Value;
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Get " + elem1 + " " + elem2);
            }
            return result;
        }

        /// <summary>
        /// Bool read from the first elem2 element; its value must parse with Convert.ToBoolean or
        /// the FormatException reaches the caller.
        /// </summary>
        public bool GetAttribute(string elem1, string elem2, string attrib, bool init)
        {
            bool result = init;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1).Elements(elem2)
                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                    result = Convert.ToBoolean(element.Attribute(attrib).Value);
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Get " + elem1 + " " + elem2);
            }
            return result;
        }

        /// <summary>
        /// Writes bool.ToString(), so "True" or "False", on the first element whose text equals
        /// name. SetAttributeValue adds the attribute when absent and overwrites it otherwise. When
        /// nothing matches, the tree is unchanged and false is returned.
        /// </summary>
        public bool SetAttributeByName(string elem1, string elem2, string elem3, string name, string attrib, bool value)
        {
            bool result = false;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1).Elements(elem2).Elements(elem3)
                          where xml2.Value == name
                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                {
                    // Set before the write, so true reports that a target element was found.
                    result = true;
                    element.SetAttributeValue(attrib, value.ToString());
                }
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Set " + elem1 + " " + elem2 + " " + elem3 + " " + name + " " + attrib + " " + value);
            }
            return result;
        }

        /// <summary>
        /// For an int such as 42, ToString gives "42", which Convert.ToInt32 in GetAttributeByName
        /// reads back.
        /// </summary>
        public bool SetAttributeByName(string elem1, string elem2, string elem3, string name, string attrib, int value)
        {
            bool result = false;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1).Elements(elem2).Elements(elem3)
                          where xml2.Value == name
                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                {
                    result = true;
                    element.SetAttributeValue(attrib, value.ToString());
                }
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Set " + elem1 + " " + elem2 + " " + elem3 + " " + name + " " + attrib + " " + value);
            }
            return result;
        }

        public bool SetAttributeByName(string elem1, string elem2, string elem3, string name, string attrib, Double value)
        {
            bool result = false;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1).Elements(elem2).Elements(elem3)
                          where xml2.Value == name
                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                {
                    result = true;
                    element.SetAttributeValue(attrib, value.ToString());
                }
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Set " + elem1 + " " + elem2 + " " + elem3 + " " + name + " " + attrib + " " + value);
            }
            return result;
        }

        /// <summary>
        /// Float counterpart of the three-level named write; the text comes from Single.ToString()
        /// under the current culture.
        /// </summary>
        public bool SetAttributeByName(string elem1, string elem2, string elem3, string name, string attrib, Single value)
        {
            bool result = false;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1).Elements(elem2).Elements(elem3)
                          where xml2.Value == name
                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                {
                    result = true;
                    element.SetAttributeValue(attrib, value.ToString());
                }
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Set " + elem1 + " " + elem2 + " " + elem3 + " " + name + " " + attrib + " " + value);
            }
            return result;
        }

        /// <summary>
        /// The string goes in unchanged; SetAttributeValue with a null value removes the attribute
        /// instead, and the method still returns true.
        /// </summary>
        public bool SetAttributeByName(string elem1, string elem2, string elem3, string name, string attrib, string value)
        {
            bool result = false;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1).Elements(elem2).Elements(elem3)
                          where xml2.Value == name
                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                {
                    result = true;
                    element.SetAttributeValue(attrib, value);
                }
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Set " + elem1 + " " + elem2 + " " + elem3 + " " + name + " " + attrib + " " + value);
            }
            return result;
        }

        /// <summary>
        /// Two-level named write: the target is the first elem2 child of any elem1 whose text
        /// equals name.
        /// </summary>
        public bool SetAttributeByName(string elem1, string elem2, string name, string attrib, double value)
        {
            bool result = false;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1).Elements(elem2)
                          where xml2.Value == name
                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                {
                    result = true;
                    element.SetAttributeValue(attrib, value.ToString());
                }
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Set " + elem1 + " " + elem2 + " " + name + " " + attrib + " " + value);
            }
            return result;
        }

        /// <summary>
        /// Float version of the two-level named write; like the others, it edits memory only until
        /// Save is called.
        /// </summary>
        public bool SetAttributeByName(string elem1, string elem2, string name, string attrib, Single value)
        {
            bool result = false;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1).Elements(elem2)
                          where xml2.Value == name
                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                {
                    result = true;
                    element.SetAttributeValue(attrib, value.ToString());
                }
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Set " + elem1 + " " + elem2 + " " + name + " " + attrib + " " + value);
            }
            return result;
        }
        /// <summary>
        /// Integer version of the two-level named write; false means no elem2 element had text
        /// equal to name.
        /// </summary>
        public bool SetAttributeByName(string elem1, string elem2, string name, string attrib, int value)
        {
            bool result = false;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1).Elements(elem2)
                          where xml2.Value == name
                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                {
                    result = true;
                    element.SetAttributeValue(attrib, value.ToString());
                }
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Set " + elem1 + " " + elem2 + " " + name + " " + attrib + " " + value);
            }
            return result;
        }

        /// <summary>
        /// String version; since name matching uses the element's text, changing an attribute never
        /// affects which element later calls find.
        /// </summary>
        public bool SetAttributeByName(string elem1, string elem2, string name, string attrib, string value)
        {
            bool result = false;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1).Elements(elem2)
                          where xml2.Value == name
                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                {
                    result = true;
                    element.SetAttributeValue(attrib, value);
                }
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Set " + elem1 + " " + elem2 + " " + name + " " + attrib + " " + value);
            }
            return result;
        }

        /// <summary>
        /// Writes on the first element along the path regardless of its text. To target one of
        /// several same-named siblings, use SetAttributeByName.
        /// </summary>
        public bool SetAttribute(string elem1, string elem2, string elem3, string attrib, Single value)
        {
            bool result = false;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1).Elements(elem2).Elements(elem3)
                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                {
                    result = true;
                    element.SetAttributeValue(attrib, value.ToString());
                }
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Set " + elem1 + " " + elem2 + " " + attrib + " " + value);
            }
            return result;
        }

        /// <summary>
        /// Integer write on the first elem1/elem2/elem3 element; repeated calls overwrite the same
        /// attribute.
        /// </summary>
        public bool SetAttribute(string elem1, string elem2, string elem3, string attrib, int value)
        {
            bool result = false;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1).Elements(elem2).Elements(elem3)
                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                {
                    result = true;
                    element.SetAttributeValue(attrib, value.ToString());
                }
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Set " + elem1 + " " + elem2 + " " + attrib + " " + value);
            }
            return result;
        }

        /// <summary>
        /// The string is stored as given; a null value removes attrib from the first element on the
        /// path.
        /// </summary>
        public bool SetAttribute(string elem1, string elem2, string elem3, string attrib, string value)
        {
            bool result = false;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1).Elements(elem2).Elements(elem3)
                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                {
                    result = true;
                    element.SetAttributeValue(attrib, value);
                }
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Set " + elem1 + " " + elem2 + " " + attrib + " " + value);
            }
            return result;
        }

        /// <summary>
        /// Writes "True" or "False", which GetAttribute(bool) accepts back.
        /// </summary>
        public bool SetAttribute(string elem1, string elem2, string elem3, string attrib, bool value)
        {
            bool result = false;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1).Elements(elem2).Elements(elem3)
                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                {
                    result = true;
                    element.SetAttributeValue(attrib, value.ToString());
                }
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Set " + elem1 + " " + elem2 + " " + attrib + " " + value);
            }
            return result;
        }

        /// <summary>
        /// Two-level write: the first elem2 child of any elem1 in document order receives the
        /// attribute.
        /// </summary>
        public bool SetAttribute(string elem1, string elem2, string attrib, Single value)
        {
            bool result = false;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1).Elements(elem2)

                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                {
                    result = true;
                    element.SetAttributeValue(attrib, value.ToString());
                }
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Set " + elem1 + " " + elem2 + " " + attrib + " " + value);
            }
            return result;
        }

        /// <summary>
        /// Integer version of the two-level unnamed write.
        /// </summary>
        public bool SetAttribute(string elem1, string elem2, string attrib, int value)
        {
            bool result = false;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1).Elements(elem2)

                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                {
                    result = true;
                    element.SetAttributeValue(attrib, value.ToString());
                }
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Set " + elem1 + " " + elem2 + " " + attrib + " " + value);
            }
            return result;
        }

        /// <summary>
        /// String version of the two-level unnamed write; it returns true whenever an elem2 element
        /// exists under some elem1.
        /// </summary>
        public bool SetAttribute(string elem1, string elem2, string attrib, string value)
        {
            bool result = false;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1).Elements(elem2)

                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                {
                    result = true;
                    element.SetAttributeValue(attrib, value);
                }
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Set " + elem1 + " " + elem2 + " " + attrib + " " + value);
            }
            return result;
        }

        /// <summary>
        /// Bool version of the two-level unnamed write, stored as "True" or "False".
        /// </summary>
        public bool SetAttribute(string elem1, string elem2, string attrib, bool value)
        {
            bool result = false;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1).Elements(elem2)

                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                {
                    result = true;
                    element.SetAttributeValue(attrib, value.ToString());
                }
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Set " + elem1 + " " + elem2 + " " + attrib + " " + value);
            }
            return result;
        }

        /// <summary>
        /// Returns a deferred query: Descendants walks the tree only when the result is enumerated,
        /// so later edits show up in it. There is no handler here, so a call made before Open
        /// throws NullReferenceException to the caller.
        /// </summary>
        public IEnumerable<System.Xml.Linq.XElement> GetElements(string elem1)
        {
            var xml = from xml2 in doc.Descendants(elem1)

                      select xml2;
            return xml;
        }

        /// <summary>
        /// Yields every elem2 child of every elem1 at any depth, in document order. For example,
        /// ("Axes","Axis") gives all Axis elements under all Axes elements.
        /// </summary>
        public IEnumerable<System.Xml.Linq.XElement> GetElements(string elem1, string elem2)
        {
            var xml = from xml2 in doc.Descendants(elem1).Elements(elem2)

                      select xml2;
            return xml;
        }

        /// <summary>
        /// Returns the element itself, or null when no text matches name; edits made through it
        /// change doc directly.
        /// </summary>
        public XElement GetElement (string elem1, string elem2, string name)
        {
            var xml = from xml2 in doc.Descendants(elem1).Elements(elem2)
                      where xml2.Value == name
                      select xml2;
            return xml.FirstOrDefault();
            
        }

        /// <summary>
        /// Unlike the lookups above, this steps with Element rather than Descendants: elem1 must be
        /// the root element's name and elem2 a direct child of the root, as with ("Config","Axes")
        /// for &lt;Config&gt;&lt;Axes/&gt;&lt;/Config&gt;. A mismatch throws NullReferenceException
        /// to the caller. An elem that already has a parent is copied by Add, so the original stays
        /// where it was.
        /// </summary>
        public void AddElement(string elem1, string elem2, XElement elem)
        {
            doc.Element(elem1).Element(elem2).Add(elem);
        }

        /// <summary>
        /// Reads the text of child elem2 under the first elem1 found at any depth. Only that first
        /// elem1 is examined, so if it lacks elem2 the handler returns init even when a later elem1
        /// has one.
        /// </summary>
        public bool GetElementValue(string elem1, string elem2, bool init)
        {
            bool result = init;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1)
                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                    result = Convert.ToBoolean(element.Element(elem2).Value);
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Get " + elem1 + " " + elem2);
            }
            return result;
        }

        /// <summary>
        /// Parses with XmlConvert, which is culture-independent and expects a dot as the decimal
        /// separator. "1.5" gives 1.5f, while "1,5" throws FormatException, which is not caught
        /// here.
        /// </summary>
        public Single GetElementValue(string elem1, string elem2, Single init)
        {
            Single result = init;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1)
                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                    result = XmlConvert.ToSingle(element.Element(elem2).Value);
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Get " + elem1 + " " + elem2);
            }
            return result;
        }

        /// <summary>
        /// Convert.ToInt32 reads the child's text, such as "-7" giving -7; a missing child yields
        /// init through the handler.
        /// </summary>
        public int GetElementValue(string elem1, string elem2, int init)
        {
            int result = init;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1)
                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                    result = Convert.ToInt32(element.Element(elem2).Value);
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Get " + elem1 + " " + elem2);
            }
            return result;
        }

        /// <summary>
        /// Returns the child's Value, which concatenates the text of any elements nested inside it.
        /// </summary>
        public string GetElementValue(string elem1, string elem2, string init)
        {
            string result = init;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1)
                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                    result = element.Element(elem2).Value;
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Get " + elem1 + " " + elem2);
            }
            return result;
        }

        /// <summary>
        /// Replaces child elem2 of the first elem1 with a new element holding value. XElement
        /// writes a bool as "true" or "false", which Convert.ToBoolean in GetElementValue reads
        /// back. The replacement drops any attributes and children of the old elem2, and when elem2
        /// is missing nothing is added and false is returned.
        /// </summary>
        public bool SetElementValue(string elem1, string elem2, bool value)
        {
            bool result = false;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1)
                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                {
                    // ReplaceWith keeps the element's position among its siblings. Result is set
                    // only afterwards, so true means the replacement happened.
                    element.Element(elem2).ReplaceWith(new XElement(elem2, value));
                    result = true;
                }
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Set " + elem1 + " " + elem2 + " " + value);
            }
            return result;
        }

        /// <summary>
        /// Only the first elem1 found at any depth is updated, even if several exist.
        /// </summary>
        public bool SetElementValue(string elem1, string elem2, Single value)
        {
            bool result = false;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1)
                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                {
                    // XmlConvert writes floats culture-independently with a dot, e.g. 1.5f as
                    // "1.5", and GetElementValue reads them back with XmlConvert under any
                    // culture.
                    element.Element(elem2).ReplaceWith(new XElement(elem2, value));
                    result = true;
                }
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Set " + elem1 + " " + elem2 + " " + value);
            }
            return result;
        }

        /// <summary>
        /// XElement converts the int through XmlConvert, so 42 becomes "42" in any culture.
        /// </summary>
        public bool SetElementValue(string elem1, string elem2, int value)
        {
            bool result = false;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1)
                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                {
                    element.Element(elem2).ReplaceWith(new XElement(elem2, value));
                    result = true;
                }
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Set " + elem1 + " " + elem2 + " " + value);
            }
            return result;
        }

        /// <summary>
        /// A null value is ignored as content, leaving the new elem2 element empty; the old element
        /// is still replaced and true is returned.
        /// </summary>
        public bool SetElementValue(string elem1, string elem2, string value)
        {
            bool result = false;
            try
            {
                var xml = from xml2 in doc.Descendants(elem1)
                          select xml2;
                var element = xml.FirstOrDefault();
                if (element != null)
                {
                    element.Element(elem2).ReplaceWith(new XElement(elem2, value));
                    result = true;
                }
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Set " + elem1 + " " + elem2 + " " + value);
            }
            return result;
        }
    }
}
