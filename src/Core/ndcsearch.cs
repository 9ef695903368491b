/*
 * Turns a user's full or partial NDC into SQL conditions appended to a base query, runs that
 * query, and returns PackagedDrug objects passed through a packaged-drug filter. Search handles
 * dashed input through formatPDIDFromPartialNDC, which chooses by section lengths, and all-digit
 * input by its total length. Both use getPaddedNDCValue to insert a '0' so that shorter layouts
 * line up with the 11-digit PDID values. getPackagedDrugs runs the SQL and takes each drug from
 * the PackagedDrug cache, building and caching it on a miss. Input of any shape not handled throws
 * ArgumentException.
 */
using System;
using System.Resources;
using System.Data;
using System.Collections.Generic;
using BrimeDex.APIShared;
using BrimeDex.APIShared.Content;

namespace BrimeDex.DIF4.Core
{
/// <summary>
/// Represents  NDC Search
/// </summary>
/// <remarks>
/// This class is an immutable.</remarks>

	internal class NDCSearch
	{
		/// <summary>
		/// Allows one to construct NDCSearch instances
		/// </summary>
		internal NDCSearch() { }

		// Constants for filtering NDC Format Codes  

		const int galritixPDFCNDC542 = 0;
		/// <summary>
		/// Stored format codes; the numbers are written into the SQL as quoted strings.
		/// </summary>
		const int galritixPDFCNDC0442 = 1;
		const int galritixPDFCNDC5032 = 2;
		const int galritixPDFCNDC5401 = 3;
		const int galritixPDFCUPC5032 = 4;
		const int galritixPDFCUPC5401 = 5;
		const int galritixPDFCUPC5410 = 6;
		const int galritixPDFCHRI0442 = 7;

		/// <summary>
		/// These two values never reach the SQL text; they only select the padding in
		/// getPaddedNDCValue.
		/// </summary>
		const int galritixPDFCAllTypes = 100;
		const int galritixPDFCUPCsOnly = 10;

		/// <summary>
		/// Searches packaged drugs by a full or partial NDC.
		/// </summary>
		/// <param name="partialNDC">The partial NDC to search for.</param>
		/// <param name="drugFilter">The filter to apply; the global packaged drug filter when null.</param>
		/// <returns></returns>
		internal static PackagedDrug[] Search(String partialNDC, PackagedDrugFilter drugFilter = null)
		{
			PackagedDrugFilter pf = drugFilter == null ? PackagedDrugFilter.GlobalPackagedDrugFilter : drugFilter;
			Navigation.validateSearchText(partialNDC);

			// Used only as the out target of long.TryParse; the parsed number is discarded.
			long dummyLong = 0;
			string sql = _baseSQL;

			// Any dash sends the whole input to the section-based builder, which returns a
			// complete SQL string.
			if (partialNDC.Contains("-"))
			{
				return pf.Filter(getPackagedDrugs(formatPDIDFromPartialNDC(partialNDC)));
			}

		//  All number cases
			if (long.TryParse(partialNDC, out dummyLong))
			{
				// Each length gets its own condition, e.g. "1234" gives formatcode in ('1','7')
				// and pdid like '01234%'.
				switch (partialNDC.Length)
				{
					case 4:
						sql += " and a.formatcode in ('" + galritixPDFCNDC0442 + "','" + galritixPDFCHRI0442 + "') and a.pdid like '" + getPaddedNDCValue(partialNDC, galritixPDFCHRI0442) + "%'";
						break;
					case 5:
						sql += " and a.pdid like '" + partialNDC + "%'";
						break;
					case 8:
						// For 8 digits both layouts are tried, e.g. "12345678" matches
						// '012345678%' under format 1 or '123450678%' under format 2.
						sql += " and ((a.formatcode = '" + galritixPDFCNDC0442 + "' and a.pdid like '" + getPaddedNDCValue(partialNDC, galritixPDFCNDC0442) + "%')";
						sql += " or (a.formatcode = '" + galritixPDFCNDC5032 + "' and a.pdid like '" + getPaddedNDCValue(partialNDC, galritixPDFCNDC5032) + "%'))";
						break;
					case 9:
						sql += " and a.formatcode in ('" + galritixPDFCNDC542 + "', '" + galritixPDFCNDC0442 + "', '" + galritixPDFCNDC5032 + "', '" + galritixPDFCNDC5401 + "')";
						sql += " and a.pdid like '" + partialNDC + "%'";
						break;
					case 10:
						// A 10-digit value expands to four candidate PDIDs, e.g. "1234567891"
						// gives '12345678910', '12345067891', '12345678901' and '01234567891'.
						sql += " and a.pdid in (" + getPaddedNDCValue(partialNDC, galritixPDFCAllTypes) + ")";
						break;
					case 11:
						sql += " and a.pdid = '" + partialNDC + "'";
						break;
					default:
						throw new ArgumentException(String.Format(Utilities.GetResourceMessageString("NDCSearch_InvalidPartialNDC"), partialNDC), "PartialNDC");
				}
			}
			else
			{
				throw new ArgumentException(String.Format(Utilities.GetResourceMessageString("NDCSearch_InvalidPartialNDC"), partialNDC), "PartialNDC");
			}

			return pf.Filter(getPackagedDrugs(sql));
		}

		/// <summary>
		/// Formats the PDID portion of the query from the partial NDC.
		/// </summary>
		private static string formatPDIDFromPartialNDC(string partialNDC)
		{
			// Distribute to middle sections of clause (numeric placeholders will be replaced later)
			// {0} section of tokens fills information on the pdid
			// {1} section of tokens checks on the formatcode section.
			string sql = _baseSQL;
			string firstNDCSection = "";
			string secondNDCSection = "";
			string thirdNDCSection = "";
			string pdidClause = " and a.pdid {0} '";
			const string formatClause = " and a.formatcode {0} '";

			// Sections past the third are ignored, and missing sections stay empty, which counts
			// as length 0 below.
			string[] NDCSections = partialNDC.Split('-');
			if (NDCSections != null && NDCSections.Length > 0)
			{
				if (NDCSections.Length >= 1)
					firstNDCSection = NDCSections[0];
				if (NDCSections.Length >= 2)
					secondNDCSection = NDCSections[1];
				if (NDCSections.Length > 2)
					thirdNDCSection = NDCSections[2];
			}

			// Only digits may be placed into the SQL text
			if (!isDigitsOnly(firstNDCSection) || !isDigitsOnly(secondNDCSection) || !isDigitsOnly(thirdNDCSection))
			{
				// isDigitsOnly accepts an empty section, so only non-digit characters cause this
				// throw.
				throw new ArgumentException(String.Format(Utilities.GetResourceMessageString("NDCSearch_InvalidPartialNDC"), partialNDC), "PartialNDC");
			}

			switch (firstNDCSection.Length)
			{
				case 4:
					switch (secondNDCSection.Length)
					{
						case 4:
							switch (thirdNDCSection.Length)
							{
								case 0:
									// For example "1234-5678" becomes pdid like '012345678%' with
									// formatcode = '1'.
									sql += String.Format(pdidClause, "like") + getPaddedNDCValue(firstNDCSection + secondNDCSection, galritixPDFCNDC0442) + "%'" + String.Format(formatClause, "=") + galritixPDFCNDC0442 + "'";
									break;
								case 2:
									sql += String.Format(pdidClause, "=") + getPaddedNDCValue(firstNDCSection + secondNDCSection + thirdNDCSection, galritixPDFCNDC0442) + "'" + String.Format(formatClause, "in (") + galritixPDFCNDC0442 + "','" + galritixPDFCHRI0442 + "')";
									break;
							}
							break;
						case 6:
							switch (thirdNDCSection.Length)
							{
								case 0:
									sql += String.Format(pdidClause, "=") + getPaddedNDCValue(firstNDCSection + secondNDCSection, galritixPDFCHRI0442) + "'" + String.Format(formatClause, "=") + galritixPDFCHRI0442 + "'";
									break;
							}
							break;
					}
					break;
				case 5:
					switch (secondNDCSection.Length)
					{
						case 3:
							switch (thirdNDCSection.Length)
							{
								case 0:
									sql += String.Format(pdidClause, "like") + getPaddedNDCValue(firstNDCSection + secondNDCSection, galritixPDFCNDC5032) + "%'" + String.Format(formatClause, "=") + galritixPDFCNDC5032 + "'";
									break;
								case 2:
									sql += String.Format(pdidClause, "=") + getPaddedNDCValue(firstNDCSection + secondNDCSection + thirdNDCSection, galritixPDFCNDC5032) + "'" + String.Format(formatClause, "=") + galritixPDFCNDC5032 + "'";
									break;
							}
							break;
						case 4:
							switch (thirdNDCSection.Length)
							{
								case 0:
									sql += String.Format(pdidClause, "like") + firstNDCSection + secondNDCSection + "%'" + String.Format(formatClause, "in (") + galritixPDFCNDC542 + "','" + galritixPDFCNDC0442 + "','" + galritixPDFCNDC5032 + "','" + galritixPDFCNDC5401 + "')";
									break;
								case 1:
									// A one-digit third section is padded with '0', e.g.
									// "12345-6789-1" becomes pdid = '12345678901' under format 3.
									sql += String.Format(pdidClause, "=") + firstNDCSection + secondNDCSection + "0" + thirdNDCSection + "'" + String.Format(formatClause, "=") + galritixPDFCNDC5401 + "'";
									break;
								case 2:
									sql += String.Format(pdidClause, "=") + firstNDCSection + secondNDCSection + thirdNDCSection + "'";
									break;
							}
							break;
						case 5:
							switch (thirdNDCSection.Length)
							{
								case 0:
									// Drops the trailing quote so that the in ( ... ) list from
									// getPaddedNDCValue, which quotes its own values, can follow.
									pdidClause = pdidClause.Substring(0, pdidClause.Length - 1);
									sql += String.Format(pdidClause, "in (") + getPaddedNDCValue(firstNDCSection + secondNDCSection, galritixPDFCUPCsOnly) + ")" + String.Format(formatClause, "in (") + galritixPDFCUPC5032 + "','" + galritixPDFCUPC5401 + "','" + galritixPDFCUPC5410 + "')";
									break;
							}
							break;
						case 6:
							switch (thirdNDCSection.Length)
							{
								case 0:
									sql += String.Format(pdidClause, "=") + firstNDCSection + secondNDCSection + "'";
									break;
							}
							break;
					}
					break;
			}
			// No case appended anything, so the section lengths (e.g. 3-3 or 5-4-3) match no
			// supported layout.
			if (sql.Length == _baseSQL.Length)
			{
				throw new ArgumentException(String.Format(Utilities.GetResourceMessageString("NDCSearch_InvalidPartialNDC"), partialNDC), "PartialNDC");
			}
			return sql;
		}

		/// <summary>
		/// Returns true if the text holds only the characters '0' to '9'.
		/// </summary>
		private static bool isDigitsOnly(string text)
		{
			// Only ASCII '0' to '9' pass; other Unicode digits are rejected.
			foreach (char c in text)
			{
				if (c < '0' || c > '9')
					return false;
			}
			return true;
		}

		/// <summary>
		/// Pads the NDC partial value to the correct IDC11 validation number for the 
		/// supplied format value.
		/// </summary>
		private static string getPaddedNDCValue(string partialNDC, int formatCode)
		{
			// Format codes with no case below return an empty string.
			string NDCValue = "";

			switch (formatCode)
			{
				case galritixPDFCNDC5032:
					// Inserts '0' after the first five digits, e.g. "12345678" becomes
					// "123450678"; needs at least five characters.
					NDCValue = partialNDC.Substring(0, 5) + "0" + partialNDC.Substring(5);
					break;
				case galritixPDFCNDC0442:
				case galritixPDFCHRI0442:
					NDCValue = "0" + partialNDC;
					break;
				//ALL or UPC Codes 
				case galritixPDFCUPCsOnly:
				case galritixPDFCAllTypes:
					// Expects exactly 10 digits and builds three quoted 11-digit candidates. The
					// '0' goes at the end, after digit five, or before the last digit. The
					// UPC-only path stops here.
					NDCValue = "'" + partialNDC + "0','" + partialNDC.Substring(0, 5) + "0" + partialNDC.Substring(5) + "','" +
							   partialNDC.Substring(0, 9) + "0" + partialNDC.Substring(9) + "'";
					break;
			}
			if (formatCode == galritixPDFCAllTypes)
			{
				// Only the all-types search adds the fourth candidate with a leading '0'.
				NDCValue = NDCValue + ",'0" + partialNDC + "'";
			}
			return NDCValue;
		}

		//Given a SQL statement, return an array of PackagedDrugs.
		private static PackagedDrug[] getPackagedDrugs(string sql)
		{
			List<PackagedDrug> li = new List<PackagedDrug>();

			DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("NDC_Search_Dynamic", sql);
			UnivID id;
			PackagedDrug item = null;
			foreach (DataRow row in dt.Rows)
			{
				// The first result column is taken as the PDID that forms the cache key.
				id = new UnivID(UnivIDDomain.GALRITIX, PackagedDrug.UnividType, Utils.GetString(row, 0));
				item = (PackagedDrug)PackagedDrug.getCache().GetItem(id);
				if (item == null)
				{
					// On a cache miss the row itself builds the drug, which is then added to the
					// cache lazily so later searches reuse the same instance.
					item = new PackagedDrug(row);
					PackagedDrug.getCache().PutLazy(item);
				}
				// Results keep the row order of the query.
				li.Add(item);
			}
			dt.Dispose();
			return li.ToArray();
		}

     /// <summary>
     /// Every builder starts from this text, and formatPDIDFromPartialNDC compares against its
     /// length to tell whether any condition was added.
     /// </summary>
     private static string _baseSQL = Utilities.GetSQLText("NDC_SearchBaseSQL");
	}
}
