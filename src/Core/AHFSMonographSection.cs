/*
 * Wraps one XML element of a monograph as a section and renders it as HTML or as plain text
 * through stylesheets embedded in the assembly. The constructor copies the element into a private
 * XmlDocument and derives the section id and display name from it. GetSections builds child
 * sections from the root's direct children that carry sect-id, and passes along this section as
 * parent and the same monograph id. For HTML, the section is first run through a tag-removal
 * stylesheet, then through the HTML stylesheet, and finally parenthesized tokens are turned into
 * HTML entities. For plain text, the tag-removal stylesheet runs first, then each table is
 * replaced by fixed-width rows built by AHFSMonographTable, then the plain-text stylesheet runs,
 * and finally tokens and entities are rewritten as plain characters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Xsl;
using System.IO;
using System.Reflection;
using System.Xml.XPath;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// Encapsulation of a AHFS Monograph Section
    /// </summary>
    public sealed class AHFSMonographSection
    {
        /// <summary>
        /// Null for a section built directly; GetSections sets it to the section whose children are
        /// being listed.
        /// </summary>
        AHFSMonographSection parentSection = null;
        bool hasChildSections = false;
        int monoid = 0;

        string sectionName = string.Empty;
        /// <summary>
        /// Private copy of the section element, so that XPath queries here and in the transforms
        /// run against a document whose root is the section itself.
        /// </summary>
        XmlDocument xmlSection = new XmlDocument();
        string name = string.Empty;
        string text = string.Empty;
        string id = string.Empty;

        /// <summary>
        /// Reads only id and name from the XML; the rendered output is produced later, on each call
        /// to GetHTMLFragment or GetPlainText.
        /// </summary>
        internal AHFSMonographSection(XmlNode xmlData, int monographid, AHFSMonographSection parentSection = null)
        {
            // A null resolver keeps LoadXml from fetching external resources. Preserving
            // whitespace keeps the spacing in mixed text, which the stylesheets later see
            // unchanged.
            this.xmlSection.XmlResolver = null;
            this.xmlSection.PreserveWhitespace = true;
            xmlSection.LoadXml(xmlData.OuterXml);

            XmlNode rootNode = xmlSection.DocumentElement;

            XmlNode treeNameNode = xmlSection.SelectSingleNode("copyright|unlbl-use-fn");
            XmlNodeList children = xmlSection.SelectNodes("*[@sect-id]");

            bool anyChildren = (children.Count > 0);

            if (treeNameNode != null)
            {
                id = treeNameNode.Name;
                if (treeNameNode.Name.Contains("copyright"))
                {
                    name = "Copyright";
                }
                else if(treeNameNode.Name.Contains("unlbl-use-fn"))
                {
                    XmlNode headNode = xmlSection.SelectSingleNode(xmlSection.DocumentElement.Name + "/head");
                    name = headNode.InnerText;
                }
            }
            else
            {
                // Every other section is identified by its sect-id attribute; GetAttribute yields
                // an empty string when the attribute is absent.
                id = xmlSection.DocumentElement.GetAttribute("sect-id").ToString();
                // A head child is required; when it is missing, headNode is null and reading
                // InnerText throws.
                XmlNode headNode = xmlSection.SelectSingleNode(xmlSection.DocumentElement.Name + "/head");
                name = headNode.InnerText;
            }

            this.parentSection = parentSection;
            this.hasChildSections = anyChildren;
            this.monoid = monographid;
        }

        /// <summary>
        /// Picks the stylesheet that keeps or drops references, writes its output to a string and
        /// parses that string again, so the stylesheet output must be a well-formed XML document or
        /// LoadXml throws.
        /// </summary>
        private XmlDocument transformRemoveTagsPlainText(XmlNode inputDoc, bool useReferences)
        {
            StringWriter writer = new StringWriter();
            XmlDocument retVal = new XmlDocument();

            string xslName = string.Empty;
            if (!useReferences)
            {
                xslName = "ahfs_section_removetags_plaintext_norefs.xslt";
            }
            else
            {
                xslName = "ahfs_section_removetags_plaintext.xslt";
            }

            // The resource name is the fixed namespace prefix plus the file name. If no resource
            // has that name, the stream is null and XmlReader.Create throws.
            using (Stream XslFile = Assembly.GetExecutingAssembly().GetManifestResourceStream("BrimeDex.DIF4.Core.src.BrimeDex.DIF4.Core.XSL." + xslName))
            {
                using (XmlReader xslReader = XmlReader.Create(XslFile))
                {
                    XslCompiledTransform docTransform = new XslCompiledTransform();
                    docTransform.Load(xslReader);

                    docTransform.Transform(new XmlNodeReader(inputDoc), null, writer);
                }
            }

            retVal.XmlResolver = null;
            retVal.PreserveWhitespace = true;
            retVal.LoadXml(writer.ToString());

            return retVal;
        }

        /// <summary>
        /// Same flow as transformRemoveTagsPlainText but with the HTML tag-removal stylesheets. Its
        /// result becomes the input of transformToHTML.
        /// </summary>
        private XmlDocument transformRemoveTagsHTML(XmlNode inputDoc, bool useReferences)
        {
            StringWriter writer = new StringWriter();
            XmlDocument retVal = new XmlDocument();

            string xslName = string.Empty;
            if (!useReferences)
            {
                xslName = "ahfs_section_removetags_html_norefs.xslt";
            }
            else
            {
                xslName = "ahfs_section_removetags_html.xslt";
            }

            using (Stream XslFile = Assembly.GetExecutingAssembly().GetManifestResourceStream("BrimeDex.DIF4.Core.src.BrimeDex.DIF4.Core.XSL."+xslName))
            {
                using (XmlReader xslReader = XmlReader.Create(XslFile))
                {
                    XslCompiledTransform docTransform = new XslCompiledTransform();
                    docTransform.Load(xslReader);

                    docTransform.Transform(inputDoc, null, writer);
                }
            }

            retVal.XmlResolver = null;
            retVal.PreserveWhitespace = true;
            retVal.LoadXml(writer.ToString());

            return retVal;
        }

        /// <summary>
        /// Passes maxWidth to the stylesheet as parameter "maxwidth", with 0 when the caller gives
        /// no width, and returns the stylesheet's text output as is.
        /// </summary>
        private string transformToPlainText(XmlDocument xmlSection, int maxWidth=0)
        {
            StringWriter writer = new StringWriter();

            using (Stream XslFile = Assembly.GetExecutingAssembly().GetManifestResourceStream("BrimeDex.DIF4.Core.src.BrimeDex.DIF4.Core.XSL.ahfs_section_plaintext.xslt"))
            {
                using (XmlReader xslReader = XmlReader.Create(XslFile))
                {
                    XsltArgumentList xslList = new XsltArgumentList();
                    xslList.AddParam(name: "maxwidth", namespaceUri: "", parameter: maxWidth);

                    XslCompiledTransform docTransform = new XslCompiledTransform();
                    docTransform.Load(xslReader);

                    docTransform.Transform(xmlSection, xslList, writer);
                }
            }

            return writer.ToString();
        }

        /// <summary>
        /// This will return the result transformed by the XSLT.
        /// </summary>
        private string transformToHTML(XmlDocument xmlSection)
        {
            StringWriter writer = new StringWriter();

            using (Stream XslFile = Assembly.GetExecutingAssembly().GetManifestResourceStream("BrimeDex.DIF4.Core.src.BrimeDex.DIF4.Core.XSL.ahfs_section_html.xslt"))
            {
                using (XmlReader xslReader = XmlReader.Create(XslFile))
                {
                    XsltArgumentList xslList = new XsltArgumentList();
                    // The stylesheet receives graphicPath as a directory prefix. The trailing
                    // directory separator is forced so that prefix plus file name forms a valid path. For
                    // example, "D:\ahfs" becomes "D:\ahfs\".
                    string imageFolderPath = Config.GetSetting("AHFSXMLRootDirectory");


                    if (!imageFolderPath.EndsWith(Path.DirectorySeparatorChar))
                    {
                        imageFolderPath = string.Format("{0}{1}", imageFolderPath, Path.DirectorySeparatorChar);
                    }

                    // The only parameter this stylesheet receives; image references in the output
                    // are built from it.
                    xslList.AddParam(name: "graphicPath", namespaceUri: "", parameter: imageFolderPath);

                    XslCompiledTransform docTransform = new XslCompiledTransform();
                    docTransform.Load(xslReader);

                    docTransform.Transform(xmlSection, xslList, writer);
                }
            }

                return writer.ToString();
        }

        /// <summary>
        /// replaces any table type tags with a pre-formatted string to be rendered in a way that will appear visually correct
        /// </summary>
        private XmlDocument adjustTablesForPlainText(XmlDocument SectionXML, int maxDisplayWidth = 0)
        {
            XmlNode tableText = null;
            string result = string.Empty;
            // GetElementsByTagName returns a live list. Removing tables inside this loop would
            // shift the list, so removal is deferred to the second loop.
            XmlNodeList tables = SectionXML.GetElementsByTagName("table");
            List<XmlNode> nodesToRemove = new List<XmlNode>();

            foreach (XmlNode table in tables)
            {
                // Each table is laid out against the same maxDisplayWidth; 0 lets the table choose
                // its default width.
                AHFSMonographTable AHFSTable = new AHFSMonographTable(this.id, table, maxDisplayWidth);
                tableText = AHFSTable.GetTablePlainText();

                // if a table has been successfully converted into a pre-formatted string, then we need to 
                // 1. insert that string after the table node
                // 2. store a copy of the table node into a list to be removed
                XmlNode importedNode = SectionXML.ImportNode(tableText, true);
                // Inserting right after the table keeps the replacement in the table's place in
                // the text flow once the table is removed.
                table.ParentNode.InsertAfter(importedNode, table);
                nodesToRemove.Add(table);
            }

            foreach (XmlNode tnode in nodesToRemove)
            {
                tnode.ParentNode.RemoveChild(tnode);
            }

            return SectionXML;
        }

        /// <summary>
        /// Uses the same token table as AHFSMonographTable.preProcessPlainText, so cell text and
        /// body text read alike only while both lists match. Replace is case-sensitive, so for
        /// example "(1/2)" becomes "1/2" but "(1/2 )" is left unchanged.
        /// </summary>
        private static string preProcessPlainText(string inputString)
        {
            // lowercase first, then uppercase, foobar
            inputString = inputString.Replace("(degrees)", "degrees");
            inputString = inputString.Replace("(1/2)", "1/2");
            inputString = inputString.Replace("(1/4)", "1/4");
            inputString = inputString.Replace("(+/-)", "+-");
            inputString = inputString.Replace("(dagger)", "+");
            inputString = inputString.Replace("(infin)", "~");
            inputString = inputString.Replace("(alpha)", "alpha");
            inputString = inputString.Replace("(beta)", "beta");
            inputString = inputString.Replace("(delta)", "delta");
            inputString = inputString.Replace("(epsilon)", "epsilon");
            inputString = inputString.Replace("(gamma)", "gamma");
            inputString = inputString.Replace("(kappa)", "kappa");
            inputString = inputString.Replace("(lambda)", "lambda");
            inputString = inputString.Replace("(sigma)", "sigma");
            inputString = inputString.Replace("(mu)", "micro");
            inputString = inputString.Replace("(omega)", "omega");
            inputString = inputString.Replace("(aalpha)", "Alpha");
            inputString = inputString.Replace("(bbeta)", "Beta");
            inputString = inputString.Replace("(ddagger)", "++");
            inputString = inputString.Replace("(ddelta)", "Delta");
            inputString = inputString.Replace("(eepsilon)", "Epsilon");
            inputString = inputString.Replace("(ggamma)", "Gamma");
            inputString = inputString.Replace("(kkappa)", "Kappa");
            inputString = inputString.Replace("(llambda)", "Lambda");
            inputString = inputString.Replace("(ssigma)", "Sigma");
            inputString = inputString.Replace("(mmu)", "Micro");
            inputString = inputString.Replace("(oomega)", "Omega");
            // Runs after the letter tokens. "(c)" is not part of any earlier token, so the order
            // does not change its result.
            inputString = inputString.Replace("(c)", "(CR)");
            inputString = inputString.Replace("(*)", "*");

            inputString = inputString.Replace("&apos;", "'");
            inputString = inputString.Replace("&gt;", ">");
            inputString = inputString.Replace("&lt;", "<");
            // "&amp;" is decoded after "&lt;" and "&gt;". That way "&amp;lt;" ends as the literal
            // text "&lt;" instead of being decoded twice into "<".
            inputString = inputString.Replace("&amp;", "&");
            inputString = inputString.Replace("&nbsp;", " ");

            return inputString;
        }

        /// <summary>
        /// Works on the finished HTML string. Unlike the plain-text version it decodes no existing
        /// entities, and it also maps "(TM)" and "(R)". For example "(mu)" becomes "&amp;micro;".
        /// </summary>
        private string preProcessHTML(string inputString)
        {
            inputString = inputString.Replace("(alpha)", "&alpha;");
            inputString = inputString.Replace("(degrees)", "&deg;");
            inputString = inputString.Replace("(TM)", "&trade;");
            inputString = inputString.Replace("(1/2)", "&frac12;");
            inputString = inputString.Replace("(1/4)", "&frac14;");
            inputString = inputString.Replace("(+/-)", "&plusmn;");
            inputString = inputString.Replace("(dagger)", "&dagger;");
            inputString = inputString.Replace("(infin)", "&infin;");
            inputString = inputString.Replace("(beta)", "&beta;");
            inputString = inputString.Replace("(delta)", "&delta;");
            inputString = inputString.Replace("(epsilon)", "&epsilon;");
            inputString = inputString.Replace("(gamma)", "&gamma;");
            inputString = inputString.Replace("(kappa)", "&kappa;");
            inputString = inputString.Replace("(lambda)", "&lambda;");
            inputString = inputString.Replace("(sigma)", "&sigma;");
            inputString = inputString.Replace("(mu)", "&micro;");
            inputString = inputString.Replace("(omega)", "&omega;");
            inputString = inputString.Replace("(aalpha)", "&Alpha;");
            inputString = inputString.Replace("(bbeta)", "&Beta;");
            inputString = inputString.Replace("(ddagger)", "&Dagger;");
            inputString = inputString.Replace("(ddelta)", "&Delta;");
            inputString = inputString.Replace("(eepsilon)", "&Epsilon;");
            inputString = inputString.Replace("(ggamma)", "&Gamma;");
            inputString = inputString.Replace("(kkappa)", "&Kappa;");
            inputString = inputString.Replace("(llambda)", "&Lambda;");
            inputString = inputString.Replace("(ssigma)", "&Sigma;");
            inputString = inputString.Replace("(mmu)", "&Micro;");
            inputString = inputString.Replace("(oomega)", "&Omega;");

            inputString = inputString.Replace("(R)", "&reg;");
            inputString = inputString.Replace("(c)", "&copy;");
            inputString = inputString.Replace("(*)", "&bul;");

            return inputString;
        }

        /// <summary>
        /// Returns only the root's direct children that carry sect-id, in document order, or an
        /// empty array when there are none. Deeper sections are reached by calling GetSections on a
        /// returned child.
        /// </summary>
        public AHFSMonographSection[] GetSections()
        {
            XmlDocument retVal = new XmlDocument();

            XPathNavigator nav = this.SectionXML.CreateNavigator();
            // The root name as the first step makes the path select the children of the root
            // element, not the root itself.
            string xpath = this.SectionXML.DocumentElement.Name + "/*[@sect-id]";

            XPathNodeIterator iter = nav.Select(xpath);

            List<AHFSMonographSection> retList = new List<AHFSMonographSection>();

            while (iter.MoveNext())
            {
                // The navigator comes from an XmlDocument, so each position can be cast back to
                // its XmlNode.
                XmlNode foundNode = ((IHasXmlNode)iter.Current).GetNode();
                retList.Add(new AHFSMonographSection(xmlData: foundNode, monographid: this.monoid, parentSection: this));
            }

            return retList.ToArray();
        }

        public int MonographID
        {
            get { return this.monoid; }
        }

        public string SectionName
        {
            get { return this.name; }
        }

        public AHFSMonographSection ParentSection
        {
            get { return this.parentSection; }
        }

        /// <summary>
        /// Returns the internal document itself, so any change a caller makes shows up in every
        /// later rendering of this section.
        /// </summary>
        public XmlDocument SectionXML
        {
            get { return this.xmlSection; }
        }

        /// <summary>
        /// Output of the HTML stylesheet, with token replacement applied last so that the entities
        /// it inserts are not touched by either stylesheet.
        /// </summary>
        public string GetHTMLFragment(bool useReferences = true)
        {
            XmlDocument formattedXML = new XmlDocument();
            formattedXML.XmlResolver = null;
            formattedXML.PreserveWhitespace = true;

            formattedXML = this.transformRemoveTagsHTML(inputDoc: xmlSection, useReferences: useReferences);
            string retVal = transformToHTML(formattedXML); // this does the transform

            return preProcessHTML(retVal);
        }

        /// <summary>
        /// Tables are replaced before the plain-text stylesheet runs, so the stylesheet sees
        /// replacedTable and row elements instead of table markup. Token and entity rewriting runs
        /// last, on the finished text.
        /// </summary>
        public string GetPlainText(bool useReferences, int maxDisplayWidth=0)
        {
            XmlDocument formattedXML = new XmlDocument();
            formattedXML.XmlResolver = null;
            formattedXML.PreserveWhitespace = true;

            formattedXML = this.transformRemoveTagsPlainText(inputDoc: xmlSection, useReferences: useReferences);
            formattedXML = this.adjustTablesForPlainText(SectionXML: formattedXML, maxDisplayWidth: maxDisplayWidth);

            return preProcessPlainText(transformToPlainText(formattedXML, maxWidth: maxDisplayWidth));
        }
    }
}
