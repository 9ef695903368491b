using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Reflection;

using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// An AHFS Monograph is defined uniquely by a title and an AHFSID.
    /// </summary>
    /// Instances of this class are only created through a call to the static method 
    /// <see cref="AHFSMonograph.GetInstance(int)"/>.  
    /// <remarks>
    /// An AHFS Monograph is defined uniquely by a title and an AHFSID.  The title 
    /// is the name of the AHFS Monograph.
    ///
    /// An AHFS Monograph references a complete AHFS Monograph.  It contains a set of identifiers, 
    /// the unique identifier, a title, a set of associated AHFS Classes, and a reference to the 
    /// AHFS Monograph source.
    /// </remarks>
    public sealed class AHFSMonograph : CodeDescription
    {
        private const int FLD_MONO_ID = 0;
        private const int FLD_MONO_XML = 1;
        private const int FLD_MONO_TITLE = 2;
        private const int FLD_MONO_GS = 3;

        private const string rootPath = "/dif/ahfs/ahfs-mono";

        private string monoTitle = String.Empty;

        private XmlDocument xmlRoot;
        private static string ahfsXmlRootPath;
        private string disclaimerHTML = String.Empty;
        private string disclaimerText = String.Empty;
        private string plainText = String.Empty;

        private XmlNode notificationXML = null;
        private XmlNode disclaimerXML = null;

        private bool isGeneralStatement = false;
        private int GeneralStatementID = 0;
        private bool GeneralStatementIDLoaded = false;

        private Dictionary<string, string> monoClasses = new Dictionary<string, string>();

        private static AHFSMonographListType cachedListType = null;

        private bool useRefs = false;
        private bool useToolTips = false;
        /// <summary>
        /// Used to capture when the GetHTML method is called with different parameters than the last call to the
        /// method.  This comparison also helps determine when the original HTML should be transformed a second
        /// time with different options.
        /// </summary>
        private bool useGALRITIXStyle = false;
        private bool showDisclaimer = false;
        private bool showNotifications = false;

        private bool usePTRefs = false;
        private bool showPTDisclaimer = false;
        private bool showPTNotifications = false;
        private int maxPTDisplayWidth = 0;

        //used for GetAHFSMonographList
        private static List<AHFSMonographListItem> monoTitles = new List<AHFSMonographListItem>();

        //Set to true when the list of AHFS Monographs linked to a general statement is populated
        private bool areAhfsMonographsLoaded = false;

        //Set to true when the list of UnivIDObjects linked to an AHFS Monograph is populated
        private bool drugAssocUnivIDsLoaded = false;
        private List<IUnivIDObject> drugAssocUnivIDs = new List<IUnivIDObject>();

        // Thread safe UnivID container
        private volatile UnivIDSet ahfsMonographsFromGS = new UnivIDSet();

        /// <summary>
        /// The UnivIDType for an AHFS Monograph.
        /// </summary>
        /// Use this UnivIDType when registering an AHFSMonograph with UnivID
        public readonly static UnivIDTypeSearchable UnividType;

        private string monoHTML = String.Empty;

        #region Construction

        static AHFSMonograph()
        {
            // The XML root directory is read again before each file load and each HTML transform,
            // so a configuration change takes effect without a restart. This first read only seeds
            // the static field.
            ahfsXmlRootPath = Config.GetSetting("AHFSXMLRootDirectory");

            // Step 1, Create a UnivIDType
            UnividType = UnivIDTypeSearchable.Register("AHFSMONO", "AHFS Monograph", true, false, new Factory());

            // Step 2, Create and register a cache for the objects
            Cache.Register(UnividType, new UnivIDCache(UnivIDDomain.GALRITIX, UnividType));
        }

        /// <summary>
        /// Construct an instance of a <see cref="AHFSMonograph"/>.
        /// </summary>
        /// <remarks>
        /// This constructor is only intended for use internally by the API.
        /// </remarks>
        /// <param name="id">The unique API assigned identifier for this object.</param>
        /// <param name="xmlDoc">The monograph XML document.</param>
        /// <param name="title">Title of the monograph.</param>
        /// <param name="isGeneralStatement">is a general statement.</param>
        private AHFSMonograph(int id, XmlDocument xmlDoc, string title, bool isGeneralStatement)
            : base(new UnivID(UnivIDDomain.GALRITIX, UnividType, id), new Multistring(title))
        {
            this.xmlRoot = xmlDoc;
            // Whitespace is preserved so that the text spacing in the source survives the XSLT
            // transforms into plain text and HTML.
            xmlRoot.PreserveWhitespace = true;
            // Clearing the resolver keeps later loads and transforms from fetching external
            // entities or DTDs referenced by the XML.
            xmlRoot.XmlResolver = null;

            this.monoTitle = title;
            this.isGeneralStatement = isGeneralStatement;

            // Notifications are looked up once here, so HasNotificationText and the notification
            // output reflect the XML as loaded. A null result means the monograph has no
            // notification section, and all notification output is skipped.
            this.notificationXML = this.xmlRoot.SelectSingleNode("/dif/ahfs/ahfs-mono/intro-info/notification");

            string classID = string.Empty;
            string classDesc = string.Empty;
            //Handle Primary Classification
            XmlNode xxPrimary = xmlRoot.SelectSingleNode("/dif/ahfs/ahfs-mono/intro-info/print-class/class-num/@class-code-ref");
            if (xxPrimary != null)
            {
                classID = xxPrimary.Value;
            }

            XmlNode xPrimaryDesc = xmlRoot.SelectSingleNode("/dif/ahfs/ahfs-mono/intro-info/print-class/class-num/@class-text");
            if (xPrimaryDesc != null)
            {
                classDesc = xPrimaryDesc.Value;
            }
            // The primary class is always added first, even when both attributes are missing; in
            // that case its key and description are both empty strings. Because it is added first,
            // it is the entry the HTML layout puts on the label row.
            monoClasses.Add(classID, classDesc);

            //Handle Secondary Classifications
            XmlNodeList recs2 = xmlRoot.SelectNodes("/dif/ahfs/ahfs-mono/intro-info/class-other/class-num");
            if (recs2 != null)
            {
                foreach (XmlNode rec2 in recs2)
                {
                    classID = string.Empty;
                    classDesc = string.Empty;
                    xxPrimary = rec2.SelectSingleNode("./@class-code-ref");
                    if (xxPrimary != null)
                    {
                        classID = xxPrimary.Value;
                    }

                    xPrimaryDesc = rec2.SelectSingleNode("./@class-text");
                    if (xPrimaryDesc != null)
                    {
                        classDesc = xPrimaryDesc.Value;
                    }

                    // A secondary class that repeats a class code already listed, or a second
                    // class with no code (both keyed by the empty string), is listed once, under
                    // its first entry.
                    monoClasses.TryAdd(classID, classDesc);
                }
            }
        }
        #endregion

        private static ICache getCache()
        {
            return Cache.GetCache(AHFSMonograph.UnividType);
        }

        /// <summary>
        /// Indicates whether this AHFS Monograph is a General Statement.
        /// </summary>
        /// <returns>
        /// Returns <c>true</c> if this monograph is a General Statement; otherwise <c>false</c>.
        /// </returns>
        public bool IsGeneralStatement
        {
            get { return this.isGeneralStatement; }
        }
        /// <summary>
        /// Retrieves all <see cref="Classification"/> objects associated with this object.
        /// </summary>
        ///
        /// <example>
        /// This sample shows how to call the <see cref="GetAssociatedClassifications"/> method associated with this object.
        ///
        /// <code>
        /// C#
        /// AHFSMonograph df = AHFSMonograph.GetInstance(2);
        /// Classification[] cc = df.GetAssociatedClassifications();
        /// foreach(Classification c in cc){
        ///     // Do something with c
        /// }
        /// </code>
        /// </example>
        /// <returns>
        /// A <see cref="Classification"/> array containing all Classification objects associated with this AHFS Monograph object.
        /// </returns>
        public Classification[] GetAssociatedClassifications()
        {
            List<Classification> classifications = new List<Classification>();
            foreach (string key in monoClasses.Keys)
            {
                string cd = Utilities.UnformatAHFSClassID(key);
                classifications.Add(Classification.GetInstance(cd, ClassificationTypeCode.AHFS));
            }
            return classifications.ToArray();
        }

        /// <summary>
        /// Retrieves all drugs associated with the AHFS Monograph.
        /// </summary>
        /// <example>
        /// This sample shows how to call the <see cref="GetAssociatedDrugs"/> method associated 
        /// with this object.
        /// 
        /// <code>
        /// C#
        /// AHFSMonograph mono = AHFSMonograph.GetInstance(2);
        /// IUnivIDObject[] drugs = mono.GetAssociatedDrugs();
        /// foreach(IUnivIDObject o in drugs){
        ///     // Do something with o
        /// }
        /// </code>
        /// </example>
        /// <returns>    
        /// A <see cref="IUnivIDObject"/> array containing all drugs associated with this AHFS Monograph.
        /// </returns>
        public IUnivIDObject[] GetAssociatedDrugs()
        {
            IUnivIDObject[] ahfsDrugs;
            if (this.drugAssocUnivIDsLoaded)
            {
                ahfsDrugs = this.drugAssocUnivIDs.ToArray();
            }
            else
            {
                lock (this.drugAssocUnivIDs)
                {
                    // The Count check is the second half of a double-checked load. A thread that
                    // waited on the lock finds the list already filled and skips the query. If the
                    // query returns no rows, the list stays empty, so later calls run it again
                    // until something is found.
                    if (this.drugAssocUnivIDs.Count == 0)
                    {
                        DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, this.ID.IDAsInt);
                        using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("AHFSMonograph_LoadAssociatedDrugs", parm1, null))
                        {
                            foreach (DataRow row in dt.Rows)
                            {
                                // Each row holds a UnivID in string form, which can point to any
                                // object type. The drugs may therefore come from several domains,
                                // not only monographs.
                                drugAssocUnivIDs.Add(new UnivID(Utils.GetString(row, 0)).GetInstance());
                            }
                        }
                    }
                }
                ahfsDrugs = this.drugAssocUnivIDs.ToArray();
                // The flag is set only after the list is filled, so the fast path above never sees
                // a half-built list. Callers receive a copy of the list, never the list itself.
                this.drugAssocUnivIDsLoaded = true;
            }
            return ahfsDrugs;
        }

        /// <summary>
        /// Returns the plain text representation of the Monograph.
        /// </summary>
        /// <returns>
        /// Returns the plain text of the Monograph.
        /// </returns>
        public string GetPlainText(bool showDisclaimer = true, bool showNotifications = true, bool useReferences = true, 
                                   int maxDisplayWidth = 0)
        {
            string pText = String.Empty;
            bool getTransformed = false;
            //Decide if we need to get a tranformed plain text file based on parameters in and history of options
            if (this.plainText != string.Empty)
            {
                if (usePTRefs != useReferences || showPTDisclaimer != showDisclaimer || showPTNotifications != showNotifications
                   || maxPTDisplayWidth != maxDisplayWidth)
                {
                    getTransformed = true;
                }
            }
            else
            {
               getTransformed = true;
            }
            //Perform tranformation
            if(getTransformed)
            {
                pText = getPlainText(showDisclaimer, showNotifications, useReferences, maxDisplayWidth);
                this.plainText = pText;
            }
            return this.plainText;
        }

        //Transformation
        private string getPlainText(bool showDisclaimer = true, bool showNotifications = true, bool useReferences = true, 
                                    int maxDisplayWidth = 0)
        {
            // The options are recorded before the transform runs. If the transform throws, the
            // recorded options no longer match the cached text, so the next call with those
            // options returns the old cached text.
            this.usePTRefs = useReferences;
            this.showPTDisclaimer = showDisclaimer;
            this.showPTNotifications = showNotifications;
            this.maxPTDisplayWidth = maxDisplayWidth;
            string classes = string.Empty;
            string mPlainText = string.Empty;

            //Get non-null reference nodes removed XML data structure
            XmlDocument transformedRoot = transformRemoveTagsPlainText(this.xmlRoot, useReferences );

            //Get nonrefencable parts
            mPlainText = this.Title + Environment.NewLine + Environment.NewLine;
            // The label is plural only when more than one class is listed. For example, a primary
            // class plus one secondary class gives "Classes:".
            if (monoClasses.Count > 1)
            {
                mPlainText = mPlainText + "Classes:";
            }
            else
            {
                mPlainText = mPlainText + "Class:";
            }
            foreach (KeyValuePair<string, string> entry in monoClasses)
            {
                // Each class is written as an indented "description (code)" line. For example, the
                // value "Antibiotics" with the key "8:12" gives "  Antibiotics (8:12)".
                classes = classes + "  " + entry.Value + " (" + entry.Key + ")" + Environment.NewLine;
            }

            mPlainText = mPlainText + Environment.NewLine + classes;

            if (showNotifications == true && this.notificationXML != null)
            {
                mPlainText = mPlainText + Environment.NewLine + "Notifications:"; ;
                // The notification is cleaned with the same reference option as the body, so
                // references are shown or hidden in the same way in both.
                XmlNode transformedNotification = transformRemoveTagsPlainText(this.notificationXML, useReferences);
                mPlainText = mPlainText + Environment.NewLine
                                        + transformToString(transformedNotification, maxDisplayWidth)
                                        + Environment.NewLine;
            }

            // disclaimerText starts as an empty string and is only ever set from a transform, so
            // this check is true whenever showDisclaimer is set. The text itself comes from
            // DisclaimerXML, which reloads it when the year changes.
            if (showDisclaimer == true && this.disclaimerText != null)
            {
                mPlainText = mPlainText + Environment.NewLine + "Disclaimer:";
                mPlainText = mPlainText + Environment.NewLine + transformToString(this.DisclaimerXML, maxDisplayWidth)
                                        + Environment.NewLine;
            }

            //Get Monograph
            AHFSMonographSection[] ahfsTopLevels = getTransformedTopLevelAHFSMonographSections(transformedRoot);

            foreach (AHFSMonographSection ams in ahfsTopLevels)
            {
                mPlainText = mPlainText + Environment.NewLine + ams.GetPlainText(useReferences, maxDisplayWidth);
            }

            //Return result
            return mPlainText;
        }

        /// <summary>
        /// Returns the HTML representation of the Monograph.
        /// </summary>
        /// <param name="showDisclaimer">Display the disclaimer? Defaults to true.</param>
        /// <param name="showNotifications">Display the notifications? Defaults to true.</param>
        /// <param name="useReferences">Show references in the HTML document? Defaults to true.</param>
        /// <param name="useGALRITIXStyle">Uses GALRITIX-specific styles in the HTML. Defaults to true.</param>
        /// <param name="useGALRITIXToolTips">GALRITIX tool tips for the cross-reference links.  Defaults to true.</param> 
        /// <returns>  
        /// Returns the HTML of the Monograph.
        /// </returns>
        public string GetHTML(bool showDisclaimer = true, bool showNotifications = true, bool useReferences = true, 
                              bool useGALRITIXStyle = true, bool useGALRITIXToolTips = true)
        {
            string theHTML = String.Empty;
            bool getTransformed = false;
            //Decide if we need to get a tranformed HTML document based on parameters in and history of options
            if (this.monoHTML != string.Empty)
            {
                if ((this.useRefs != useReferences) || (this.useToolTips != useGALRITIXToolTips) || (this.useGALRITIXStyle != useGALRITIXStyle) || 
                    (this.showDisclaimer != showDisclaimer) || (this.showNotifications != showNotifications))
                {
                    getTransformed = true;
                }
            }
            else
            {
                getTransformed = true;
            }
            //Perform tranformation
            if (getTransformed)
            {
                theHTML = getHTML(showDisclaimer, showNotifications, useReferences, useGALRITIXStyle, useGALRITIXToolTips);
                this.monoHTML = theHTML;
            }

            return this.monoHTML;
        }


        //Transformation
        private string getHTML(bool showDisclaimer = true, bool showNotifications = true, bool useReferences = true, 
                               bool useGALRITIXStyle = true, bool useGALRITIXToolTips = true)
        {
            // Set the options
            this.useRefs = useReferences;
            this.useToolTips = useGALRITIXToolTips;
            this.useGALRITIXStyle = useGALRITIXStyle;
            this.showDisclaimer = showDisclaimer;
            this.showNotifications = showNotifications;

            string html = string.Empty;
            string sClasses2 = string.Empty;

            //HEADER
            html = @"<!DOCTYPE html>";
            // The title goes into the markup unescaped, so any markup characters in a title end up
            // in the page as they stand.
            html = html + "<HTML><HEAD><TITLE>" + this.monoTitle + "</TITLE>";

            html = html + buildCSS(useGALRITIXStyle, useGALRITIXToolTips);

            html = html + "</HEAD>";
            html = html + "<BODY><h1 class='ahfsTitle'>" + monoTitle + "</h1>";
            // The leading row of empty cells fixes the two-column layout. Class rows that follow
            // put the label in the first column and the class in the second.
            html = html + "<table border=0 class='classes'><tr><td></td><td></td><tr>";

            html = html + "<tr><td>";
            if (monoClasses.Count > 1)
            {
                html = html + "<strong>Classes:</strong></td>";
            }
            else
            {
                html = html + "<strong>Class:</strong></td>";
            }
            bool bFirstClass = true;
            foreach (KeyValuePair<string, string> entry in monoClasses)
            {
                // The first class finishes the row that holds the "Class:" label. Each later class
                // gets its own row with an empty first cell, so the descriptions line up under one
                // another.
                if(bFirstClass)
                {
                    sClasses2 = sClasses2 + "<td> " + entry.Value + " (" + entry.Key + ")</td></tr>";
                    bFirstClass = false;
                }
                else
                {
                    sClasses2 = sClasses2 + "<tr><td></td><td> " + entry.Value + " (" + entry.Key + ")</td></tr>";
                }
            }

            html = html + sClasses2 + "</table>";

            //Get Monograph
            XmlDocument transformedRoot = transformRemoveTagsHTML(this.xmlRoot, useReferences);

            //Notifications
            if (showNotifications == true && this.notificationXML != null)
            {
                html = html + @"<table border='0' width='100%'><tr><td></td><td></td></tr>";
                html = html + "<tr><td><strong class='sectionTitle'>Notifications</strong></td><td></td></tr>";

                html = html + "<tr><td colspan='2'><table border='0' width='100%'><tr><td width='5%'></td>" +
                    "<td width='90%'><dl>" + transformToHTML(this.notificationXML) + " </dl></td><td width='5%'></td></tr></table></td></tr>";

                html = html + @"</table>";
            }

            //Disclaimer
            if (showDisclaimer == true && this.disclaimerText != null)
            {
                html = html + @"<table border='0' width='100%'><tr><td></td><td></td></tr>";
                html = html + "<tr><td><strong class='sectionTitle'>Disclaimer</strong></td><td></td></tr>";

                html = html + "<tr><td colspan='2'><table border='0' width='100%'><tr><td width='5%'></td>" +
                    "<td width='90%'><dl>" + transformToHTML(Disclaimer.GetAHFSMonographDisclaimer()) + " </dl></td><td width='5%'></td></tr></table></td></tr>";

                html = html + @"</table>";
            }
            html = html + @"<HR>";

            AHFSMonographSection[] ahfsTopLevels = getTransformedTopLevelAHFSMonographSections(transformedRoot);

            foreach (AHFSMonographSection ams in ahfsTopLevels)
            {
                // Passing true to GetHTMLFragment requests the top-level form of each section. The
                // sections appear in document order, following the union XPath below.
                html = html + Environment.NewLine + ams.GetHTMLFragment(true);
            }
            html = html + @"</BODY></HTML>";

            // Return the HTML
            return html;
        }

        /// <summary>
        /// Helper method to build HTML-CSS settings.
        /// </summary>
        /// <param name="useGALRITIXStyle">Using GALRITIX styles?</param>
        /// <param name="useGALRITIXToolTips">Use GALRITIX tool tip formatting?</param>
        /// <returns>The STYLE element, or an empty string when no styles are used.</returns>
        private string buildCSS(bool useGALRITIXStyle = true, bool useGALRITIXToolTips = true)
        {
            //build CSS
            String css = String.Empty;
            if (useGALRITIXStyle)
            {
                // The style rules sit inside an HTML comment so that very old browsers ignore the
                // block rather than print it. The tooltip rules are appended inside the same
                // comment.
                css = @"<STYLE TYPE='text/css'>
                        <!--html, body {min-width:98%;width:98%;} 
                          .prepsTable{font-family:verdana, arial, sans serif;font-size:11px;border-style:solid; border-color:black;border-width:1px;} 
                          .prepsTableHeader{font-family:verdana, arial, sans serif;font-size:12px;font-weight:bold;} 
                          .prepsTableRowHeader{background-color:#D9D9D9;} 
                          .prepsAnnotation{font-family:verdana, arial, sans serif;font-size:11px;font-style:italic;} 
                          .ahfsTitle {background-color: #F7F5BB;}
                          p.copyright {font-style:italic;}
                          .topLevelTitle {background-color: #BDE8FF;}";
                if (useGALRITIXToolTips)
                {
                    // The tooltips are built with CSS only. The :before and :after pseudo-elements
                    // print an anchor's dataType and data attributes, separated by a line of
                    // tildes, and they appear only on hover.
                    css = css + @" a {position:relative;text-decoration:none;}
                                a:before, 
                                a:after {bottom:0;display:none;position:absolute;}
                                a:before,
                                a:after {background-color:#0099ff;background-color:rgba(0,153,255,0.9);border-radius:7px;color:#ffffff;content:attr(dataType) "":\A~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~\A"" attr(data);left:0;margin-bottom:1.5em;padding:5px 15px;white-space:pre-wrap;}
                                a:hover:after,a:hover:before {display:block;}";
                }
                css = css + @" --></STYLE>";
            }
            else
            {
                css = "";
            }

            return css;
        }

        //Transformation #1: Remove bracketed plain text references
        internal XmlDocument transformRemoveTagsPlainText(XmlNode inputDoc, bool useReferences)
        {
            //need output adapter
            StringWriter outputWriter = new StringWriter();
            XmlDocument nxml = new XmlDocument();

            string ahfsRemoveTagsName = string.Empty;

            // When references are not used, the "norefs" stylesheet is selected, which removes
            // reference markup entirely. Otherwise the references are kept in a form suited to
            // plain text.
            if (!useReferences)
            {
                ahfsRemoveTagsName = "ahfs_section_removetags_plaintext_norefs.xslt";
            }
            else
            {
                ahfsRemoveTagsName = "ahfs_section_removetags_plaintext.xslt";
            }

            // The stylesheets are embedded resources, and their names must match the assembly's
            // namespace-qualified path. If the name is wrong, the stream is null and
            // XmlReader.Create throws.
            using (Stream toStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("BrimeDex.DIF4.Core.src.BrimeDex.DIF4.Core.XSL." + ahfsRemoveTagsName))
            using (XmlReader rdr = XmlReader.Create(toStream))
            {
                // The stylesheet is compiled again on every call. Nothing is cached between calls,
                // so each transform pays the compile cost.
                XslCompiledTransform _xsl = new XslCompiledTransform();
                _xsl.Load(rdr);
                _xsl.Transform(new XmlNodeReader(inputDoc), null, outputWriter);
            }

            nxml.XmlResolver = null;
            nxml.PreserveWhitespace = true;
            // The transform output is parsed back into a document so that XPath can select
            // sections from it. The output must therefore be well-formed XML with a single root
            // element.
            nxml.LoadXml(outputWriter.ToString());

            return nxml;
        }

        //Transformation #1(a): Convert reference-free AHFS Monograph to plain text
        private string transformToString(XmlNode xmlSection, int maxWidth = 0)
        {
            //need output adapter
            StringWriter outputWriter = new StringWriter();

            //need to create XSLT Compiled Transform
            using (Stream toStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("BrimeDex.DIF4.Core.src.BrimeDex.DIF4.Core.XSL.ahfs_section_plaintext.xslt"))
            using (XmlReader rdr = XmlReader.Create(toStream))
            {
                XsltArgumentList xsltargs = new XsltArgumentList();
                // maxwidth is passed straight through to the stylesheet. Zero is the default used
                // throughout this class for no explicit width.
                xsltargs.AddParam("maxwidth", "", maxWidth);

                XslCompiledTransform _xsl = new XslCompiledTransform();
                _xsl.Load(rdr);
                _xsl.Transform(xmlSection, xsltargs, outputWriter);
            }

            //return data
            return outputWriter.ToString();
        }

        //Transformation #1(b): Convert reference-free AHFS Monograph section to HTML
        private string transformToHTML(XmlNode xmlSection)
        {
            //need output adapter
            StringWriter outputWriter = new StringWriter();

            //need to create XSLT Compiled Transform
            using (Stream toStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("BrimeDex.DIF4.Core.src.BrimeDex.DIF4.Core.XSL.ahfs_section_html.xslt"))
            using (XmlReader rdr = XmlReader.Create(toStream))
            {
                XsltArgumentList xsltargs = new XsltArgumentList();

                //Create an If to check config paths
                ahfsXmlRootPath = Config.GetSetting("AHFSXMLRootDirectory");
                string transformPath = ahfsXmlRootPath;
                // A trailing directory separator is added so the stylesheet can append image file names
                // directly. For example, "C:\ahfs" becomes "C:\ahfs\".
                if (!transformPath.EndsWith(Path.DirectorySeparatorChar))
                {
                    transformPath = transformPath + Path.DirectorySeparatorChar;
                }
                xsltargs.AddParam("graphicPath", "", transformPath);

                XslCompiledTransform _xsl = new XslCompiledTransform();
                _xsl.Load(rdr);
                _xsl.Transform(xmlSection, xsltargs, outputWriter);
            }

            //return data
            return outputWriter.ToString();
        }

        //Utility: Get XmlNode holding notifications
        private XmlNode getNotificationXML()
        {
            if (this.notificationXML == null)
            {
                this.notificationXML = this.xmlRoot.SelectSingleNode("/dif/ahfs/ahfs-mono/intro-info/notification");
            }
            return this.notificationXML;
        }

        //Transformation #2: Remove bracketed HTML references
        private XmlDocument transformRemoveTagsHTML(XmlNode inputDoc, bool useReferences = true)
        {

            //need output adapter
            StringWriter outputWriter = new StringWriter();
            XmlDocument nxml = new XmlDocument();

            string ahfsRemoveTagsName = string.Empty;

            if (!useReferences)
            {
                ahfsRemoveTagsName = "ahfs_section_removetags_html_norefs.xslt";
            }
            else
            {
                ahfsRemoveTagsName = "ahfs_section_removetags_html.xslt";
            }

            using (Stream toStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("BrimeDex.DIF4.Core.src.BrimeDex.DIF4.Core.XSL." + ahfsRemoveTagsName))
            using (XmlReader rdr = XmlReader.Create(toStream))
            {
                XslCompiledTransform _xsl = new XslCompiledTransform();
                _xsl.Load(rdr);
                _xsl.Transform(inputDoc, null, outputWriter);
            }

            nxml.XmlResolver = null;
            nxml.PreserveWhitespace = true;
            nxml.LoadXml(outputWriter.ToString());

            return nxml;
        }

        internal AHFSMonographSection[] getTransformedTopLevelAHFSMonographSections(XmlDocument xmlTransformedRoot = null)
        {
            XPathNavigator nav = xmlTransformedRoot.CreateNavigator();
            String xpath = "/dif/ahfs/ahfs-mono/*[@sect-id] | /dif/ahfs/ahfs-mono/copyright | /dif/ahfs/ahfs-mono/unlbl-use-fn | /dif/ahfs/ahfs-mono/mono-ref";
            XPathNodeIterator iter = nav.Select(xpath);

            List<AHFSMonographSection> monographSections = new List<AHFSMonographSection>();
            while (iter.MoveNext())
            {
                // The cast to IHasXmlNode works only because the navigator was created from an
                // XmlDocument. A navigator over an XPathDocument would fail this cast.
                XmlNode xn = ((IHasXmlNode)iter.Current).GetNode();
                int cntAssociatedChildSections = xn.SelectNodes("*[@sect-id]").Count;
                monographSections.Add(new AHFSMonographSection(xn, this.ID.IDAsInt, null));
            }
            return monographSections.ToArray();
        }

        /// <summary>
        /// Returns an array of top level <see cref="AHFSMonographSection"/> objects in this Monograph
        /// </summary>
        /// <returns>
        /// Returns an array of top level <see cref="AHFSMonographSection"/> objects in this Monograph.
        /// </returns>
        public AHFSMonographSection[] GetTopLevelAHFSMonographSections()
        {
            XmlDocument copyOfTransformed = new XmlDocument();
            // Unlike the method above, this works on the untransformed XML, so the sections
            // returned still contain their original reference markup.
            XPathNavigator nav = this.xmlRoot.CreateNavigator();
            String xpath = "/dif/ahfs/ahfs-mono/*[@sect-id] | /dif/ahfs/ahfs-mono/copyright | /dif/ahfs/ahfs-mono/unlbl-use-fn | /dif/ahfs/ahfs-mono/mono-ref";

            XPathNodeIterator iter = nav.Select(xpath);

            List<AHFSMonographSection> monographSections = new List<AHFSMonographSection>();
            while (iter.MoveNext())
            {
                XmlNode xn = ((IHasXmlNode)iter.Current).GetNode();
                int cntAssociatedChildSections = xn.SelectNodes("*[@sect-id]").Count;
                monographSections.Add(new AHFSMonographSection(xn, this.ID.IDAsInt, null));
            }
            return monographSections.ToArray();
        }

        /// <summary>
        /// Returns the General Statement associated with this Monograph.
        ///
        /// If no General Statement is associated with <c>this</c>, <c>null</c> is returned.
        /// </summary>
        /// <example>
        /// This sample shows how to call the <see cref="GetGeneralStatement"/> method associated with this object.
        ///
        /// <code>
        /// AHFSMonograph am = AHFSMonograph.GetInstance(2);
        /// AHFSMonograph ag = am.GetGeneralStatement(); 
        /// if(ag != null){
        ///     // Do something
        /// }
        /// </code>
        /// </example>
        /// <returns>
        /// An <see cref="AHFSMonograph"/> object representing the General Statement; 
        /// otherwise <code>null</code>.
        /// </returns>
        public AHFSMonograph GetGeneralStatement()
        {
            AHFSMonograph tm = null;
            // Only a found general statement is remembered. When the query returns no rows, the
            // flag stays false, so every call re-queries the database and returns null.
            if (!this.GeneralStatementIDLoaded)
            {

                DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, this.ID.IDAsInt);
                using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("AHFSMonograph_GetGeneralStatement", parm1, null))
                {
                    if (dt.Rows.Count > 0)
                    {
                        this.GeneralStatementID = Utils.GetInt32(dt.Rows[0], 0);
                        this.GeneralStatementIDLoaded = true;
                        tm = GetInstance(this.GeneralStatementID);
                    }
                }
            }
            else
            {
                tm = GetInstance(this.GeneralStatementID);
            }
            return tm;
        }


        /// <summary>
        /// Returns an array of titles based on the requested list type.
        /// </summary>
        /// <example>
        /// This sample shows how to call the <see cref="GetAHFSMonographList"/> method associated with this object. 
        /// The list returned adheres to the <see cref="AHFSMonographListType"/> requested. 
        /// The default list type is "AHFSMonographListType.ExcludeGeneralStatements."
        /// <code>
        /// C#
        /// AHFSMonographListType defaultListType = AHFSMonographListType.ExcludeGeneralStatements;
        /// AHFSMonographListItem[] titles = AHFSMonograph.GetAHFSMonographList(defaultListType);
        /// foreach(AHFSMonographListItem item in titles){
        ///     // Do something with item.Description or item.Id
        /// }
        /// </code>
        /// </example>
        /// <param name="listType">A <see cref="AHFSMonographListType"/> enumeration indicating the type of AHFS Monograph list to return.</param>
        /// 
        /// <returns>
        /// An array of <see cref="AHFSMonographListItem"/> objects holding the titles of AHFS Monographs.
        /// </returns>
        public static AHFSMonographListItem[] GetAHFSMonographList(AHFSMonographListType listType)
        {
            // One static list is cached for the last list type requested. Asking for a different
            // type clears it and reloads it, so callers that alternate between types reload every
            // time. The check, the reload and the copy all run under one lock, so a caller never
            // sees another type's titles or a list being filled.
            lock (monoTitles)
            {
                if (listType != cachedListType)
                {
                    cachedListType = listType;

                    monoTitles.Clear();

                    string dcq;

                    if (listType == AHFSMonographListType.IncludeGeneralStatements)
                    {
                        dcq = "AHFSMonographGetTitlesGS";
                    }
                    else if (listType == AHFSMonographListType.ExcludeGeneralStatements)
                    {
                        dcq = "AHFSMonographGetTitlesNoGS";
                    }
                    else if (listType == AHFSMonographListType.OnlyGeneralStatements)
                    {
                        dcq = "AHFSMonographGetTitlesOnlyGS";
                    }
                    else
                    {
                        // An unrecognized list type falls through with an empty query name. What
                        // ExecuteSQL does with an empty name is not decided here.
                        dcq = string.Empty;
                    }
                    using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL(dcq))
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            monoTitles.Add(new AHFSMonographListItem(Utils.GetString(row, 0),Utils.GetString(row,1)));
                        }
                    }
                }
                return monoTitles.ToArray();
            }
        }

        /// <summary>
        /// If this object represents a general statement this method returns a list of <see cref="AHFSMonograph"/> 
        /// objects associated with this object.
        ///
        /// If this object does not represent a general statement an empty array is returned.
        /// </summary>
        /// <example>
        /// This sample shows how to call the <see cref="GetAHFSMonographs"/> method associated with this object.
        ///
        /// <code>
        /// C#
        /// AHFSMonograph am = AHFSMonograph.GetInstance(2);
        /// AHFSMonograph[] mon = am.GetAHFSMonographs();
        /// foreach(AHFSMonograph m in mon){
        ///     // Do something with m
        /// }
        /// </code>
        /// </example>
        /// <returns>
        /// An array of <see cref="AHFSMonograph"/> objects.
        /// </returns>
        public AHFSMonograph[] GetAHFSMonographs()
        {
            // A monograph that is not a general statement never queries the database here. It
            // returns an empty array, because the set is never filled.
            if (this.isGeneralStatement && !this.areAhfsMonographsLoaded)
            {
                lock (this.ahfsMonographsFromGS)
                {
                    if (!this.areAhfsMonographsLoaded)
                    {
                        DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, this.ID.IDAsInt);
                        using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("AHFSMonograph_GetGSLinkedMonographs", parm1, null))
                        {
                            foreach (DataRow row in dt.Rows)
                            {
                                this.ahfsMonographsFromGS.Add(GetInstance(Utils.GetInt32(row, 0)));
                            }
                            // The flag is set inside the lock, after every row has been added. A
                            // concurrent reader therefore either waits for the load or sees the
                            // full set.
                            this.areAhfsMonographsLoaded = true;
                        }
                    }
                }
            }

            AHFSMonograph[] mongroaphsArray = new AHFSMonograph[this.ahfsMonographsFromGS.Count];
            this.ahfsMonographsFromGS.GetInstances().CopyTo(mongroaphsArray, 0);
            return mongroaphsArray;
        }

        #region PROPERTY

        /// <summary>
        /// Returns the name of the AHFS Monograph.
        /// </summary>
        /// <returns>
        /// Returns the name of the AHFS Monograph.
        /// </returns>
        public string Title
        {
            get
            {
                return this.monoTitle;
            }
        }

        public bool HasNotificationText
        {
            get
            {
                return this.notificationXML != null;
            }
        }
        /// <summary>
        /// Returns the notifications description section as plain text.
        /// </summary>
        /// <returns>
        /// Returns the notifications description section as plain text.
        /// </returns>
        public string NotificationsPlainText
        {
            get
            {
                if (this.notificationXML != null)
                {
                    return transformToString(this.notificationXML);
                }
                else { return string.Empty; }
            }
        }

        /// <summary>
        /// Returns the notifications description section as HTML.
        /// </summary>
        /// <returns>
        /// Returns the notifications description section as HTML.
        /// </returns>
        public string NotificationsHTML
        {
            get
            {
                if (this.notificationXML != null)
                {
                    return transformToHTML(this.notificationXML);
                }
                else 
                {
                    return string.Empty; 
                }
            }
        }

        /// <summary>
        /// Returns the AHFS Monograph disclaimer as plain text.
        /// </summary>
        /// <returns>
        /// Returns the AHFS Monograph disclaimer as plain text.
        /// </returns>
        public string DisclaimerPlainText
        {
            get
            {
                if (this.disclaimerText == null || !(this.disclaimerText.Contains(DateTime.Now.Year.ToString())))
                {
                    this.disclaimerText = transformToString(this.DisclaimerXML);
                }
                return this.disclaimerText;
            }
        }

        /// <summary>
        /// Returns the AHFS Monograph disclaimer as HTML.
        /// </summary>
        /// <returns>
        /// Returns the AHFS Monograph disclaimer as HTML.
        /// </returns>
        public string DisclaimerHTML
        {
            get
            {
                if (this.disclaimerHTML == null || !(this.disclaimerHTML.Contains(DateTime.Now.Year.ToString())))
                {
                    this.disclaimerHTML = transformToHTML(this.DisclaimerXML);
                }
                return this.disclaimerHTML;
            }
        }

        /// <summary>
        /// Returns the library standard AHFS Monograph disclaimer XML.
        /// </summary>
        /// <returns>
        /// Returns the library standard AHFS Monograph disclaimer XML.
        /// </returns>
        public XmlNode DisclaimerXML
        {
            get
            {
                // This uses the same year test as the text and HTML forms, so reading them after
                // the year changes also triggers a fresh fetch of the XML.
                if (this.disclaimerXML == null || this.disclaimerXML.InnerText.Contains(DateTime.Now.Year.ToString()) == false)
                {
                    this.disclaimerXML = Disclaimer.GetAHFSMonographDisclaimer();
                }
                return this.disclaimerXML;
            }
        }

        /// <summary>
        /// Returns the AHFS Monograph XML object.
        /// </summary>
        /// <returns>
        /// Returns the AHFS Monograph XML object.
        /// </returns>
        public XmlDocument MonographXML
        {
            get
            {
                // The live document is returned, not a copy. Changes made by a caller affect every
                // later render of this cached instance.
                return this.xmlRoot;
            }
        }
        #endregion

        #region SEARCHING

        /// <summary>
        /// Gets an instance of an AHFS Monograph matching the supplied ID.
        /// </summary>     
        /// <param name="id">AHFS Monograph ID with which to retrieve the code.</param>
        /// <returns>
        /// Returns an AHFS Monograph object if found; otherwise <code>null</code>.
        /// </returns>
        public static AHFSMonograph GetInstanceX(int id)
        {
            return (AHFSMonograph)CodeDescription.GetInstanceX(UnividType, id);
        }

        /// <summary>
        /// Gets an instance of an AHFS Monograph matching the supplied ID.
        /// </summary>     
        /// <example>
        /// This sample shows how to call the <see cref="GetInstance"/> method with an AHFS Monograph ID 
        /// contained in the table.
        /// <code>
        /// C#
        /// AHFSMonograph monograph = AHFSMonograph.GetInstance(2);
        /// </code>
        /// </example>
        /// <param name="id">AHFS Monograph ID with which to retrieve the code.</param>
        /// <returns>
        /// Returns an AHFS Monograph object if found; otherwise <code>null</code>.
        /// </returns>
        public static AHFSMonograph GetInstance(int id)
        {
            return (AHFSMonograph)CodeDescription.GetInstance(UnividType, id);
        }

        #endregion

        #region FACTORY

        class Factory : UnivIDObjectFactorySearchable
        {
            public override UnivIDDomain UnivIDDomain { get { return UnivIDDomain.GALRITIX; } }

            public override IUnivIDObject GetInstance(UnivID univID)
            {
                string monodesc = string.Empty;
                bool isGS = false;
                // Only GALRITIX-domain IDs are handled. An ID from any other domain gets null
                // instead of an exception.
                if (!univID.Domain.Equals(UnivIDDomain))
                {
                    return null;
                }
                AHFSMonograph mono = (AHFSMonograph)getCache().GetItem(univID);
                if (mono == null)
                {
                    XmlDocument mx = null;
                    string filepath = "";
                    ahfsXmlRootPath = Config.GetSetting("AHFSXMLRootDirectory");

                    DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, univID.IDAsInt);
                    using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("AHFSMonograph_Load", parm1, null))
                    {
                        // If several rows come back, the last file that exists wins. When no
                        // listed file exists, mx stays null, nothing is cached, and null is
                        // returned.
                        foreach (DataRow row in dt.Rows)
                        {
                            try
                            {
                                filepath = Path.Combine(ahfsXmlRootPath, Utils.GetString(row, 0));
                                if (File.Exists(filepath))
                                {
                                    mx = new XmlDocument();
                                    mx.XmlResolver = null;
                                    mx.PreserveWhitespace = true;
                                    mx.Load(filepath);
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any load or parse failure is rewrapped with a path hint. Only
                                // the inner message is kept, not the original exception.
                                throw new Exception("Could not load XML Document.  Please verify that it exists, or check config path.  " + ex.Message);
                            }
                        }
                    }
                    if (mx != null)
                    {
                        DataConnectionSQLParameter parm2 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.Int32, univID.IDAsInt);
                        using (DataTable dtDesc = DataConnectionDIF4.GetInstance().ExecuteSQL("AHFSMonograph_LoadInfo", parm2, null))
                        {
                            if (dtDesc.Rows.Count > 0)
                            {
                                monodesc = Utils.GetString(dtDesc.Rows[0], 0);
                                // A positive value in the second column marks the monograph as a
                                // general statement.
                                if (Utils.GetInt32(dtDesc.Rows[0], 1) > 0)
                                {
                                    isGS = true;
                                }
                            }
                        }
                        // When the database has no title, the full-title element in the XML is
                        // used instead. If that is missing too, the title is an empty string.
                        if (string.IsNullOrEmpty(monodesc))
                        {
                            XmlNode titleNode = mx.SelectSingleNode("/dif/ahfs/ahfs-mono/intro-info/full-title");
                            if (titleNode != null)
                            {
                                monodesc = titleNode.InnerText;
                            }
                        }
                        // The new instance is stored with Put here, whereas the search paths use
                        // PutLazy. The same ID can be added by either route.
                        getCache().Put(mono = new AHFSMonograph(univID.IDAsInt, mx, monodesc, isGS));
                    }
                }
                return mono;
            }

            protected override IUnivIDObject[] SearchEquals(SearchableText text)
            {
                // The text is bound as a parameter. Only the comparison operator is passed to the
                // query separately.
                DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter("par1", DbType.String, text.ToString());
                IUnivIDObject[] monographs = processSearchResults(parm1, "=");

                return monographs;
            }

            protected override IUnivIDObject[] SearchStartsWith(SearchableText text)
            {
                DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter("par1", DbType.String, text.StartsWithSql('%'));
                IUnivIDObject[] monographs = processSearchResults(parm1, "like");

                return monographs;
            }

            protected override IUnivIDObject[] SearchContains(SearchableText text)
            {
                DataConnectionSQLParameter parm1 = new DataConnectionSQLParameter("par1", DbType.String, text.ContainsSql('%'));
                IUnivIDObject[] monographs = processSearchResults(parm1, "like");

                return monographs;
            }

            protected override IUnivIDObject[] SearchExhaustive(SearchableText text)
            {
                List<IUnivIDObject> monographs = new List<IUnivIDObject>();

                string sQL = Utilities.GetSQLText("AHFSMonograph_Search_Exhaustive");
                // The exhaustive condition is built as SQL text for a.searchtitle and inserted
                // into the stored query with string.Format. Any braces in the stored query text
                // must therefore be escaped for Format.
                sQL = string.Format(sQL, text.ExhaustiveSql('%', "a.searchtitle"));

                UnivID id = null;
                AHFSMonograph mono = null;
                bool isGS = false;
                using (DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("AHFSMonograph_Search_Exhaustive", sQL))
                {
                    foreach (DataRow row in results.Rows)
                    {
                        id = new UnivID(UnivIDDomain.GALRITIX, UnividType, Utils.GetInt32(row, 0));
                        mono = (AHFSMonograph)getCache().GetItem(id);
                        if (mono == null)
                        {
                            // Search rows follow the FLD_MONO column layout: ID, XML file name,
                            // title, then the general-statement flag in column 3.
                            if (Utils.GetInt32(row, FLD_MONO_GS) > 0)
                            {
                                isGS = true;
                            }
                            else
                            {
                                isGS = false;
                            }
                            XmlDocument mx = new XmlDocument();
                            mx.XmlResolver = null;
                            mx.PreserveWhitespace = true;
                            ahfsXmlRootPath = Config.GetSetting("AHFSXMLRootDirectory");
                            // As on the other search path, a row whose XML file is missing is skipped.
                            string sfilepath = Path.Combine(ahfsXmlRootPath, Utils.GetString(row, 1));
                            if (!File.Exists(sfilepath))
                            {
                                continue;
                            }
                            mx.Load(sfilepath);
                            mono = new AHFSMonograph(Utils.GetInt32(row, 0), mx,
                                Utils.GetString(row, 2), isGS);
                            if (mono != null)
                            {
                                getCache().PutLazy(mono);
                                monographs.Add(mono);
                            }
                        }
                        else
                        {
                            monographs.Add(mono);
                        }
                    }
                }

                return monographs.ToArray();
            }

            /// <summary>
            /// Runs the AHFS Monograph search and builds the monographs found.
            /// </summary>
            /// <param name="parm1">The search text parameter.</param>
            /// <param name="searchOperator">The comparison operator used in the search.</param>
            /// <returns>The monographs found.</returns>
            private AHFSMonograph[] processSearchResults(DataConnectionSQLParameter parm1, string searchOperator)
            {
                List<AHFSMonograph> monographs = new List<AHFSMonograph>();
                List<UnivID> monographsId = new List<UnivID>();
                DataTable results = DataConnectionDIF4.GetInstance().ExecuteSQL("AHFSMonograph_Search", parm1, searchOperator);

                UnivID id = null;
                AHFSMonograph mono = null;
                bool isGS = false;
                foreach (DataRow row in results.Rows)
                {
                    id = new UnivID(UnivIDDomain.GALRITIX, UnividType, Utils.GetInt32(row, 0));
                    mono = (AHFSMonograph)getCache().GetItem(id);
                    if (mono == null)
                    {
                        if (Utils.GetInt32(row, FLD_MONO_GS) > 0)
                        {
                            isGS = true;
                        }
                        else
                        {
                            isGS = false;
                        }
                        // only create the mono when its XML file exists, so that no
                        // monograph with an empty xml doc is returned
                        XmlDocument mx = new XmlDocument();
                        mx.XmlResolver = null;
                        mx.PreserveWhitespace = true;
                        ahfsXmlRootPath = Config.GetSetting("AHFSXMLRootDirectory");
                        string sfilepath = Path.Combine(ahfsXmlRootPath, Utils.GetString(row, 1));
                        if (File.Exists(sfilepath))
                        {
                            mx.Load(sfilepath);

                            mono = new AHFSMonograph(Utils.GetInt32(row, 0), mx,
                                Utils.GetString(row, 2), isGS);
                            if (mono != null)
                            {
                                getCache().PutLazy(mono);
                                monographs.Add(mono);
                            }
                        }
                    }
                    else
                    {
                        monographs.Add(mono);
                    }
                }
                // The table is disposed of by hand rather than with a using block, so an exception
                // thrown inside the loop leaves it undisposed.
                results.Dispose();
                return monographs.ToArray();
            }

            protected override IUnivIDObject[] SearchStartsWithMetaphone(Metaphone metaphone)
            {
                return searchMetaphone(metaphone, SearchMethod.StartsWith);
            }

            protected override IUnivIDObject[] SearchContainsMetaphone(Metaphone metaphone)
            {
                return searchMetaphone(metaphone, SearchMethod.Contains);
            }

            protected override IUnivIDObject[] SearchEqualsMetaphone(Metaphone metaphone)
            {
                return searchMetaphone(metaphone, SearchMethod.TextEquals);
            }

            protected override IUnivIDObject[] SearchExhaustiveMetaphone(Metaphone metaphone)
            {
                return searchMetaphone(metaphone, SearchMethod.Exhaustive);
            }

            private IUnivIDObject[] searchMetaphone(Metaphone metaphone, SearchMethod searchMethod)
            {
                List<AHFSMonograph> monographs = new List<AHFSMonograph>();

                // A metaphone that is not meaningful returns an empty array without touching the
                // database.
                if (metaphone.IsMeaningful)
                {
                    string sWhere = "";

                    if (searchMethod.Equals(SearchMethod.TextEquals))
                    {
                        // The phonetic value is embedded in the SQL with single quotes doubled.
                        // The Exhaustive branch builds its own condition through ExhaustiveSql.
                        sWhere = string.Format("phonetictitle = '{0}'", metaphone.ToString().Replace("'", "''"));
                    }
                    else if (searchMethod.Equals(SearchMethod.StartsWith))
                    {
                        sWhere = string.Format("phonetictitle like '{0}'", metaphone.StartsWithSql('%').Replace("'", "''"));
                    }
                    else if (searchMethod.Equals(SearchMethod.Contains))
                    {
                        sWhere = string.Format("phonetictitle like '{0}'", metaphone.ContainsSql('%').Replace("'", "''"));
                    }
                    else if (searchMethod.Equals(SearchMethod.Exhaustive))
                    {
                        sWhere = metaphone.ExhaustiveSql('%', "phonetictitle");
                    }

                    string sql = Utilities.GetSQLText("AHFSMonographPhonetic_Search");
                    using (DataTable dtMonographs = DataConnectionDIF4.GetInstance().ExecuteSQL("AHFSMonographPhonetic_Search", string.Format(sql, sWhere)))
                    {
                        foreach (DataRow dr in dtMonographs.Rows)
                        {
                            // Phonetic hits are loaded through GetInstance, so they share the
                            // cache with every other path. IDs whose XML file is missing give null
                            // and are dropped.
                            AHFSMonograph mono = AHFSMonograph.GetInstance(Utils.GetInt32(dr, 0));
                            if (mono != null)
                            {
                                monographs.Add(mono);
                            }

                        }
                    }

                }
                return monographs.ToArray();
            }
        }
        #endregion
    }
}
