using BrimeDex.APIShared;
using BrimeDex.DIF4.Core.Dosing;
using BrimeDex.DIF4.Core.Interoperability;
using BrimeDex.DIF4.Screening;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace BrimeDex.DIF4.Core
{
   /// <summary>
   /// This class provides simplified navigation of the GALRITIX concepts database.
   /// </summary>
   public sealed class Navigation
   {
      /// <summary>
      /// The cache key for the DRC exclusion cache.
      /// </summary>
      private const string DRC_EXCLUSION_CODE_CACHE = "DRCEXCLUSIONCODE";

      /// <summary>
      /// Initializes the <see cref="Navigation"/> class.
      /// </summary>
      static Navigation()
      {
         // Must run before any search: the UnivID type table is loaded once here, and the
         // exclusion cache must be registered before GetDosingExclusionCodes asks for it by key.
         Utilities.GetAllUnivIDTypes();
         Cache.Register(DRC_EXCLUSION_CODE_CACHE, new GALRITIXObjectCache(UnivIDDomain.GALRITIX));
      }

      /// <summary>
      /// Just a helper method to retrieve a UnivID object for a formatted string id.
      /// </summary>
      /// <param name="univid">The formatted string univid. See <see cref="UnivIDFormat"/> for a list of formatted string univids and their component values.</param>
      /// <returns>A <see cref="UnivID"/> object for the provided string id.</returns>
      /// <exception cref="System.TypeInitializationException"></exception>
      public static UnivID GetUnivID(string univid)
      {
         UnivID retVal = new UnivID(univid);
         return retVal;
      }

      #region AllergenGroupSearch

      /// <summary>
      /// Gets all <see cref="AllergenGroup"/> concepts that match a single search term.
      /// </summary>
      /// <param name="searchText">The search term to use.</param>
      /// <param name="searchFilter">The <see cref="SearchFilter"/> to apply to the search result. If null, it uses the
      /// <see cref="SearchFilter.GlobalSearchFilter"/> to search.</param>
      /// <returns>An array of the <see cref="AllergenGroup"/> concepts that match the given search term.</returns>
      /// <exception cref="System.ArgumentNullException">Must specify a non-empty, non-null searchText</exception>
      public static AllergenGroup[] AllergenGroupSearch(string searchText, SearchFilter searchFilter = null)
      {
         List<AllergenGroup> retVal = new List<AllergenGroup>();

         // validate data
         validateSearchText(searchText);
         SearchFilter filter = (searchFilter == null)
               ? SearchFilter.GlobalSearchFilter
               : searchFilter;

         // do the searching
         IUnivIDObject[] rawResult = performAllSearches(searchText, filter, AllergenGroup.UnividType);
         if (rawResult != null)
         {
            foreach (IUnivIDObject item in rawResult)
               retVal.Add((AllergenGroup)item);
         }

         // return the results
         return retVal.ToArray();
      }

      #endregion

      #region AllergenScreenSearch

      /// <summary>
      /// Gets all <see cref="IScreenableAllergen"/> concepts that match a single search term.
      /// </summary>
      /// <param name="searchText">The search term to use.</param>
      /// <param name="searchFilter">The <see cref="SearchFilter"/> to apply to the search result. If null, it uses the
      /// <see cref="SearchFilter.GlobalSearchFilter"/> to search.</param>
      /// <returns>An array of the <see cref="IScreenableAllergen"/> concepts that match the given search term.</returns>
      /// <exception cref="System.ArgumentNullException">Must specify a non-empty, non-null searchText</exception>
      public static IScreenableAllergen[] AllergenPicklistSearch(string searchText, SearchFilter searchFilter = null, DataSourceCode dataSourceCode = null)
      {
         List<IScreenableAllergen> retVal = new List<IScreenableAllergen>();

         // validate data
         validateSearchText(searchText);
         SearchFilter filter = (searchFilter == null)
               ? SearchFilter.GlobalSearchFilter
               : searchFilter;

         if (dataSourceCode != null)
         {
            // Custom concepts are searched first so that CustomWithGALRITIXDefault can fall back to
            // GALRITIX concepts only when nothing custom matched.
            if (dataSourceCode.Equals(DataSourceCode.CustomOnly) || dataSourceCode.Equals(DataSourceCode.CustomWithGALRITIXDefault) || dataSourceCode.Equals(DataSourceCode.All))
            {
               // do the searching on Custom Concepts
               IUnivIDObject[] rawResult = performAllSearches(searchText, filter, CustomAllergenPicklist.UnividType);
               if (rawResult != null)
               {
                  foreach (IUnivIDObject item in rawResult)
                     retVal.Add((IScreenableAllergen)item);
               }
            }
         }

         // A null dataSourceCode means GALRITIX concepts only. Under All, GALRITIX items already
         // present from the custom search are skipped so they are not duplicated.
         if (dataSourceCode == null || dataSourceCode.Equals(DataSourceCode.All) || dataSourceCode.Equals(DataSourceCode.GALRITIXOnly)
             || (dataSourceCode.Equals(DataSourceCode.CustomWithGALRITIXDefault) && retVal.Count == 0))
         {
            // do the searching on GALRITIX Concepts
            IUnivIDObject[] rawResult = performAllSearches(searchText, filter, AllergenPicklist.UnividType);
            if (rawResult != null)
            {
               foreach (IUnivIDObject item in rawResult)
               {
                  if (!retVal.Contains(item))
                     retVal.Add((IScreenableAllergen)item);
               }
            }
         }

         // return the results
         return retVal.ToArray();
      }

      #endregion

      #region AHFSMonographSearch

      /// <summary>
      /// Gets all <see cref="AHFSMonograph"/> concepts that match the search term. This search uses the
      /// title text of the monographs.
      /// </summary>
      /// <param name="searchText">The search term to use.</param>
      /// <param name="searchFilter">The <see cref="SearchFilter"/> to apply to the search result. If null, it uses the
      /// <see cref="SearchFilter.GlobalSearchFilter"/> to search.</param>
      /// <param name="monographFilter">The <see cref="AHFSMonographFilter"/> to apply to the search result. If null, it uses the
      /// <see cref="AHFSMonographFilter.GlobalAHFSMonographFilter"/> to search, and if this was null then no
      /// filter will be applied to the search result.</param>
      /// <returns>An array of the <see cref="AHFSMonograph"/> concepts that match the given search
      /// term.</returns>
      /// <exception cref="BrimeDex.APIShared.GALRITIXApplicationException"></exception>
      public static AHFSMonograph[] AHFSMonographSearchByTitle(
          string searchText,
          SearchFilter searchFilter = null,
          AHFSMonographFilter monographFilter = null)
      {
         List<AHFSMonograph> retVal = new List<AHFSMonograph>();

         // validate data
         List<IUnivIDObject> rawFilteredSearchResult = new List<IUnivIDObject>();
         validateSearchText(searchText);
         SearchFilter filter = (searchFilter == null)
             ? SearchFilter.GlobalSearchFilter
             : searchFilter;
         AHFSMonographFilter mFilter = (monographFilter == null)
             ? AHFSMonographFilter.GlobalAHFSMonographFilter
             : monographFilter;

         // do the searching
         IUnivIDObject[] rawSearchResult = performStandardSearch(searchText, filter, AHFSMonograph.UnividType);
         if (rawSearchResult != null)
         {
            // filter the search results to ONLY contain what could be in the search result.
            // this is done in order to save the time of having to call FilterIUnivIDObject
            // on the entire list of AHFS Monographs.
            if (mFilter.AHFSMonographsToFilter.Count() > 0)
            {
               // Iterates backwards, so the filtered list comes out in reverse search order.
               for (int ctr = rawSearchResult.Count() - 1; ctr >= 0; ctr--)
               {
                  AHFSMonograph currentItem = (AHFSMonograph)rawSearchResult[ctr];
                  // add the item to the filtered result if it is specified in the list.
                  if (mFilter.AHFSMonographsToFilter.Contains(currentItem))
                     rawFilteredSearchResult.Add(currentItem);
               }
            }
            else
               rawFilteredSearchResult = new List<IUnivIDObject>(rawSearchResult);
         }

         // Runs even when rawSearchResult was null; the filter then receives an empty array.
         retVal = mFilter.FilterIUnivIDObjects(rawFilteredSearchResult.ToArray());

         // do the phonetic search, if necessary
         if (retVal.Count == 0)
         {
            rawSearchResult = performPhoneticSearch(searchText, filter, AHFSMonograph.UnividType);
            if (rawSearchResult != null)
            {
               // filter the search results to ONLY contain what could be in the search result.
               // this is done in order to save the time of having to call FilterIUnivIDObject
               // on the entire list of AHFS Monographs.
               if (mFilter.AHFSMonographsToFilter.Count() > 0)
               {
                  // Items from this phonetic pass are appended to the list from the standard pass.
                  // That list already held nothing that survived filtering, so the appended items
                  // decide the result.
                  for (int ctr = rawSearchResult.Count() - 1; ctr >= 0; ctr--)
                  {
                     AHFSMonograph currentItem = (AHFSMonograph)rawSearchResult[ctr];
                     // add the item to the filtered result if it is specified in the list.
                     if (mFilter.AHFSMonographsToFilter.Contains(currentItem))
                        rawFilteredSearchResult.Add(currentItem);
                  }
               }
               else
                  rawFilteredSearchResult = new List<IUnivIDObject>(rawSearchResult);
            }

            retVal = mFilter.FilterIUnivIDObjects(rawFilteredSearchResult.ToArray());
         }

         // return the results
         return retVal.ToArray();
      }

      #region AHFSMonographTextSearch

      /// <summary>
      /// Searches the AHFS Monographs where the selected search term was used in the text of the monographs. Note this
      /// may be a very time consuming process.
      /// </summary>
      /// <param name="searchTerm">The search term that will be looked for within the monographs.</param>
      /// <param name="searchType">.
      /// Contains: Searches for all monographs that have the search term anywhere within the monograph text.
      /// StartsWith: Searches for all monographs that contain the search term at the beginning of any text line. 
      /// Example (given term = 'Neoantigen'):
      ///     A 'Contains' search will match to:
      ///         Neoantigen
      ///         To the mother of Neoantigen
      ///     A 'StartsWith' search will match to:
      ///         Neoantigen
      ///         Neoantigen test.
      /// </param>
      /// <param name="itemsToFilter">An Array of AHFSMonograph objects to search through, i.e. a filtered list. If null, the entire
      /// AHFS Monograph set will be searched. This parameter ONLY improves performance when many monographs are filtered.</param>
      /// <param name="includeGeneralStatements">If false, will ignore any text within the general statements when searching</param>
      /// <param name="useCaseSensitive">Set TRUE to perform a case-sensitive text search.</param> 
      /// <returns>An array of the AHFSMonograph concepts that match to the selected search term.</returns>
      public static AHFSMonographSearchResult[] AHFSMonographTextSearch(string searchTerm, AHFSMonographSearchType searchType,
          AHFSMonograph[] itemsToFilter = null, bool includeGeneralStatements = true, bool useCaseSensitive = false)
      {
         List<AHFSMonographSearchResult> retVal = new List<AHFSMonographSearchResult>();
         List<AHFSMonograph> allAHFSMonographs = new List<AHFSMonograph>();
         XsltArgumentList xslParams = new XsltArgumentList();
         xslParams.AddParam("searchTerm", "", searchTerm);
         string caseSensitive = useCaseSensitive.ToString();
         xslParams.AddParam("caseSensitive", "", caseSensitive);
         // When no files match, itemsToFilter stays null or empty and the method returns an empty
         // array.
         if (itemsToFilter == null || itemsToFilter.Length == 0)
         {
            Regex rx;
            string basePath = Config.GetSetting("AHFSXMLRootDirectory");
            string[] files = Directory.GetFiles(basePath, "a??????.xml");
            if (useCaseSensitive)
            {
               rx = new Regex(String.Format("{0}", Regex.Escape(searchTerm)), RegexOptions.Compiled);
            }
            else
            {
               rx = new Regex(String.Format("{0}", Regex.Escape(searchTerm)), RegexOptions.IgnoreCase);
            }
            // Files are scanned in parallel with a plain regex on the raw XML as a cheap
            // pre-filter. Only files that match go on to the slower XSLT pass below, so the
            // pre-filter must never reject a file the XSLT would accept.
            Parallel.ForEach(files, (filename) =>
            {

               var str = File.ReadAllText(filename);
               if (rx.IsMatch(str))
               {
                  // The monograph ID is the file name, "a" plus six digits, without the "a" and ".xml".
                  AHFSMonograph ahfs = AHFSMonograph.GetInstance(Convert.ToInt32(Path.GetFileNameWithoutExtension(filename).Substring(1)));
                  if (ahfs != null)
                  {
                     // List<T> is not thread-safe, so every add from the parallel body must hold
                     // this lock.
                     lock (allAHFSMonographs)
                     {
                        allAHFSMonographs.Add(ahfs);
                     }
                  }
               }
            });

            if (allAHFSMonographs.Count > 0)
            {
               itemsToFilter = allAHFSMonographs.ToArray();
            }
         }
         if (itemsToFilter != null && itemsToFilter.Length != 0)
         {
            // use Parallel.ForEach from TPL to get speed.
            Parallel.ForEach(itemsToFilter, (it) =>
            {
               AHFSMonographSearchResult foundMonograph = null;
               if (it != null)
               {
                  foundMonograph = FindAHFSMonGraphBySearchTerm(xslParams, searchType, it, includeGeneralStatements);
               }

               if (foundMonograph != null)
               {
                  // Same lock rule as above. Results arrive in completion order, so the returned
                  // array has no stable ordering.
                  lock (retVal)
                  {
                     retVal.Add(foundMonograph);
                  }
               }
            });
         }

         return retVal.ToArray();

      }

      #region FindAHFSMonGraphBySearchTerm

      /// <summary>
      /// Utilise the XsltArgumentList to find out if the required string is found within the AHFS Monograph XML data
      /// </summary>
      /// <param name="xslParams">XsltArgumentList containing the required search term and if the search is case-sensitive or not</param>
      /// <param name="searchType">String containing desired SearchType i.e. "Contains" or "StartsWith"</param>
      /// <param name="item">AHFS Monograph object upon which to search</param>
      /// <param name="includeGeneralStatements">Boolean to determine whether to search the AHFS Monograph General Statements.</param>
      /// <returns>AHFS Monograph</returns>
      private static AHFSMonographSearchResult FindAHFSMonGraphBySearchTerm(XsltArgumentList xslParams, AHFSMonographSearchType searchType,
          AHFSMonograph item, bool includeGeneralStatements = true)
      {
         StringWriter swXSL = new StringWriter();
         string xslSearchResult = null;

         // The XSLT runs on the tag-stripped plain-text copy, but section lookups below use the
         // original MonographXML. The sectionID values the stylesheet emits must therefore exist
         // as sect-id attributes in the original.
         XmlDocument xdAHFSMonograph = item.transformRemoveTagsPlainText(item.MonographXML, true);

         if (searchType == AHFSMonographSearchType.Contains)
         {
            string styleSheetName = string.Empty;
            if (includeGeneralStatements)
            {
               styleSheetName = "ahfs_search_contains.xslt";
            }
            else
            {
               styleSheetName = "ahfs_search_contains_no_gs.xslt";
            }
            using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream("BrimeDex.DIF4.Core.src.BrimeDex.DIF4.Core.XSL." + styleSheetName))
            using (XmlReader xr = XmlReader.Create(s))
            {
               XslCompiledTransform xslTransform = new XslCompiledTransform();
               xslTransform.Load(xr);
               xslTransform.Transform(xdAHFSMonograph, xslParams, swXSL);
            }

            // If the transform output is not well-formed XML, this monograph is treated as having
            // no match instead of failing the whole parallel search.
            try
            {
               XmlDocument xDoc = new XmlDocument();
               xDoc.LoadXml(swXSL.ToString());
               xslSearchResult = swXSL.ToString();
            }
            catch
            {
               return null;
            }

            XmlDocument resultXML = new XmlDocument();
            resultXML.LoadXml(xslSearchResult);
            List<AHFSMonographSearchResultItem> rvs = new List<AHFSMonographSearchResultItem>();
            foreach (XmlNode resultNode in resultXML.GetElementsByTagName("Result"))
            {
               Dictionary<XmlNode, XmlNode> pathToSection = new Dictionary<XmlNode, XmlNode>();
               bool foundTopLevel = false;
               XmlNode currentNode = null;
               string sectNameToMatch = resultNode.Attributes.GetNamedItem("section").Value.ToString();
               string sectIDToMatch = resultNode.Attributes.GetNamedItem("sectionID").Value.ToString();
               // The section ID from the stylesheet goes straight into the XPath literal. An ID
               // that contains a single quote would break the expression.
               currentNode = item.MonographXML.SelectSingleNode("//*[@sect-id='" + sectIDToMatch + "']");

               // Walks up from the matched section until the parent has no sect-id. The dictionary
               // ends up ordered from innermost to top level, and the code depends on that
               // insertion order through ElementAt.
               while (!foundTopLevel)
               {
                  XmlNode parent = currentNode.ParentNode;
                  if (parent != null && parent.Attributes.GetNamedItem("sect-id") != null)
                  {
                     pathToSection.Add(currentNode, parent);
                     currentNode = parent;
                  }
                  else
                  {
                     pathToSection.Add(currentNode, null);
                     foundTopLevel = true;
                  }
               }
               // The last entry is the top-level section. The loop below then steps back toward
               // the matched node, building each child section with its parent chain, until the
               // section name equals the one reported by the stylesheet. If no name matches, the
               // index goes below zero and ElementAt throws.
               int currentPathIndex = pathToSection.Count - 1;
               KeyValuePair<XmlNode, XmlNode> topLevelSectionPath = pathToSection.ElementAt(currentPathIndex);
               AHFSMonographSection currentSec = new AHFSMonographSection(topLevelSectionPath.Key, item.ID.IDAsInt, null);

               while (currentSec.SectionName != sectNameToMatch)
               {
                  currentPathIndex--;
                  topLevelSectionPath = pathToSection.ElementAt(currentPathIndex);
                  currentSec = new AHFSMonographSection(topLevelSectionPath.Key, item.ID.IDAsInt, currentSec);
               }

               AHFSMonographSearchResultItem rvscResultItem = new AHFSMonographSearchResultItem(resultNode.InnerText, currentSec);
               rvs.Add(rvscResultItem);
            }
            if (rvs.Count > 0)
            {
               // A monograph is returned only when at least one Result element was produced.
               // Otherwise the method falls through and returns null.
               return new AHFSMonographSearchResult(item.ID.ID, item.Title, rvs.ToArray(), xslParams.GetParam("searchTerm", "").ToString());
            }
         }
         else if (searchType == AHFSMonographSearchType.StartsWith)
         {
            string styleSheetName = string.Empty;
            if (includeGeneralStatements)
            {
               styleSheetName = "ahfs_search_startswith.xslt";
            }
            else
            {
               styleSheetName = "ahfs_search_startswith_no_gs.xslt";
            }

            using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream("BrimeDex.DIF4.Core.src.BrimeDex.DIF4.Core.XSL." + styleSheetName))
            using (XmlReader xr = XmlReader.Create(s))
            {
               XslCompiledTransform xslTransform = new XslCompiledTransform();
               xslTransform.Load(xr);
               xslTransform.Transform(xdAHFSMonograph, xslParams, swXSL);
            }

            try
            {
               XmlDocument xDoc = new XmlDocument();
               xDoc.LoadXml(swXSL.ToString());
               xslSearchResult = swXSL.ToString();
            }
            catch
            {
               return null;
            }

            XmlDocument resultXML = new XmlDocument();
            resultXML.LoadXml(xslSearchResult);
            List<AHFSMonographSearchResultItem> rvs = new List<AHFSMonographSearchResultItem>();
            foreach (XmlNode resultNode in resultXML.GetElementsByTagName("Result"))
            {
               Dictionary<XmlNode, XmlNode> pathToSection = new Dictionary<XmlNode, XmlNode>();
               bool foundTopLevel = false;
               XmlNode currentNode = resultNode;
               string sectNameToMatch = resultNode.Attributes.GetNamedItem("section").Value.ToString();
               string sectIDToMatch = resultNode.Attributes.GetNamedItem("sectionID").Value.ToString();
               // Overwrites the resultNode assignment above, so the walk always starts from the
               // monograph's own section node.
               currentNode = item.MonographXML.SelectSingleNode("//*[@sect-id='" + sectIDToMatch + "']");

               while (!foundTopLevel)
               {
                  XmlNode parent = currentNode.ParentNode;
                  if (parent != null && parent.Attributes.GetNamedItem("sect-id") != null)
                  {
                     pathToSection.Add(currentNode, parent);
                     currentNode = parent;
                  }
                  else
                  {
                     pathToSection.Add(currentNode, null);
                     foundTopLevel = true;
                  }
               }
               // Same innermost-to-top reconstruction as the Contains branch; an unmatched section
               // name throws here as well.
               int currentPathIndex = pathToSection.Count - 1;
               KeyValuePair<XmlNode, XmlNode> topLevelSectionPath = pathToSection.ElementAt(currentPathIndex);
               AHFSMonographSection currentSec = new AHFSMonographSection(topLevelSectionPath.Key, item.ID.IDAsInt, null);

               while (currentSec.SectionName != sectNameToMatch)
               {
                  currentPathIndex--;
                  topLevelSectionPath = pathToSection.ElementAt(currentPathIndex);
                  currentSec = new AHFSMonographSection(topLevelSectionPath.Key, item.ID.IDAsInt, currentSec);
               }

               AHFSMonographSearchResultItem rvscResultItem = new AHFSMonographSearchResultItem(resultNode.InnerText, currentSec);
               rvs.Add(rvscResultItem);
            }
            if (rvs.Count > 0)
            {
               return new AHFSMonographSearchResult(item.ID.ID, item.Title, rvs.ToArray(), xslParams.GetParam("searchTerm", "").ToString());
            }
         }
         return null;

      }

      #endregion

      #endregion

      #endregion

      #region ClassificationSearch

      /// <summary>
      /// Gets all <see cref="Classification"/> concepts that match a single search term.
      /// </summary>
      /// <param name="searchText">The search term to use.</param>
      /// <param name="searchFilter">The <see cref="SearchFilter"/> to apply to the search result. If null, it uses the
      /// <see cref="SearchFilter.GlobalSearchFilter"/> to search.</param>
      /// <param name="classFilter">The <see cref="ClassificationFilter"/> to apply to the search result. If null, it uses the
      /// <see cref="ClassificationFilter.GlobalClassificationFilter"/> to search, and if this was null then no
      /// filter will be applied to the search result.</param>
      /// <returns>An array of the <see cref="Classification"/> concepts that match the given search term.</returns>
      public static Classification[] ClassificationSearch(string searchText,
                                                          SearchFilter searchFilter = null,
                                                          ClassificationFilter classFilter = null)
      {
         List<Classification> retVal = new List<Classification>();

         // validate data
         validateSearchText(searchText);
         SearchFilter filter = (searchFilter == null)
             ? SearchFilter.GlobalSearchFilter
             : searchFilter;
         ClassificationFilter cFilter = (classFilter == null)
             ? ClassificationFilter.GlobalClassificationFilter
             : classFilter;

         // do the searching
         IUnivIDObject[] rawSearchResult = performStandardSearch(searchText, filter, Classification.UnividType);

         // filter the search results
         retVal = cFilter.FilterIUnivIDObjects(rawSearchResult);

         // do the phonetic search, if necessary
         if (retVal.Count == 0)
         {
            rawSearchResult = performPhoneticSearch(searchText, filter, Classification.UnividType);
            retVal = cFilter.FilterIUnivIDObjects(rawSearchResult);
         }

         // return the results
         return retVal.ToArray();
      }

      #endregion

      #region ClassificationsGet...

      /// <summary>
      /// Returns all of the Concepts at the specified classification level.
      /// </summary>
      /// <param name="classificationTypes">The classification types to get concepts for.</param>
      /// <param name="level">The level in the taxonomy to get concepts for.</param>
      /// <returns>An array of all Classification Concepts at the specified level.</returns>
      public static Classification[] ClassificationsGetLevel(List<ClassificationTypeCode> classificationTypes, int level)
      {
         List<Classification> retVal = new List<Classification>();

         DataConnectionSQLParameter levelParam = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1",
                                                                                  DbType.Int32,
                                                                                  level);

         using (DataTable result = DataConnectionDIF4.GetInstance().ExecuteSQL("Classification_GetLevel", levelParam))
         {
            foreach (DataRow theRow in result.Rows)
            {
               if (classificationTypes.Contains(ClassificationTypeCode.GetInstance(Utils.GetString(theRow, 3))))
               {
                  retVal.Add(Classification.GetInstance(Utils.GetString(theRow, 0)));
               }
            }
         }

         return retVal.ToArray();
      }

      /// <summary>
      /// Returns all of the top level Concepts.
      /// </summary>
      /// <param name="classificationTypes">The classification types to get concepts for.</param>
      /// <returns>An array of all top level Classification Concepts.</returns>
      public static Classification[] ClassificationsLoadTop(List<ClassificationTypeCode> classificationTypes)
      {
         List<Classification> retVal = new List<Classification>();

         using (DataTable result = DataConnectionDIF4.GetInstance().ExecuteSQL("Classification_GetTop"))
         {
            foreach (DataRow theRow in result.Rows)
            {
               if (classificationTypes.Contains(ClassificationTypeCode.GetInstance(Utils.GetString(theRow, 3))))
               {
                  retVal.Add(Classification.GetInstance(Utils.GetString(theRow, 0)));
               }
            }
         }

         return retVal.ToArray();
      }

      /// <summary>
      /// Returns the maximum depth of the taxonomy for a given Classification Type Code. 
      /// </summary>
      /// <param name="classificationType">The classification type to get the max depth of.</param>
      /// <returns>The maximum depth of the taxonomy for the given classification type.</returns>
      public static int ClassificationsGetMaximumDepth(ClassificationTypeCode classificationType)
      {
         int retVal = 0;

         DataConnectionSQLParameter typeCodeParam = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1",
                                                                                     DbType.String,
                                                                                     classificationType.CodeValue.ToString());

         using (DataTable result = DataConnectionDIF4.GetInstance().ExecuteSQL("Classification_GetMaxDepth", typeCodeParam))
         {
            if (result.Rows.Count > 0)
            {
               retVal = Utils.GetInt32(result.Rows[0], 0);
            }
         }

         return retVal;
      }

      #endregion ClassificationsGet...

      #region DispensableDrugSearch

      /// <summary>
      /// Search for dispensable drugs that match the search term.
      /// </summary>
      /// <param name="searchText">The search term to search against.</param>
      /// <param name="searchFilter">The search filter.</param>
      /// <param name="drugFilter">The drug filter.</param>
      /// <returns>An array of matching dispensable drugs.</returns>
      public static DispensableDrug[] DispensableDrugSearch(string searchText, SearchFilter searchFilter = null, DispensableDrugFilter drugFilter = null)
      {
         // validate data
         List<DispensableDrug> retVal = new List<DispensableDrug>();
         validateSearchText(searchText);
         SearchFilter sFilter = (searchFilter == null)
             ? SearchFilter.GlobalSearchFilter
             : searchFilter;
         DispensableDrugFilter dFilter = (drugFilter == null)
             ? DispensableDrugFilter.GlobalDispensableDrugFilter
             : drugFilter;

         // Mutates the caller's filter, or the shared global filter. Active status is added
         // permanently and stays in effect for every later search that uses that filter.
         if (!dFilter.StatusCodes.Contains(StatusCodeDrug.Active))
         {
            dFilter.StatusCodes.Add(StatusCodeDrug.Active);
         }

         SearchableText searchableText = new SearchableText(searchText);
         IUnivIDObject[] rawSearchResult = DispensableDrug.UnividTypeExtended.Search(searchableText, sFilter, dFilter);

         // With PhoneticOnly the standard branch is skipped, so retVal stays empty and the
         // phonetic search always runs.
         if (rawSearchResult != null && !sFilter.PhoneticSearch.Equals(PhoneticSearch.PhoneticOnly))
         {
            // Extended properties are pre-loaded in bulk before filtering, because the filter
            // reads them per item.
            PreFetchExtendedPropertyLoader.PreFetchExtendedProperties(rawSearchResult.ToList(), "DispensableDrug_PreFetchExtendedProperties", 5, true);
            retVal = dFilter.FilterIUnivIDObjects(rawSearchResult);
         }

         if (retVal.Count == 0 && !sFilter.PhoneticSearch.Equals(PhoneticSearch.NoPhonetic))
         {
            rawSearchResult = DispensableDrug.UnividTypeExtended.SearchPhonetic(new Metaphone(searchText), sFilter, dFilter);

            if (rawSearchResult != null)
            {
               PreFetchExtendedPropertyLoader.PreFetchExtendedProperties(rawSearchResult.ToList(), "DispensableDrug_PreFetchExtendedProperties", 5, true);
               retVal = dFilter.FilterIUnivIDObjects(rawSearchResult);
            }

            // This runs after the null check, so a null phonetic result still reaches the filter.
            retVal = dFilter.FilterIUnivIDObjects(rawSearchResult);
         }

         // return the results
         return retVal.ToArray();
      }

      #endregion DispensableDrugSearch

      #region GetMedicalConditions

      /**************
       *  This method is a seearch for extended vocabularies, given search terms and a filter for a vocab type.
       * NOTE: This search is not associated with the MedConditionVocab search with GALRITIX Vocab (search that returns mvs, or medical vocab strings)
       * it's an galritix object search
       * **************/
      /// <summary>
      /// Returns an array of MedicalCondition objects that match the medical condition search.
      /// </summary>
      /// <param name="searchText">The term to search against.</param>
      /// <param name="searchFilter">The search filter.</param>
      /// <param name="medicalConditionFilter">The medical condition filter.</param>
      /// <returns>An array of MedicalConditions that contain matching MedicalCondition objects.</returns>
      /// <exception cref="System.ArgumentNullException">IncludeSynonymSearch is only valid for DXID and FDBDX MedicalConditionIdTypes</exception>
      public static MedicalCondition[] MedicalConditionSearch(string searchText, SearchFilter searchFilter = null, MedicalConditionFilter medicalConditionFilter = null)
      {
         // validate data
         List<MedicalCondition> retVal = new List<MedicalCondition>();
         validateSearchText(searchText);
         SearchFilter sFilter = (searchFilter == null)
             ? SearchFilter.GlobalSearchFilter
             : searchFilter;
         medicalConditionFilter = (medicalConditionFilter == null)
             ? MedicalConditionFilter.GlobalMedicalConditionFilter
             : medicalConditionFilter;

         // Synonym search is refused for external vocabularies. The exception type is
         // ArgumentNullException even though no argument is null.
         if (medicalConditionFilter.IncludeSynonymSearch
                 && !medicalConditionFilter.MedicalConditionIDType.Equals(MedicalConditionIDType.DXID)
                 && !medicalConditionFilter.MedicalConditionIDType.Equals(MedicalConditionIDType.FDBDX))
         {
            throw new ArgumentNullException("IncludeSynonymSearch is only valid for DXID and FDBDX MedicalConditionIdTypes");
         }

         // do the searching
         SearchableText sText = new SearchableText(searchText);
         if (!sFilter.PhoneticSearch.Equals(PhoneticSearch.PhoneticOnly))
         {
            IUnivIDObject[] rawSearchResult = MedicalCondition.UnividTypeExtended.Search(sText, sFilter, medicalConditionFilter);
            // Standard and phonetic results are accumulated. Under PhoneticOnly only the phonetic
            // pass contributes; under AfterEmpty the phonetic pass runs only when the standard
            // pass found nothing.
            retVal.AddRange(MedicalCondition.toTypedList(rawSearchResult.ToList()));
         }

         // do the phonetic search(s), if necessary
         if (!sFilter.PhoneticSearch.Equals(PhoneticSearch.NoPhonetic))
         {
            // if there are no matches for the given search, OR the search is phonetic only
            if ((retVal.Count == 0 && sFilter.PhoneticSearch.Equals(PhoneticSearch.AfterEmpty))
               || sFilter.PhoneticSearch.Equals(PhoneticSearch.PhoneticOnly))
            {
               IUnivIDObject[] rawSearchResult = MedicalCondition.UnividTypeExtended.SearchPhonetic(new Metaphone(searchText), sFilter, medicalConditionFilter);
               retVal.AddRange(MedicalCondition.toTypedList(rawSearchResult.ToList()));
            }
         }

         // remove either blanks (i.e. there were no results, so there's a blank in the array)
         // OR all of the entries that were filtered out above.
         if (medicalConditionFilter != null)
            retVal = medicalConditionFilter.FilterIUnivIDObjects(retVal);

         // return the results
         return retVal.ToArray();
      }

      /*************
       *  This method is a search for the crosswalk between medical condition ids.
       * **************/
      /// <summary>
      /// Converts one type of medical condition concept to another.
      /// </summary>
      /// <param name="id">The string ID portion of the medical conditon.</param>
      /// <param name="idType">The MedicalConditionIDType of the incoming id.</param>
      /// <param name="returnType">The MedicalConditionIDType to convert to.</param>
      /// <returns></returns>
      public static MedicalCondition[] MedicalConditionsXRef(string id, MedicalConditionIDType idType, MedicalConditionIDType returnType)
      {
         List<MedicalCondition> retVal = new List<MedicalCondition>();

         // Converting a type to itself, or converting to FDBDX, yields an empty result.
         if (idType.Equals(returnType))
         {
            return retVal.ToArray();
         }

         if (returnType == MedicalConditionIDType.FDBDX)
         {
            return retVal.ToArray();
         }

         // DXID to an external type: a single lookup. If returnType is also DXID, the early exit
         // above has already returned.
         if (idType == MedicalConditionIDType.DXID)
         {
            // this is the very easy case
            retVal = getExternalVocabForDXID(id, returnType);
         }



         // External or FDBDX to DXID. Results are appended after any earlier entries, and the ID
         // is upper-cased to match stored codes.
         if (returnType == MedicalConditionIDType.DXID)
         {
            List<DataConnectionSQLParameter> parameters = new List<DataConnectionSQLParameter>()
            {
                new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1",
                                                                                 DbType.String,
                                                                                 id.ToUpper()),
                 new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2",
                                                                                 DbType.String,
                                                                                 idType.CodeValue),
            };

            using (DataTable medicalConditions = DataConnectionDIF4.GetInstance().ExecuteSQL("MedCondXRef_EXT_DXID", parameters))
            {
               foreach (DataRow condRow in medicalConditions.Rows)
               {
                  retVal.Add(MedicalCondition.GetInstance(Utils.GetString(condRow, 0), MedicalConditionIDType.DXID));
               }
            }
         }

         // Direct external-to-external mapping is not offered: any results gathered so far are
         // discarded.
         if(isExternalType(idType) && isExternalType(returnType))
         {
            retVal = new List<MedicalCondition>();
         }

         // FDBDX to DXID also satisfied the generic query above with idType FDBDX. Rows from both
         // queries are kept, so duplicates are possible.
         if (idType == MedicalConditionIDType.FDBDX && returnType == MedicalConditionIDType.DXID)
         {
            DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1",
                                                                                 DbType.String,
                                                                                 id.ToUpper());

            using (DataTable medicalConditions = DataConnectionDIF4.GetInstance().ExecuteSQL("MedCondXRef_FDBDX_DXID", par1))
            {
               foreach (DataRow condRow in medicalConditions.Rows)
               {
                  retVal.Add(MedicalCondition.GetInstance(Utils.GetString(condRow, 0), MedicalConditionIDType.DXID));
               }
            }
         }

         // return the results
         return retVal.ToArray();
      }



      /// <summary>
      /// Returns a list of the external vocabulary ids.
      /// </summary>
      /// <param name="id">The string id.</param>
      /// <param name="idType">Type of the id.</param>
      /// <returns></returns>
      private static List<String> getDXIDsForExternalVocab(string id, MedicalConditionIDType idType)
      {
         List<String> retVal = new List<String>();

         List<DataConnectionSQLParameter> parameters = new List<DataConnectionSQLParameter>()
         {
             new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1",
                                                                                 DbType.String,
                                                                                 id),
                 new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2",
                                                                                 DbType.String,
                                                                                 idType.CodeValue),
         };

         using (DataTable medicalConditions = DataConnectionDIF4.GetInstance().ExecuteSQL("MedCondXRef_EXT_DXID", parameters))
         {
            foreach (DataRow condRow in medicalConditions.Rows)
            {
               retVal.Add(Utils.GetString(condRow, 0));
            }
         }

         return retVal;
      }

      private static bool isExternalType(MedicalConditionIDType typ)
      {
         if (typ == MedicalConditionIDType.DXID || typ == MedicalConditionIDType.FDBDX)
         {
            return false;
         }
         return true;
      }

      private static List<MedicalCondition> getExternalVocabForDXID(string dxid, MedicalConditionIDType type)
      {
         List<MedicalCondition> retVal = new List<MedicalCondition>();

         List<DataConnectionSQLParameter> mcParams = new List<DataConnectionSQLParameter>()
         {
             new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1",
                                                                                 DbType.Int32,
                                                                                 Convert.ToInt32(dxid)),
             new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2",
                                                                                 DbType.String,
                                                                                 type.CodeValue)
         };
         using (DataTable extVocabIDs = DataConnectionDIF4.GetInstance().ExecuteSQL("MedCondXRef_DXID_EXT", mcParams))
         {
            foreach (DataRow ext in extVocabIDs.Rows)
            {
               retVal.Add(MedicalCondition.GetInstance(Utils.GetString(ext, 0), MedicalConditionIDType.GetInstance(Utils.GetString(ext, 1))));
            }
         }
         return retVal;
      }

      #endregion

      #region PackagedDrugSearch

      /// <summary>
      /// Search for packaged drugs that match the search term.
      /// </summary>
      /// <param name="searchText">The search term to search against.</param>
      /// <param name="searchFilter">The search filter.</param>
      /// <param name="drugFilter">The drug filter.</param>
      /// <returns>An array of matching packaged drugs.</returns>
      public static PackagedDrug[] PackagedDrugSearch(string searchText, SearchFilter searchFilter = null, PackagedDrugFilter drugFilter = null)
      {
         // validate data
         List<PackagedDrug> retVal = new List<PackagedDrug>();
         validateSearchText(searchText);
         SearchFilter filter = (searchFilter == null)
             ? SearchFilter.GlobalSearchFilter
             : searchFilter;
         PackagedDrugFilter pFilter = (drugFilter == null)
             ? PackagedDrugFilter.GlobalPackagedDrugFilter
             : drugFilter;

         // do the searching
         IUnivIDObject[] rawSearchResult = performStandardSearch(searchText, filter, PackagedDrug.UnividType);

         // make sure that there was a result, then pre-load the extended properties
         if (rawSearchResult != null)
         {
            PreFetchExtendedPropertyLoader.PreFetchExtendedProperties(rawSearchResult.ToList(), "PackagedDrug_PreFetchExtendedProperties", 5, false);
            // filter the search results
            retVal = pFilter.FilterIUnivIDObjects(rawSearchResult);
         }

         // do the phonetic search, if necessary
         if (retVal.Count == 0)
         {
            rawSearchResult = performPhoneticSearch(searchText, filter, PackagedDrug.UnividType);
            if (rawSearchResult != null)
            {
               PreFetchExtendedPropertyLoader.PreFetchExtendedProperties(rawSearchResult.ToList(), "PackagedDrug_PreFetchExtendedProperties", 5, false);
               // filter the search results
               retVal = pFilter.FilterIUnivIDObjects(rawSearchResult);
            }
         }

         // return the results
         return retVal.ToArray();
      }

      #endregion PackagedDrugSearch

      #region BiosimilarDrugSearch

      /// <summary>
      /// Search for biosimilar drug relationships that match the specified search term, filter, and biosimilar relationship types.
      /// </summary>
      /// <param name="searchText">The search term to search against.</param>
      /// <param name="searchFilter">The search filter.</param>
      /// <param name="drugFilter">The drug filter.</param>
      /// <param name="biosimilarRelationshipTypeCodes">A list of specific biosimilar relationship types to return. All are returned if null.</param>
      /// <param name="biosimilarApplicationTypeCodes">A list of specific biosimilar application relationship types to return. All are returned if null.</param>
      /// <returns>And array of matching biosimilar drug links.</returns>
      public static BiosimilarDrugLink[] BiosimilarDrugSearch(string searchText, SearchFilter searchFilter = null, PackagedDrugFilter drugFilter = null,
                                                      List<BiosimilarRelationshipTypeCode> biosimilarRelationshipTypeCodes = null, List<BiosimilarApplicationTypeCode> biosimilarApplicationTypeCodes = null)
      {
         var retVal = new List<BiosimilarDrugLink>();

         foreach (var instance in PackagedDrugSearch(searchText, searchFilter, drugFilter))
         {
            foreach (var biosimilarDrugLink in instance.GetBiosimilarDrugLinks(biosimilarRelationshipTypeCodes, biosimilarApplicationTypeCodes))
            {
               retVal.Add(biosimilarDrugLink);
            }
         }

         return retVal.ToArray();
      }

      #endregion BiosimilarDrugSearch

      #region PackagedDrugNDCSearch

      /// <summary>
      /// Gets all <see cref="PackagedDrug"/> concepts whose NDCs start with the given search term. 
      /// If the given partial is numeric (e.g. only an '8'),  
      /// all PackagedDrugs whose NDCs have all numerics in the related PackageSegment.LabelerCode will be returned. Likewise,
      /// if the partial is non-numeric all PackagedDrugs whose NDCs have all non-numerics will be returned.
      /// </summary>
      /// <param name="partialNDC">The search term to use.</param>
      /// <param name="drugFilter">The <see cref="PackagedDrugFilter"/> to apply to the search result. If null, it uses the
      /// <see cref="PackagedDrugFilter.GlobalPackagedDrugFilter"/> to search, and if that was null then no
      /// filter will be applied to the search result.</param>
      /// <returns>An array of the <see cref="PackagedDrug"/> concepts that match the given search term.</returns>
      public static PackagedDrug[] NDCSearch(string partialNDC, PackagedDrugFilter drugFilter = null)
      {
         return global::BrimeDex.DIF4.Core.NDCSearch.Search(partialNDC, drugFilter);
      }

      #endregion PackagedDrugNDCSearch

      #region DispensableGenericDrugSearch

      /**
       * For dispensable generic
       * */

      /// <summary>
      /// Gets all <see cref="DispensableGeneric"/> concepts that match a single search term.
      /// </summary>
      /// <param name="searchText">The search term to use.</param>
      /// <param name="searchFilter">The <see cref="SearchFilter"/> to apply to the search result. If null, it uses the
      /// <see cref="SearchFilter.GlobalSearchFilter"/> to search.</param>
      /// <param name="drugFilter">The <see cref="DispensableGenericDrugFilter"/> to apply to the search result. If null, it uses the
      /// <see cref="GenericDrugFilter.GlobalGenericDrugFilter"/> to search, and if that was null then no
      /// filter will be applied to the search result.</param>
      /// <returns>An array of the <see cref="DispensableGeneric"/> concepts that match the given search term.</returns>
      /// <exception cref="ArgumentException"></exception>
      public static DispensableGeneric[] DispensableGenericDrugSearch(string searchText,
                                                             SearchFilter searchFilter = null,
                                                             DispensableGenericDrugFilter drugFilter = null)
      {
         List<DispensableGeneric> retVal = new List<DispensableGeneric>();

         // validate data
         validateSearchText(searchText);
         SearchFilter filter = (searchFilter == null)
             ? SearchFilter.GlobalSearchFilter
             : searchFilter;
         DispensableGenericDrugFilter gFilter = (drugFilter == null)
                     ? DispensableGenericDrugFilter.GlobalDispensableGenericDrugFilter
                     : drugFilter;

         // do the searching
         IUnivIDObject[] rawSearchResult = performStandardSearch(searchText, filter, DispensableGeneric.UnividType);

         // filter the sarch results
         retVal = gFilter.FilterIUnivIDObjects(rawSearchResult);

         // do the phonetic search, if necessary
         if (retVal.Count == 0)
         {
            rawSearchResult = performPhoneticSearch(searchText, filter, DispensableGeneric.UnividType);
            retVal = gFilter.FilterIUnivIDObjects(rawSearchResult);
         }

         // return the results
         return retVal.ToArray();
      }

      #endregion DispensableGenericDrugSearch

      #region DrugNameSearch

      /// <summary>
      /// Gets all <see cref="DrugName"/> concepts that match a single search term.
      /// </summary>
      /// <param name="searchText">The search term to use.</param>
      /// <param name="searchFilter">The <see cref="SearchFilter"/> to apply to the search result. If null, it uses the
      /// <see cref="SearchFilter.GlobalSearchFilter"/> to search.</param>
      /// <param name="drugFilter">The <see cref="DrugNameFilter"/> to apply to the search result. If null, it uses the
      /// <see cref="DrugNameFilter.GlobalDrugNameFilter"/> to search, and if that was null then no
      /// filter will be applied to the search result.</param>
      /// <returns>An array of the <see cref="DrugName"/> concepts that match the given search term.</returns>
      /// <exception cref="ArgumentException">Search must be 3 or more characters!</exception>
      public static DrugName[] DrugNameSearch(string searchText, SearchFilter searchFilter = null, DrugNameFilter drugFilter = null)
      {
         List<DrugName> retVal = new List<DrugName>();

         // validate data
         validateSearchText(searchText);
         SearchFilter filter = (searchFilter == null)
             ? SearchFilter.GlobalSearchFilter
             : searchFilter;
         DrugNameFilter dFilter = (drugFilter == null)
                     ? DrugNameFilter.GlobalDrugNameFilter
                     : drugFilter;

         if (!dFilter.StatusCodes.Contains(StatusCodeDrug.Active))
         {
            dFilter.StatusCodes.Add(StatusCodeDrug.Active);
         }

         // do the searching
         IUnivIDObject[] rawSearchResult = performStandardSearch(searchText, filter, DrugName.UnividType);

         // filter the results
         retVal = dFilter.FilterIUnivIDObjects(rawSearchResult);

         // do the phonetic search, if necessary
         if (retVal.Count == 0)
         {
            rawSearchResult = performPhoneticSearch(searchText, filter, DrugName.UnividType);
            retVal = dFilter.FilterIUnivIDObjects(rawSearchResult);
         }

         // return the results
         return retVal.ToArray();
      }

      #endregion DrugNameSearch

      #region ExternalVocabularySearch

      /****
       * For External Vocabulary 
       * **/
      /// <summary>
      /// Gets all <see cref="ExternalVocabulary"/> concepts that match a single search term.
      /// </summary>
      /// <param name="searchText">The search term to use.</param>
      /// <param name="includeNonAssociated">Whether or not to include Non-GALRITIX Associated Vocabularies in the search.</param>
      /// <param name="searchFilter">The <see cref="SearchFilter"/> to apply to the search result. If null, it uses the
      /// <see cref="SearchFilter.GlobalSearchFilter"/> to search.</param>
      /// <param name="vocabFilter">The <see cref="ExternalVocabularyFilter"/> to apply to the search result. If null, it uses the
      /// <see cref="ExternalVocabularyFilter.GlobalExternalVocabularyFilter"/> to search, and if that was null then no
      /// filter will be applied to the search result.</param>
      /// <returns>An array of the <see cref="ExternalVocabulary"/> concepts that match the given search term.</returns>
      /// <exception cref="ArgumentNullException">Must specify a non-empty, non-null searchText</exception>
      public static ExternalVocabulary[] ExternalVocabularySearch(string searchText, bool includeNonAssociated, SearchFilter searchFilter = null,
                                                                           ExternalVocabularyFilter vocabFilter = null)
      {
         List<ExternalVocabulary> retVal = new List<ExternalVocabulary>();

         // validate data
         validateSearchText(searchText);
         SearchFilter filter = null;
         if (searchFilter == null)
         {
            // Phonetics don't work on external vocab search
            filter = new SearchFilter();
            filter.SearchMethod = SearchFilter.GlobalSearchFilter.SearchMethod;
            filter.PhoneticSearch = PhoneticSearch.NoPhonetic;
         }
         else
         {
            filter = searchFilter;
         }


         ExternalVocabularyFilter vFilter = (vocabFilter == null)
             ? ExternalVocabularyFilter.GlobalExternalVocabularyFilter
             : vocabFilter;

         // do the searching
         IUnivIDObject[] rawSearchResult = performStandardSearch(searchText, filter, ExternalVocabularyGALRITIXAssociated.UnividType);

         // filter the results
         retVal = vFilter.FilterIUnivIDObjects(rawSearchResult);

         // do the non-GALRITIX-Associated search, if necessary
         if (includeNonAssociated)
         {
            rawSearchResult = performStandardSearch(searchText, filter, ExternalVocabularyNonGALRITIXAssociated.UnividType);
            // Non-associated matches are appended. A non-empty result here also suppresses the
            // phonetic pass below.
            retVal.AddRange(vFilter.FilterIUnivIDObjects(rawSearchResult));
         }

         // do the phonetic search, if necessary
         if (retVal.Count == 0)
         {
            // Both the associated and the non-associated phonetic passes run only when every
            // standard result was empty.
            rawSearchResult = performPhoneticSearch(searchText, filter, ExternalVocabularyGALRITIXAssociated.UnividType);
            retVal = vFilter.FilterIUnivIDObjects(rawSearchResult);

            if (includeNonAssociated)
            {
               rawSearchResult = performPhoneticSearch(searchText, filter, ExternalVocabularyNonGALRITIXAssociated.UnividType);
               retVal.AddRange(vFilter.FilterIUnivIDObjects(rawSearchResult));
            }
         }

         // return the results
         return retVal.ToArray();
      }

      public static ExternalVocabularyGALRITIXAssociated ExternalVocabularySearchWithinCategory(string extVocabID,
                                                                                                  ExternalVocabularyCategory category)
      {
         if (category == null)
         {
            throw new ArgumentNullException("Category may not be null and must be a valid External Vocabulary Category");
         }

         List<ExternalVocabulary> retVal = new List<ExternalVocabulary>();

         // validate data
         validateSearchText(extVocabID);
         ExternalVocabularyGALRITIXAssociated retInstance = null;

         // do the searching in the Category - no need for filters
         foreach (ExternalVocabularyTypeCode vocabType in category.ExternalVocabularyTypes)
         {
            retInstance = ExternalVocabularyGALRITIXAssociated.GetInstance(extVocabID, vocabType);

            //if retInstance returns null, loop through available types and retrieve the first result returned.
            if (retInstance != null)
            {
               break;
            }

         }

         // return the results
         return retInstance;
      }

      #endregion ExternalVocabularySearch

      #region GenericDrugSearch

      /// <summary>
      /// Gets all <see cref="GenericDrug"/> concepts that match a single search term.
      /// </summary>
      /// <param name="searchText">The search term to use.</param>
      /// <param name="searchFilter">The <see cref="SearchFilter"/> to apply to the search result. If null, it uses the
      /// <see cref="SearchFilter.GlobalSearchFilter"/> to search.</param>
      /// <param name="drugFilter">The <see cref="GenericDrugFilter"/> to apply to the search result. If null, it uses the
      /// <see cref="GenericDrugFilter.GlobalGenericDrugFilter"/> to search, and if that was null then no
      /// filter will be applied to the search result.</param>
      /// <returns>An array of the <see cref="GenericDrug"/> concepts that match the given search term.</returns>
      /// <exception cref="ArgumentException"></exception>
      public static GenericDrug[] GenericDrugSearch(string searchText,
                                                             SearchFilter searchFilter = null,
                                                             GenericDrugFilter drugFilter = null)
      {
         List<GenericDrug> retVal = new List<GenericDrug>();

         // validate data
         validateSearchText(searchText);
         SearchFilter filter = (searchFilter == null)
             ? SearchFilter.GlobalSearchFilter
             : searchFilter;
         GenericDrugFilter gFilter = (drugFilter == null)
                     ? GenericDrugFilter.GlobalGenericDrugFilter
                     : drugFilter;

         // do the searching
         IUnivIDObject[] rawSearchResult = performStandardSearch(searchText, filter, GenericDrug.UnividType);

         // filter the sarch results
         retVal = gFilter.FilterIUnivIDObjects(rawSearchResult);

         // do the phonetic search, if necessary
         if (retVal.Count == 0)
         {
            rawSearchResult = performPhoneticSearch(searchText, filter, GenericDrug.UnividType);
            retVal = gFilter.FilterIUnivIDObjects(rawSearchResult);
         }

         // return the results
         return retVal.ToArray();
      }

      #endregion GenericDrugSearch

      #region IngredientSearch

      /// <summary>
      /// Gets all <see cref="Ingredient"/> concepts that match a single search term.
      /// </summary>
      /// <param name="searchText">The search term to use.</param>
      /// <param name="searchFilter">The <see cref="SearchFilter"/> to apply to the search result. If null, it uses the
      /// <see cref="SearchFilter.GlobalSearchFilter"/> to search.</param>
      /// <returns>An array of the <see cref="Ingredient"/> concepts that match the given search term.</returns>
      /// <exception cref="ArgumentException"></exception>
      public static Ingredient[] IngredientSearch(string searchText, SearchFilter searchFilter = null)
      {
         List<Ingredient> retVal = new List<Ingredient>();

         // validate data
         validateSearchText(searchText);
         SearchFilter filter = (searchFilter == null)
             ? SearchFilter.GlobalSearchFilter
             : searchFilter;

         // do the searching
         IUnivIDObject[] rawResult = performAllSearches(searchText, filter, Ingredient.UnividType);
         if (rawResult != null)
         {
            foreach (IUnivIDObject item in rawResult)
               retVal.Add((Ingredient)item);
         }

         // return the results
         return retVal.ToArray();
      }

      #endregion IngredientSearch

      #region RoutedDoseFormSearch

      /// <summary>
      /// Gets all <see cref="RoutedDoseFormGeneric"/> concepts that match a single search term.
      /// </summary>
      /// <param name="searchText">The search term to use.</param>
      /// <param name="searchFilter">The <see cref="SearchFilter"/> to apply to the search result. If null, it uses the
      /// <see cref="SearchFilter.GlobalSearchFilter"/> to search.</param>
      /// <param name="drugFilter">The <see cref="RoutedDoseFormGenericDrugFilter"/> to apply to the search result. If null, it uses the
      /// <see cref="RoutedDoseFormGenericDrugFilter.GlobalRoutedDoseFormGenericDrugFilter"/> to search, and if that was null then no
      /// filter will be applied to the search result.</param>
      /// <returns>An array of the <see cref="RoutedDoseFormGeneric"/> concepts that match the given search term.</returns>
      public static RoutedDoseFormGeneric[] RoutedDoseFormGenericDrugSearch(string searchText,
                                                                         SearchFilter searchFilter = null,
                                                                         RoutedDoseFormGenericDrugFilter drugFilter = null)
      {
         List<RoutedDoseFormGeneric> retVal = new List<RoutedDoseFormGeneric>();

         // validate data
         validateSearchText(searchText);
         SearchFilter filter = (searchFilter == null)
             ? SearchFilter.GlobalSearchFilter
             : searchFilter;
         RoutedDoseFormGenericDrugFilter rdFilter = (drugFilter == null)
             ? RoutedDoseFormGenericDrugFilter.GlobalRoutedDoseFormGenericDrugFilter
             : drugFilter;

         // do the searching
         IUnivIDObject[] rawSearchResult = performStandardSearch(searchText, filter, RoutedDoseFormGeneric.UnividType);

         // filter the sarch results
         retVal = rdFilter.FilterIUnivIDObjects(rawSearchResult);

         // do the phonetic search, if necessary
         if (retVal.Count == 0)
         {
            rawSearchResult = performPhoneticSearch(searchText, filter, RoutedDoseFormGeneric.UnividType);
            retVal = rdFilter.FilterIUnivIDObjects(rawSearchResult);
         }

         // return the results
         return retVal.ToArray();
      }

      #endregion RoutedDoseFormSearch

      #region RoutedDrugSearch

      /// <summary>
      /// Gets all <see cref="RoutedDrug"/> concepts that match a single search term.
      /// </summary>
      /// <param name="searchText">The search term to use.</param>
      /// <param name="searchFilter">The <see cref="SearchFilter"/> to apply to the search result. If null, it uses the
      /// <see cref="SearchFilter.GlobalSearchFilter"/> to search.</param>
      /// <param name="drugFilter">The <see cref="RoutedDrugFilter"/> to apply to the search result. If null, it uses the
      /// <see cref="RoutedDrugFilter.GlobalRoutedDrugFilter"/> to search, and if that was null then no
      /// filter will be applied to the search result.</param>
      /// <returns>An array of the <see cref="RoutedDrug"/> concepts that match the given search term.</returns>
      public static RoutedDrug[] RoutedDrugSearch(string searchText,
                                                                         SearchFilter searchFilter = null,
                                                                         RoutedDrugFilter drugFilter = null)
      {
         List<RoutedDrug> retVal = new List<RoutedDrug>();

         // validate data
         validateSearchText(searchText);
         SearchFilter filter = (searchFilter == null)
             ? SearchFilter.GlobalSearchFilter
             : searchFilter;
         RoutedDrugFilter rdFilter = (drugFilter == null)
             ? RoutedDrugFilter.GlobalRoutedDrugFilter
             : drugFilter;

         if (!rdFilter.StatusCodes.Contains(StatusCodeDrug.Active))
         {
            rdFilter.StatusCodes.Add(StatusCodeDrug.Active);
         }

         // do the searching
         IUnivIDObject[] rawSearchResult = performStandardSearch(searchText, filter, RoutedDrug.UnividType);

         // filter the sarch results
         retVal = rdFilter.FilterIUnivIDObjects(rawSearchResult);

         // do the phonetic search, if necessary
         if (retVal.Count == 0)
         {
            rawSearchResult = performPhoneticSearch(searchText, filter, RoutedDrug.UnividType);
            retVal = rdFilter.FilterIUnivIDObjects(rawSearchResult);
         }

         // return the results
         return retVal.ToArray();
      }

      #endregion RoutedDrugSearch

      #region RoutedDoseFormDrugSearch

      /// <summary>
      /// Gets all <see cref="RoutedDoseFormDrug"/> concepts that match a single search term.
      /// </summary>
      /// <param name="searchText">The search term to use.</param>
      /// <param name="searchFilter">The <see cref="SearchFilter"/> to apply to the search result. If null, it uses the
      /// <see cref="SearchFilter.GlobalSearchFilter"/> to search.</param>
      /// <param name="drugFilter">The <see cref="RoutedDoseFormDrugFilter"/> to apply to the search result. If null, it uses the
      /// <see cref="RoutedDoseFormDrugFilter.GlobalRoutedDoseFormDrugFilter"/> to search, and if that was null then no
      /// filter will be applied to the search result.</param>
      /// <returns>An array of the <see cref="RoutedDoseFormDrug"/> concepts that match the given search term.</returns>
      public static RoutedDoseFormDrug[] RoutedDoseFormDrugSearch(string searchText, SearchFilter searchFilter = null, RoutedDoseFormDrugFilter drugFilter = null)
      {
         List<RoutedDoseFormDrug> retVal = new List<RoutedDoseFormDrug>();

         // validate data
         validateSearchText(searchText);
         SearchFilter filter = (searchFilter == null)
             ? SearchFilter.GlobalSearchFilter
             : searchFilter;
         RoutedDoseFormDrugFilter rdFilter = (drugFilter == null)
             ? RoutedDoseFormDrugFilter.GlobalRoutedDoseFormDrugFilter
             : drugFilter;

         if (!rdFilter.StatusCodes.Contains(StatusCodeDrug.Active))
         {
            rdFilter.StatusCodes.Add(StatusCodeDrug.Active);
         }

         // do the searching
         IUnivIDObject[] rawSearchResult = performStandardSearch(searchText, filter, RoutedDoseFormDrug.UnividType);

         // filter the sarch results
         retVal = rdFilter.FilterIUnivIDObjects(rawSearchResult);

         // do the phonetic search, if necessary
         if (retVal.Count == 0)
         {
            rawSearchResult = performPhoneticSearch(searchText, filter, RoutedDoseFormDrug.UnividType);
            retVal = rdFilter.FilterIUnivIDObjects(rawSearchResult);
         }

         // return the results
         return retVal.ToArray();
      }

      #endregion RoutedDoseFormDrugSearch

      #region RoutedGenericDrugSearch

      /// <summary>
      /// Gets all <see cref="RoutedGeneric"/> concepts that match a single search term.
      /// </summary>
      /// <param name="searchText">The search term to use.</param>
      /// <param name="searchFilter">The <see cref="SearchFilter"/> to apply to the search result. If null, it uses the
      /// <see cref="SearchFilter.GlobalSearchFilter"/> to search.</param>
      /// <param name="drugFilter">The <see cref="RoutedGenericDrugFilter"/> to apply to the search result. If null, it uses the
      /// <see cref="RoutedGenericDrugFilter.GlobalRoutedGenericDrugFilter"/> to search, and if that was null then no
      /// filter will be applied to the search result.</param>
      /// <returns>An array of the <see cref="RoutedGeneric"/> concepts that match the given search term.</returns>
      public static RoutedGeneric[] RoutedGenericDrugSearch(string searchText, SearchFilter searchFilter = null, RoutedGenericDrugFilter drugFilter = null)
      {
         List<RoutedGeneric> retVal = new List<RoutedGeneric>();

         // validate data
         validateSearchText(searchText);
         SearchFilter filter = (searchFilter == null)
             ? SearchFilter.GlobalSearchFilter
             : searchFilter;
         RoutedGenericDrugFilter rgFilter = (drugFilter == null)
             ? RoutedGenericDrugFilter.GlobalRoutedGenericDrugFilter
             : drugFilter;

         if (!rgFilter.StatusCodes.Contains(StatusCodeDrug.Active))
         {
            rgFilter.StatusCodes.Add(StatusCodeDrug.Active);
         }

         // do the searching
         IUnivIDObject[] rawSearchResult = performStandardSearch(searchText, filter, RoutedGeneric.UnividType);

         // filter the sarch results
         retVal = rgFilter.FilterIUnivIDObjects(rawSearchResult);

         // do the phonetic search, if necessary
         if (retVal.Count == 0)
         {
            rawSearchResult = performPhoneticSearch(searchText, filter, RoutedGeneric.UnividType);
            retVal = rgFilter.FilterIUnivIDObjects(rawSearchResult);
         }

         // return the results
         return retVal.ToArray();
      }

      #endregion RoutedGenericDrugSearch

      #region GetInteroperableConcepts

      /// <summary>
      /// Given a search term, performs a search against all types of interoperable concepts, supporting search and phonetic search methods. 
      /// </summary>
      /// <param name="searchText">The term to search against.</param>
      /// <param name="searchFilter">Search filters to apply while searching. Required.</param>
      /// <param name="categoryFilter">(Optional) Specifies whether to return Interoperable Drugs, Conditions, Allergens, ANDOR Weaknesses. If a null value is passed (the default), no filtering is applied.
      /// Note that at least one select statement is always generated, so if there is no filter applied the system will return all three records types.</param>
      /// <param name="valueSetFilter">(Optional) Specifies what specific value set (e.g. SNOMED or RxNORM) to filter against. If a null value is passed (the default), no filtering is applied.</param>
      /// <param name="specificTypeFilter">(Optional) Specifies a specific type of concept (e.g. RxCUI, UMLS_Strength, etc.) to filter against. If a null value is passed (the default), no filtering is applied.
      /// Note that categoryFilter, valueSetFilter, and specificTypeFilter are additive. If one a filter is specified for valueSetFilter, but none for specificTypeFilter, the
      /// system will return all values that match the passed valueSetFilter. Likewise, if no categoryFilter is passed and only a valueSetFilter has been selected, the
      /// system will return all types of records that are associated with the specified value set.</param>
      /// <returns>An array of Interoperable Concepts ({<see cref="InteroperableDrug"/>, <see cref="InteroperableAllergen"/>, <see cref="InteroperableCondition"/>}) found that match the search request.</returns>
      /// <exception cref="ArgumentNullException">A null or blank search term was passed.</exception>
      public static IInteroperableConcept[] InteroperableConceptSearch(string searchText,
                                                         SearchFilter searchFilter,
                                                         List<ExternalVocabularyCategory> categoryFilter = null,
                                                         List<InteroperableTypeClassification> valueSetFilter = null,
                                                         List<InteroperableTypeCode> specificTypeFilter = null)
      {
         List<IInteroperableConcept> retVal = new List<IInteroperableConcept>();
         // The drug search receives no valueSetFilter and the condition search receives no
         // specificTypeFilter, so those filters apply only to the other concept kinds.
         retVal.AddRange(InteroperableDrugSearch(searchText, searchFilter, categoryFilter, specificTypeFilter));
         retVal.AddRange(InteroperableAllergenSearch(searchText, searchFilter, categoryFilter, valueSetFilter, specificTypeFilter));
         retVal.AddRange(InteroperableConditionSearch(searchText, searchFilter, categoryFilter, valueSetFilter));

         return retVal.ToArray();
      }

      /// <summary>
      /// Given a search term, performs a search against Interoperable Drug concepts, supporting search and phonetic search methods. 
      /// </summary>
      /// <param name="searchText">The term to search against.</param>
      /// <param name="searchFilter">(Optional) Search filters to apply while searching. If a null value is passed (the default), the <see cref="SearchFilter.GlobalSearchFilter"/> is used.</param>
      /// <param name="categoryFilter">(Optional) Specifies whether to return Codified, or Non-Codified ANDOR Weaknesses (<see cref="InteroperableTypeClassification"/>). If a null value is passed (the default), no filtering on these categories is applied.</param>
      /// <param name="specificTypeFilter">(Optional) Specifies a specific type of Allergen concept (e.g. RxCUI, UMLS_Strength, etc.) to filter against. If a null value is passed (the default), no filtering is applied. Note that categoryFilter and specificTypeFilter are additive. 
      /// If no categoryFilter is passed and only a specificTypeFilter has been selected, the system will return all types of allergens that are associated with the specified value set, otherwise all of the value sets will be returned for that drug.</param>
      /// <returns>An array of Interoperable Concepts ({<see cref="InteroperableDrug"/>, <see cref="InteroperableAllergen"/>, <see cref="InteroperableCondition"/>}) that match the search request.</returns>
      /// <exception cref="ArgumentNullException">A null or blank search term was passed.</exception>
      public static InteroperableDrug[] InteroperableDrugSearch(string searchText,
                                                         SearchFilter searchFilter = null,
                                                         List<ExternalVocabularyCategory> categoryFilter = null,
                                                         List<InteroperableTypeCode> specificTypeFilter = null)
      {
         IInteroperableConcept[] iArray = interoperableConceptSearch(searchText, InteropType.InteroperableDrug, searchFilter, categoryFilter, null, specificTypeFilter);
         // CopyTo performs a typed array copy and throws if the search returned an element of
         // another concrete type.
         InteroperableDrug[] retVal = new InteroperableDrug[iArray.Length];
         iArray.CopyTo(retVal, 0);
         return retVal;
      }

      /// <summary>
      /// Given a search term, performs a search against Interoperable Allergen concepts, supporting search and phonetic search methods. 
      /// </summary>
      /// <param name="searchText">The term to search against.</param>
      /// <param name="searchFilter">(Optional) Search filters to apply while searching. If a null value is passed (the default), the <see cref="SearchFilter.GlobalSearchFilter"/> is used.</param>
      /// <param name="categoryFilter">(Optional) Specifies whether to return Codified, or Non-Codified ANDOR Weaknesses (<see cref="InteroperableTypeClassification"/>). If a null value is passed (the default), no filtering on these categories is applied.</param>
      /// <param name="valueSetFilter">(Optional) Specifies what specific value set (e.g. SNOMED or RxNORM) to filter against. If a null value is passed (the default), no filtering is applied.</param>
      /// <param name="specificTypeFilter">(Optional) Specifies a specific type of Allergen concept (e.g. RxCUI, UMLS_Strength, etc.) to filter against. If a null value is passed (the default), no filtering is applied. Note that categoryFilter, valueSetFilter, and specificTypeFilter are additive. 
      /// If no categoryFilter or valueSetFilter is passed and only a specificTypeFilter has been selected, the system will return all types of allergens that are associated with the specified value set, otherwise all of the value sets will be returned for that drug.</param>
      /// <returns>An array of Interoperable Concepts ({<see cref="InteroperableDrug"/>, <see cref="InteroperableAllergen"/>, <see cref="InteroperableCondition"/>}) that match the search request.</returns>
      /// <exception cref="ArgumentNullException">A null or blank search term was passed.</exception>
      public static InteroperableAllergen[] InteroperableAllergenSearch(string searchText,
                                                         SearchFilter searchFilter = null,
                                                         List<ExternalVocabularyCategory> categoryFilter = null,
                                                         List<InteroperableTypeClassification> valueSetFilter = null,
                                                         List<InteroperableTypeCode> specificTypeFilter = null)
      {
         IInteroperableConcept[] iArray = interoperableConceptSearch(searchText, InteropType.InteroperableAllergen, searchFilter, categoryFilter, valueSetFilter, specificTypeFilter);
         InteroperableAllergen[] retVal = new InteroperableAllergen[iArray.Length];
         iArray.CopyTo(retVal, 0);
         return retVal;
      }

      /// <summary>
      /// Given a search term, performs a search against Interoperable Condition concepts, supporting search and phonetic search methods. 
      /// </summary>
      /// <param name="searchText">The term to search against.</param>
      /// <param name="searchFilter">(Optional) Search filters to apply while searching. If a null value is passed (the default), the <see cref="SearchFilter.GlobalSearchFilter"/> is used.</param>
      /// <param name="categoryFilter">(Optional) Specifies whether to return Codified, or Non-Codified ANDOR Weaknesses (<see cref="InteroperableTypeClassification"/>). If a null value is passed (the default), no filtering on these categories is applied.</param>
      /// <param name="valueSetFilter">(Optional) Specifies what specific value set (e.g. SNOMED or RxNORM) to filter against. If a null value is passed (the default), no filtering is applied.</param>
      /// <returns>An array of Interoperable Concepts ({<see cref="InteroperableDrug"/>, <see cref="InteroperableAllergen"/>, <see cref="InteroperableCondition"/>}) that match the search request.</returns>
      /// <exception cref="ArgumentNullException">A null or blank search term was passed.</exception>
      public static InteroperableCondition[] InteroperableConditionSearch(string searchText,
                                                         SearchFilter searchFilter = null,
                                                         List<ExternalVocabularyCategory> categoryFilter = null,
                                                         List<InteroperableTypeClassification> valueSetFilter = null)
      {
         IInteroperableConcept[] iArray = interoperableConceptSearch(searchText, InteropType.InteroperableCondition, searchFilter, categoryFilter, valueSetFilter, null);
         InteroperableCondition[] retVal = new InteroperableCondition[iArray.Length];
         iArray.CopyTo(retVal, 0);
         return retVal;
      }

      /// <summary>
      /// Given an Interoperable Concept code (the 'code' column in the GALRITIX xSearchable_InteroperableDrug, xSearchable_InteroperableCondition, and xSearchable_InteroperableAllergen tables). 
      /// Retrieves a list of the System.Type(s) (concepts that are associated with that code; a code may be associated with multiple system types indicating that an overlap exists between the values).
      /// </summary>
      /// <param name="interoperableCode">The concept code to match to.</param>
      /// <returns>An array of <see cref="InteroperableTypeCode"/> objects representing each type the passed code is associated with. 
      /// Note that, as of DIF4 v4.2, there is not an overlap between the allowable Standard Interoperable Concept codes, so the length of the array should only be 1 or 0 (no match).</returns>
      public static InteroperableTypeCode[] InteroperableTypeLookup(string interoperableCode)
      {
         List<InteroperableTypeCode> retVal = new List<InteroperableTypeCode>();

         if (interoperableCode != null)
         {
            DataConnectionSQLParameter code1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1",
                                                                                 DbType.String,
                                                                                 interoperableCode);
            // The stored query takes the same code twice, under par1 and par2.
            DataConnectionSQLParameter code2 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2",
                                                                                 DbType.String,
                                                                                 interoperableCode);

            List<DataConnectionSQLParameter> parameters = new List<DataConnectionSQLParameter>();
            parameters.Add(code1);
            parameters.Add(code2);

            using (DataTable dv = DataConnectionDIF4.GetInstance().ExecuteSQL("InteroperableCodeType_LookupForCode", parameters))
            {
               foreach (DataRow row in dv.Rows)
               {
                  retVal.Add(InteroperableTypeCode.GetInstance(Utils.GetString(row, 0)));
               }
            }
         }

         return retVal.ToArray();
      }


      /// <summary>
      /// Gets the interoperable concepts.
      /// </summary>
      /// <param name="interoperableCode">The interoperable concept id.</param>
      public static IInteroperableConcept[] GetInteroperableConcepts(string interoperableCode)
      {
         List<IInteroperableConcept> retVal = new List<IInteroperableConcept>();

         if (interoperableCode != null)
         {
            // retrieve a list of the valuesets this interoperable concept is associated with.
            InteroperableTypeCode[] valueSets = InteroperableTypeLookup(interoperableCode);

            // Assuming the Type is not null, go ahead and try to match the concept to each
            // of the possible valuesets specified by the lookup (should only be one...)
            if (valueSets.Length != 0)
            {
               // Each value set is tried against all three concept kinds, and every kind that
               // resolves is returned.
               foreach (InteroperableTypeCode vst in valueSets)
               {
                  InteroperableDrug iDrug = InteroperableDrug.GetInstance(interoperableCode, vst);
                  if (iDrug != null)
                  {
                     retVal.Add(iDrug);
                  }

                  InteroperableCondition iCond = InteroperableCondition.GetInstance(interoperableCode, vst);
                  if (iCond != null)
                  {
                     retVal.Add(iCond);
                  }

                  InteroperableAllergen iAllergen = InteroperableAllergen.GetInstance(interoperableCode, vst);
                  if (iAllergen != null)
                  {
                     retVal.Add(iAllergen);
                  }
               }
            }
         }

         return retVal.ToArray();
      }

      /// <summary>
      /// Given One GALRITIX concept, find the corresponding Interoperable Concepts by 'cross walking', for example:
      /// Given an AHFSID for Monograph Hydromorphone, find the corresponding Interoperable Drug (IDrug) code of soc123.
      /// </summary>
      /// <param name="galritixConcept">The GALRITIX concept type to search with. We actually pass the UnivIDObject here and work through UnivID methods to determine the type.</param>
      /// <param name="categoryFilter">(Optional) Specifies whether to only return interoperable concepts corresponding to one of these categories.
      /// If a null value is passed (the default), no filtering is applied.</param>
      /// <returns>(Possibly Zero-Length)An Array of Interoperable Concepts that match the search criteria.</returns>
      public static IInteroperableConcept[] GetInteropConceptsForGALRITIXConcept(IUnivIDObject galritixConcept,
                                                         List<ExternalVocabularyCategory> categoryFilter = null)
      {
         List<IInteroperableConcept> retVal = new List<IInteroperableConcept>();

         if (galritixConcept != null)
         {
            // These parameter names omit PSParameterSymbol, unlike the other queries in this
            // class. The query binds the same ID four times.
            DataConnectionSQLParameter idTag = new DataConnectionSQLParameter("par1",
                                                                                 DbType.String,
                                                                                 galritixConcept.ID.ToString());
            DataConnectionSQLParameter idTag2 = new DataConnectionSQLParameter("par2",
                                                                                 DbType.String,
                                                                                 galritixConcept.ID.ToString());
            DataConnectionSQLParameter idTag3 = new DataConnectionSQLParameter("par3",
                                                                                 DbType.String,
                                                                                 galritixConcept.ID.ToString());
            DataConnectionSQLParameter idTag4 = new DataConnectionSQLParameter("par4",
                                                                                 DbType.String,
                                                                                 galritixConcept.ID.ToString());

            List<DataConnectionSQLParameter> parameters = new List<DataConnectionSQLParameter>();
            parameters.Add(idTag);
            parameters.Add(idTag2);
            parameters.Add(idTag3);
            parameters.Add(idTag4);

            using (DataTable data = DataConnectionDIF4.GetInstance().ExecuteSQL("Interop_GetConceptsForGALRITIXConcept", parameters))
            {
               foreach (DataRow row in data.Rows)
               {
                  string conceptType = Utils.GetString(row, 0);
                  // The first column tags the row kind: "A" for allergen, "D" for drug, "C" for
                  // condition. Rows with any other tag are skipped.
                  if (conceptType.Equals("A"))
                  {
                     retVal.Add(InteroperableAllergen.GetInstance(Utils.GetString(row, 1),
                                                                         InteroperableTypeCode.GetInstance(Utils.GetString(row, 2))));
                  }
                  else if (conceptType.Equals("D"))
                  {
                     retVal.Add(InteroperableDrug.GetInstance(Utils.GetString(row, 1),
                                                                         InteroperableTypeCode.GetInstance(Utils.GetString(row, 2))));
                  }
                  else if (conceptType.Equals("C"))
                  {
                     retVal.Add(InteroperableCondition.GetInstance(Utils.GetString(row, 1),
                                                                         InteroperableTypeCode.GetInstance(Utils.GetString(row, 2))));
                  }
               }

               // Filter Results For Category If Specified
               if (categoryFilter != null)
               {
                  List<IInteroperableConcept> interops = new List<IInteroperableConcept>();
                  foreach (IInteroperableConcept concept in retVal)
                  {
                     if (categoryFilter.Contains(concept.Category))
                     {
                        interops.Add(concept);
                     }
                  }

                  retVal = interops;
               }
            }
         }

         return retVal.ToArray();
      }

      /// <summary>
      /// Given a search term, performs a search against Interoperable Allergen concepts to match codes associated with SNOMED Allergen and Intolerance Extensions, supporting search and phonetic search methods. 
      /// </summary>
      /// <param name="searchText">The term to search against.</param>
      /// <param name="searchFilter">(Optional) Search filters to apply while searching. If a null value is passed (the default), the <see cref="SearchFilter.GlobalSearchFilter"/> is used.</param>
      /// <param name="valueSetFilter">(Optional) Specifies a specific type of codified or Non-Codified ANDOR Weaknesses (<see cref="InteroperableTypeClassification"/>). If a null value is passed (the default) the SNOMED Drug Class Filter is used.</param>
      /// <returns>An array of SNOMEDAllergenCodes that match the search request.<see cref="SNOMEDAllergenCode"/></returns>
      /// <exception cref="ArgumentNullException">A null or blank search term was passed.</exception>
      public static SNOMEDAllergenCode[] SNOMEDAllergenTermSearch(string searchText,
                                                         SearchFilter searchFilter,
                                                         List<InteroperableTypeClassification> valueSetFilter = null)
      {
         List<SNOMEDAllergenCode> retVal = new List<SNOMEDAllergenCode>();
         validateSearchText(searchText);
         SearchFilter filter = (searchFilter == null)
             ? SearchFilter.GlobalSearchFilter
             : searchFilter;

         if (!filter.PhoneticSearch.Equals(PhoneticSearch.PhoneticOnly))
         {
            SearchableText sText = new SearchableText(searchText);
            if (filter.SearchMethod.Equals(SearchMethod.TextEquals))
            {
               retVal = new List<SNOMEDAllergenCode>(SNOMEDAllergenCode.SearchEquals(sText));
            }
            else if (filter.SearchMethod.Equals(SearchMethod.StartsWith))
            {
               retVal = new List<SNOMEDAllergenCode>(SNOMEDAllergenCode.SearchStartsWith(sText));
            }
            else if (filter.SearchMethod.Equals(SearchMethod.Contains))
            {
               retVal = new List<SNOMEDAllergenCode>(SNOMEDAllergenCode.SearchContains(sText));
            }
            else if (filter.SearchMethod.Equals(SearchMethod.Exhaustive))
            {
               retVal = new List<SNOMEDAllergenCode>(SNOMEDAllergenCode.SearchExhaustive(sText));
            }
         }

         // do the phonetic search, if necessary
         if (retVal.Count == 0 && !filter.PhoneticSearch.Equals(PhoneticSearch.NoPhonetic))
         {
            // Any method not listed here, StartsWith included, falls back to a starts-with
            // metaphone search.
            if (filter.SearchMethod.Equals(SearchMethod.Contains))
            {
               retVal = new List<SNOMEDAllergenCode>(SNOMEDAllergenCode.SearchContainsMetaphone(new Metaphone(searchText)));
            }
            else if (filter.SearchMethod.Equals(SearchMethod.TextEquals))
            {
               retVal = new List<SNOMEDAllergenCode>(SNOMEDAllergenCode.SearchEqualsMetaphone(new Metaphone(searchText)));
            }
            else if (filter.SearchMethod.Equals(SearchMethod.Exhaustive))
            {
               retVal = new List<SNOMEDAllergenCode>(SNOMEDAllergenCode.SearchExhaustiveMetaphone(new Metaphone(searchText)));
            }
            else
            {
               retVal = new List<SNOMEDAllergenCode>(SNOMEDAllergenCode.SearchStartsWithMetaphone(new Metaphone(searchText)));
            }
         }

         // With no valueSetFilter every result is returned. The parameter comment claims a default
         // filter, but the code applies none.
         if (valueSetFilter != null)
         {
            List<SNOMEDAllergenCode> snomed = new List<SNOMEDAllergenCode>();
            foreach (SNOMEDAllergenCode concept in retVal)
            {
               if (valueSetFilter.Contains(concept.ValueSet))
               {
                  snomed.Add(concept);
               }
            }

            return snomed.ToArray();
         }
         return retVal.ToArray();
      }


      /// <summary>
      /// Given a search term, performs a search against Interoperable Drug concepts to match codes associated with SNOMED CT and RxNORM codes, supporting search and phonetic search methods. 
      /// </summary>
      /// <param name="searchText">The term to search against.</param>
      /// <param name="searchFilter">(Optional) Search filters to apply while searching. If a null value is passed (the default), the <see cref="SearchFilter.GlobalSearchFilter"/> is used.</param>
      /// <returns>An array of RxNormRxCUIs that match the search request. <see cref="RxNormRxCUI"/></returns>
      /// <exception cref="ArgumentNullException">A null or blank search term was passed.</exception>
      public static RxNormRxCUI[] RxNormConceptSearch(string searchText,
                                                         SearchFilter searchFilter)
      {
         List<RxNormRxCUI> retVal = new List<RxNormRxCUI>();
         validateSearchText(searchText);
         SearchFilter filter = (searchFilter == null)
             ? SearchFilter.GlobalSearchFilter
             : searchFilter;

         if (!filter.PhoneticSearch.Equals(PhoneticSearch.PhoneticOnly))
         {
            SearchableText sText = new SearchableText(searchText);
            if (filter.SearchMethod.Equals(SearchMethod.TextEquals))
            {
               retVal = new List<RxNormRxCUI>(RxNormRxCUI.SearchEquals(sText));
            }
            else if (filter.SearchMethod.Equals(SearchMethod.StartsWith))
            {
               retVal = new List<RxNormRxCUI>(RxNormRxCUI.SearchStartsWith(sText));
            }
            else if (filter.SearchMethod.Equals(SearchMethod.Contains))
            {
               retVal = new List<RxNormRxCUI>(RxNormRxCUI.SearchContains(sText));
            }
            else if (filter.SearchMethod.Equals(SearchMethod.Exhaustive))
            {
               retVal = new List<RxNormRxCUI>(RxNormRxCUI.SearchExhaustive(sText));
            }
         }

         // do the phonetic search, if necessary
         if (retVal.Count == 0 && !filter.PhoneticSearch.Equals(PhoneticSearch.NoPhonetic))
         {
            if (filter.SearchMethod.Equals(SearchMethod.Contains))
            {
               retVal = new List<RxNormRxCUI>(RxNormRxCUI.SearchContainsMetaphone(new Metaphone(searchText)));
            }
            else if (filter.SearchMethod.Equals(SearchMethod.TextEquals))
            {
               retVal = new List<RxNormRxCUI>(RxNormRxCUI.SearchEqualsMetaphone(new Metaphone(searchText)));
            }
            else if (filter.SearchMethod.Equals(SearchMethod.Exhaustive))
            {
               retVal = new List<RxNormRxCUI>(RxNormRxCUI.SearchExhaustiveMetaphone(new Metaphone(searchText)));
            }
            else
            {
               retVal = new List<RxNormRxCUI>(RxNormRxCUI.SearchStartsWithMetaphone(new Metaphone(searchText)));
            }
         }

         return retVal.ToArray();
      }

      /// <summary>
      /// Gets a formatted transaction message containing the concept information which can be transmitted to any HL7 receiver.
      /// </summary>
      /// <param name="interopConcept">The (actual, i.e. downcasted) interoperable concept to retrieve the message for.</param>
      /// <returns>A formatted string describing a given HL7 transmission for a particular Interop concept and all its relevant information.</returns>
      public static string GetFormattedHL7TransmissionMessage(IInteroperableConcept interopConcept)
      {
         // retrieve the base message
         string retVal = Utilities.GetResourceMessageString("HL7_InteropTransmissionMessage");
         IUnivIDObject conceptToDisplay = null;
         FDBHL7ObjectIdentifierType tmpHL7OIDType = null;

         // check the type
         if (interopConcept is InteroperableDrug)
         {
            // Interoperable drugs are preferably reported through their Dispensable Drug mapping;
            // the Dispensable Generic mapping is used when no Dispensable Drug is attached.
            conceptToDisplay = ((InteroperableDrug)interopConcept).GetPreferredDispensableDrug();
            if (conceptToDisplay == null)
            {
               conceptToDisplay = ((InteroperableDrug)interopConcept).GetPreferredDispensableGeneric();
            }
            if (conceptToDisplay != null)
            {
               tmpHL7OIDType = ((IFDBDrugConcept)conceptToDisplay).HL7ObjectIdentifierType;
            }
         }
         else if (interopConcept is InteroperableAllergen)
         {
            ScreenAllergen screenAllergen = (ScreenAllergen)((InteroperableAllergen)interopConcept).GetPreferredScreenAllergen();
            if (screenAllergen != null)
            {
               conceptToDisplay = (IUnivIDObject)screenAllergen.GetUnivIDObject();
               tmpHL7OIDType = ((IScreenableAllergen)conceptToDisplay).HL7ObjectIdentifierType;
            }
         }

         // if there's nothing associated with the GALRITIX concept (i.e. conceptToDisplay is null), 
         // then there isn't anything to report. If the concept exists, build a transmission and return it.
         if (conceptToDisplay != null)
         {

            // The order of these items must match the placeholders {0} to {7} in the
            // HL7_InteropTransmissionMessage resource.
            List<object> items = new List<object>();
            items.Add(interopConcept.ID);
            items.Add(interopConcept.Description);
            items.Add(interopConcept.Category.CategoryID);
            items.Add((interopConcept.Category.Description).ToString());
            items.Add(conceptToDisplay.ID.ID);
            items.Add(conceptToDisplay.Description);
            // Assumes every concept that resolves carries an HL7 object identifier type; a null
            // value throws here.
            items.Add(tmpHL7OIDType.OID);
            items.Add(tmpHL7OIDType.Description);

            retVal = string.Format(retVal, items.ToArray());
         }

         return retVal;
      }

      public static IInteroperableConcept[] GetRxCUIUltimateReplacement(string oldRxCUI)
      {
         List<IInteroperableConcept> retVal = new List<IInteroperableConcept>();

         if (oldRxCUI != null)
         {
            DataConnectionSQLParameter dRxCUI = new DataConnectionSQLParameter("par1",
                                                                                 DbType.String,
                                                                                 oldRxCUI);

            using (DataTable data = DataConnectionDIF4.GetInstance().ExecuteSQL("Interop_GetUltimateReplacement", dRxCUI))
            {
               foreach (DataRow row in data.Rows)
               {
                  // An ID can resolve as a drug, an allergen, or both; each kind that resolves is
                  // added.
                  string id = Utils.GetString(row, 0);
                  InteroperableTypeCode type = InteroperableTypeCode.GetInstance(Utils.GetString(row, 1));
                  if (type != null)
                  {
                     InteroperableDrug iDrugToReturn = InteroperableDrug.GetInstance(id, type);
                     if (iDrugToReturn != null)
                     {
                        retVal.Add(iDrugToReturn);
                     }

                     InteroperableAllergen iAllergenToReturn = InteroperableAllergen.GetInstance(id, type);
                     if (iAllergenToReturn != null)
                     {
                        retVal.Add(iAllergenToReturn);
                     }
                  }
               }
            }
         }

         return retVal.ToArray();
      }

      #region supportMethods

      private static IUnivIDObject[] performAllSearches(string searchText, SearchFilter searchFilter, UnivIDTypeSearchable univIDType)
      {
         IUnivIDObject[] retVal = performStandardSearch(searchText, searchFilter, univIDType);
         // Phonetic search runs only when the standard search returned null or nothing.
         // PhoneticOnly always yields null there, so it always falls through to the phonetic
         // search.
         if (retVal == null || retVal.Length == 0)
            retVal = performPhoneticSearch(searchText, searchFilter, univIDType);

         return retVal;
      }

      private static IUnivIDObject[] performStandardSearch(string searchText, SearchFilter searchFilter, UnivIDTypeSearchable univIDType)
      {
         IUnivIDObject[] retVal = null;

         // Returns null, not an empty array, for PhoneticOnly or an unrecognized search method.
         // Callers check for null.
         if (!searchFilter.PhoneticSearch.Equals(PhoneticSearch.PhoneticOnly))
         {
            SearchableText sText = new SearchableText(searchText);
            if (searchFilter.SearchMethod.Equals(SearchMethod.TextEquals))
            {
               retVal = univIDType.SearchEquals(sText);
            }
            else if (searchFilter.SearchMethod.Equals(SearchMethod.StartsWith))
            {
               retVal = univIDType.SearchStartsWith(sText);
            }
            else if (searchFilter.SearchMethod.Equals(SearchMethod.Contains))
            {
               retVal = univIDType.SearchContains(sText);
            }
            else if (searchFilter.SearchMethod.Equals(SearchMethod.Exhaustive))
            {
               retVal = univIDType.SearchExhaustive(sText);
            }
         }

         return retVal;
      }

      internal static void validateSearchText(string searchText)
      {
         // Rejects null and empty input first. It then rejects text that becomes whitespace after
         // SearchableText normalisation, which covers input made only of special characters.
         if (string.IsNullOrEmpty(searchText))
            throw new ArgumentException(Utilities.GetResourceMessageString("SearchFilter_NullSearchText"), "searchText");

         if (string.IsNullOrWhiteSpace((new SearchableText(searchText)).ToString()))
            throw new ArgumentException("The searchText is blank after special character handling.");
      }

      private static IUnivIDObject[] performPhoneticSearch(string searchText, SearchFilter searchFilter, UnivIDTypeSearchable univIDType)
      {
         IUnivIDObject[] retVal = null;

         // do the phonetic search, if necessary
         if (!searchFilter.PhoneticSearch.Equals(PhoneticSearch.NoPhonetic))
         {
            if (searchFilter.SearchMethod.Equals(SearchMethod.Contains))
            {
               retVal = univIDType.SearchContainsMetaphone(new Metaphone(searchText));
            }
            else if (searchFilter.SearchMethod.Equals(SearchMethod.TextEquals))
            {
               retVal = univIDType.SearchEqualsMetaphone(new Metaphone(searchText));
            }
            else if (searchFilter.SearchMethod.Equals(SearchMethod.Exhaustive))
            {
               retVal = univIDType.SearchExhaustiveMetaphone(new Metaphone(searchText));

            }
            else
            {
               retVal = univIDType.SearchStartsWithMetaphone(new Metaphone(searchText));
            }
         }

         return retVal;
      }

      #region searchInterops

      private static IInteroperableConcept[] interoperableConceptSearch(string searchText,
                                                         InteropType conceptType,
                                                         SearchFilter searchFilter = null,
                                                         List<ExternalVocabularyCategory> categoryFilter = null,
                                                         List<InteroperableTypeClassification> valueSetFilter = null,
                                                         List<InteroperableTypeCode> specificTypeFilter = null)
      {
         // Starts as an empty array so the filter step never sees null when the method or type is
         // unmatched.
         IInteroperableConcept[] rawSearchResult = (new List<IInteroperableConcept>()).ToArray();
         List<IInteroperableConcept> retVal = new List<IInteroperableConcept>();

         // validate data
         validateSearchText(searchText);
         SearchFilter filter = (searchFilter == null)
             ? SearchFilter.GlobalSearchFilter
             : searchFilter;

         // do the searching
         if (!filter.PhoneticSearch.Equals(PhoneticSearch.PhoneticOnly))
         {
            // Interop searches upper-case the term before normalising, unlike the general
            // searches.
            SearchableText sText = new SearchableText(searchText.ToUpper());
            if (filter.SearchMethod.Equals(SearchMethod.TextEquals))
            {
               if (conceptType.Equals(InteropType.InteroperableDrug))
               {
                  rawSearchResult = InteroperableDrug.SearchEquals(sText);
               }
               else if (conceptType.Equals(InteropType.InteroperableAllergen))
               {
                  rawSearchResult = InteroperableAllergen.SearchEquals(sText);
               }
               else if (conceptType.Equals(InteropType.InteroperableCondition))
               {
                  rawSearchResult = InteroperableCondition.SearchEquals(sText);
               }
            }
            else if (filter.SearchMethod.Equals(SearchMethod.StartsWith))
            {
               if (conceptType.Equals(InteropType.InteroperableDrug))
               {
                  rawSearchResult = InteroperableDrug.SearchStartsWith(sText);
               }
               else if (conceptType.Equals(InteropType.InteroperableAllergen))
               {
                  rawSearchResult = InteroperableAllergen.SearchStartsWith(sText);
               }
               else if (conceptType.Equals(InteropType.InteroperableCondition))
               {
                  rawSearchResult = InteroperableCondition.SearchStartsWith(sText);
               }
            }
            else if (filter.SearchMethod.Equals(SearchMethod.Contains))
            {
               if (conceptType.Equals(InteropType.InteroperableDrug))
               {
                  rawSearchResult = InteroperableDrug.SearchContains(sText);
               }
               else if (conceptType.Equals(InteropType.InteroperableAllergen))
               {
                  rawSearchResult = InteroperableAllergen.SearchContains(sText);
               }
               else if (conceptType.Equals(InteropType.InteroperableCondition))
               {
                  rawSearchResult = InteroperableCondition.SearchContains(sText);
               }
            }
            else if (filter.SearchMethod.Equals(SearchMethod.Exhaustive))
            {
               if (conceptType.Equals(InteropType.InteroperableDrug))
               {
                  rawSearchResult = InteroperableDrug.SearchExhaustive(sText);
               }
               else if (conceptType.Equals(InteropType.InteroperableAllergen))
               {
                  rawSearchResult = InteroperableAllergen.SearchExhaustive(sText);
               }
               else if (conceptType.Equals(InteropType.InteroperableCondition))
               {
                  rawSearchResult = InteroperableCondition.SearchExhaustive(sText);
               }
            }

            // Filter Concepts based on category or typeFilter
            retVal = filterInteropConcepts(rawSearchResult, categoryFilter, valueSetFilter, specificTypeFilter);
         }

         // do the phonetic search, if necessary
         if (retVal.Count == 0)
         {
            if (!filter.PhoneticSearch.Equals(PhoneticSearch.NoPhonetic))
            {
               Metaphone metaphone = new Metaphone(searchText.ToUpper());
               if (filter.SearchMethod.Equals(SearchMethod.Contains))
               {
                  if (conceptType.Equals(InteropType.InteroperableDrug))
                  {
                     rawSearchResult = InteroperableDrug.SearchContainsMetaphone(metaphone);
                  }
                  else if (conceptType.Equals(InteropType.InteroperableAllergen))
                  {
                     rawSearchResult = InteroperableAllergen.SearchContainsMetaphone(metaphone);
                  }
                  else if (conceptType.Equals(InteropType.InteroperableCondition))
                  {
                     rawSearchResult = InteroperableCondition.SearchContainsMetaphone(metaphone);
                  }
               }
               else if (filter.SearchMethod.Equals(SearchMethod.TextEquals))
               {
                  if (conceptType.Equals(InteropType.InteroperableDrug))
                  {
                     rawSearchResult = InteroperableDrug.SearchEqualsMetaphone(metaphone);
                  }
                  else if (conceptType.Equals(InteropType.InteroperableAllergen))
                  {
                     rawSearchResult = InteroperableAllergen.SearchEqualsMetaphone(metaphone);
                  }
                  else if (conceptType.Equals(InteropType.InteroperableCondition))
                  {
                     rawSearchResult = InteroperableCondition.SearchEqualsMetaphone(metaphone);
                  }
               }
               else if (filter.SearchMethod.Equals(SearchMethod.Exhaustive))
               {
                  if (conceptType.Equals(InteropType.InteroperableDrug))
                  {
                     rawSearchResult = InteroperableDrug.SearchExhaustiveMetaphone(metaphone);
                  }
                  else if (conceptType.Equals(InteropType.InteroperableAllergen))
                  {
                     rawSearchResult = InteroperableAllergen.SearchExhaustiveMetaphone(metaphone);
                  }
                  else if (conceptType.Equals(InteropType.InteroperableCondition))
                  {
                     rawSearchResult = InteroperableCondition.SearchExhaustiveMetaphone(metaphone);
                  }
               }
               else
               {
                  if (conceptType.Equals(InteropType.InteroperableDrug))
                  {
                     rawSearchResult = InteroperableDrug.SearchStartsWithMetaphone(metaphone);
                  }
                  else if (conceptType.Equals(InteropType.InteroperableAllergen))
                  {
                     rawSearchResult = InteroperableAllergen.SearchStartsWithMetaphone(metaphone);
                  }
                  else if (conceptType.Equals(InteropType.InteroperableCondition))
                  {
                     rawSearchResult = InteroperableCondition.SearchStartsWithMetaphone(metaphone);
                  }
               }
            }

            // Filter Concepts based on category or typeFilter
            retVal = filterInteropConcepts(rawSearchResult, categoryFilter, valueSetFilter, specificTypeFilter);
         }

         // return the results
         return retVal.ToArray();
      }

      private static List<IInteroperableConcept> filterInteropConcepts(IInteroperableConcept[] conceptsToFilter, List<ExternalVocabularyCategory> categoryFilter, List<InteroperableTypeClassification> valueSetFilter, List<InteroperableTypeCode> specificTypeFilter)
      {
         List<IInteroperableConcept> retVal = new List<IInteroperableConcept>();
         for (int i = 0; i < conceptsToFilter.Length; i++)
         {
            IInteroperableConcept current = conceptsToFilter[i];
            bool passesCategoryFilter = false;
            bool passesValueSetFilter = false;
            bool passesSpecificTypeFilter = false;

            // A null filter list passes everything. A non-null list, even an empty one, must
            // contain the value. The three checks are combined with AND.
            if (categoryFilter == null)
            {
               passesCategoryFilter = true;
            }
            else
            {
               if (categoryFilter.Contains(current.Category))
               {
                  passesCategoryFilter = true;
               }
            }

            if (valueSetFilter == null)
            {
               passesValueSetFilter = true;
            }
            else
            {
               if (valueSetFilter.Contains(current.Classification))
               {
                  passesValueSetFilter = true;
               }
            }

            if (specificTypeFilter == null)
            {
               passesSpecificTypeFilter = true;
            }
            else
            {
               if (specificTypeFilter.Contains(current.TypeCode))
               {
                  passesSpecificTypeFilter = true;
               }
            }

            if (passesCategoryFilter && passesValueSetFilter && passesSpecificTypeFilter)
               retVal.Add(current);
         }

         return retVal;
      }

      #endregion searchInterops

      #endregion supportMethods

      #endregion GetInteroperableConcepts

      #region Drc Exclusion Code

      /// <summary>
      /// Returns a list of the used exclusion codes in ascending alphabetical order.
      /// </summary>
      /// <param name="module">The module.</param>
      /// <returns></returns>
      public static GALRITIXCode[] GetDosingExclusionCodes(DoseModule module)
      {
         // check to see if the list was cached.
         ICache cache = Cache.GetCache(DRC_EXCLUSION_CODE_CACHE);
         // Results are cached per module name. A cache miss rebuilds the list from the database
         // and the code tables.
         List<GALRITIXCode> retVal = (List<GALRITIXCode>)cache.GetItem(module.ToString());

         if (retVal != null)
         {
            return retVal.ToArray();
         }

         retVal = new List<GALRITIXCode>();

         // if it wasn't cached, retrieve it from the database
         if (module == DoseModule.DRC)
         {
            using (DataTable exclusionCodes = DataConnectionDIF4.GetInstance().ExecuteSQL("GetRenalExclusionCodes"))
            {
               foreach (DataRow exclusionRow in exclusionCodes.Rows)
               {
                  retVal.Add(RenalDosingAdjustmentCode.GetInstance(Utils.GetString(exclusionRow, 0)));
               }
            }

            // The DRC list holds renal codes from the database, in query order, followed by every
            // age or drug exclusion code.
            retVal.AddRange(AgeOrDrugExclusionCode.GetAll());
         }
         else
         {
            retVal.AddRange(DosingWarningCode.GetAll());

            // Other modules get the dosing warning codes plus every age or drug exclusion code
            // except AgeExclusion.
            foreach (AgeOrDrugExclusionCode code in AgeOrDrugExclusionCode.GetAll())
            {
               if (!code.Equals(AgeOrDrugExclusionCode.AgeExclusion))
                  retVal.Add(code);
            }
         }

         // The list is cached as a whole. Callers receive array copies, so they cannot alter the
         // cached list.
         cache.PutLazy(module.ToString(), retVal);

         return retVal.ToArray();
      }

      #endregion

      #region PDMP methods

      public static PDMPMonitor[] PDMPMonitorSearch(PDMPMonitorSearchFilter filter)
      {
         // A null filter yields an empty array, not an exception.
         if (filter != null)
         {
            return filter.Search();
         }
         return (new List<PDMPMonitor>()).ToArray();
      }

      #endregion PDMP methods

      #region NDSS methods

      #region Schedules

      /// <summary>
      /// Searches for federal schedules based on the filter provided
      /// </summary>
      /// <param name="filter"></param>
      /// <returns></returns>
      public static FederalDrugSchedule[] FederalDrugScheduleSearch(FederalDrugScheduleSearchFilter filter)
      {
         if (filter != null)
         {
            return filter.Search();
         }
         return (new List<FederalDrugSchedule>()).ToArray();
      }

      /// <summary>
      /// Searches for state schedules based on the filter provided
      /// </summary>
      /// <param name="filter"></param>
      /// <returns></returns>
      public static StateDrugSchedule[] StateDrugScheduleSearch(StateDrugScheduleSearchFilter filter)
      {
         if (filter != null)
         {
            return filter.Search();
         }
         return (new List<StateDrugSchedule>()).ToArray();
      }

      /// <summary>
      /// Retrieves the federal schedules for an external drug concept between the optional payable date range.
      /// </summary>
      /// <param name="externalDrugConcept">The external drug to search for schedule information.</param>
      /// <param name="startdate">The start of payable dates</param>
      /// <param name="enddate">The end of payable dates</param>
      /// <returns>An array of FederalDrugSchedule that have dates within 
      /// the range provided.</returns>
      public static FederalDrugSchedule[] GetFederalSchedulesForExternalDrug(ExternalVocabularyGALRITIXAssociated externalDrugConcept, DateTime? startdate = null, DateTime? enddate = null)
      {
         // Uses the lowercase id member, while the state lookup uses ID; the two are different
         // members.
         return FederalDrugSchedule.GetInstance(externalDrugConcept.id, startdate, enddate);
      }

      /// <summary>
      /// Retrieves the state schedules for an external drug concept based on the provided filters
      /// </summary>
      /// <param name="externalDrugConcept">The external drug to search for schedule information.</param>
      /// <param name="startdate">The start of payable dates</param>
      /// <param name="enddate">The end of payable dates</param>
      /// <param name="states">An optional list of states to restrict the response to</param>
      /// <returns>An array of StateDrugSchedule that have dates within the range 
      /// provided and within the state provided.</returns>
      public static StateDrugSchedule[] GetStateSchedulesForExternalDrug(ExternalVocabularyGALRITIXAssociated externalDrugConcept, DateTime? startdate = null, DateTime? enddate = null, List<GALRITIXStateCode> states = null)
      {
         return StateDrugSchedule.GetInstance(externalDrugConcept.ID, startdate, enddate, states);
      }

      #endregion schedule information

      #region PDMPMonitoring

      /// <summary>
      /// Retrieves the Prescription Monitoring Programs (PMP) for an external drug concept.
      /// </summary>
      /// <param name="externalDrugConcept">The external drug to search for monitoring information.</param>
      /// <param name="startdate"></param>
      /// <param name="enddate"></param>
      /// <param name="states"></param>
      /// <param name="pdmpListType"></param>
      /// <returns>An array of PDMP that have dates within 
      /// the range provided and within the state provided.</returns>
      public static PDMPMonitor[] GetPDMPMonitorsForExternalDrug(ExternalVocabularyGALRITIXAssociated externalDrugConcept, DateTime? startdate = null, DateTime? enddate = null, List<GALRITIXStateCode> states = null, PDMPListTypeCode pdmpListType = null)
      {
         return PDMPMonitor.GetInstance(externalDrugConcept.id, startdate, enddate, states, pdmpListType);
      }

      #endregion monitoring program information

      #region DrugSchedules CSS

      /// <summary>
      /// Retrieves the most restrictive federal and state schedules (If applicable) for an external drug concept between the optional payable date range.
      /// </summary>
      /// <param name="externalDrugConcept">The external drug to search for schedule information.</param>
      /// <param name="states">The state codes to search in.</param>
      /// <param name="startdate">The start of payable dates</param>
      /// <param name="enddate">The end of payable dates</param>
      /// <returns>An array of ExternalVocabSchedule objects that have information about the
      /// most restrictive schedule.</returns>
      public static DrugSchedule[] GetMostRestrictiveSchedulesForExternalDrug(ExternalVocabularyGALRITIXAssociated externalDrugConcept, List<GALRITIXStateCode> states, DateTime? startdate = null, DateTime? enddate = null)
      {
         return DrugSchedule.GetMostRestrictiveSchedules(externalDrugConcept.id, states, startdate, enddate);
      }

      #endregion schedules CSS

      #endregion NDSS methods

      /// <summary>
      /// Gets the framework status.
      /// </summary>
      /// <returns></returns>
      public static FWStatus GetFrameworkStatus()
      {
         return new FWStatus();
      }
   }
}
