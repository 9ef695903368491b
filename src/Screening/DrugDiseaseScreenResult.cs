/*
 * Holds one drug-disease contraindication hit and builds its message once, in the constructor. The
 * template is chosen from four facts: whether the record's navigation code is Equal, whether the
 * primary drug is single-ingredient, whether a proxy drug was supplied, and the record's severity
 * code 1, 2 or 3. Drug, proxy drug and condition descriptions fill the template in an order that
 * differs for each branch. Results sort by message text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;
//HANDLE OBSOLETE WARNINGS
#pragma warning disable 0612
namespace BrimeDex.DIF4.Screening
{
	/// <summary>
	/// Stores the results from the drug-disease screen.
	/// </summary>
	[Serializable]
	public sealed class DrugDiseaseScreenResult : IScreenResult, IComparable<DrugDiseaseScreenResult>
	{
		#region data
		/// <summary>
		/// Primary drug; its IsSingleIngredient flag drives the template choice.
		/// </summary>
		private ScreenDrug drug;
		private List<ScreenDrug> drugs = new List<ScreenDrug>();
		/// <summary>
		/// A non-null proxy drug switches the message to the Proxy templates.
		/// </summary>
		private ScreenDrug proxyDrug;
		private List<ScreenDrug> proxyDrugs = new List<ScreenDrug>();
		/// <summary>
		/// Source record: supplies the hit descriptions, the severity and the hit condition id.
		/// </summary>
		private DrugDiseaseContraindicationRecord ddcmRecord;
		private Boolean isSingleIngredient = true;
		private Multistring screenMessage;
		private ScreenCondition condition;
		private ScreenCondition proxyCondition;
		/// <summary>
		/// Equal selects the Equivalent templates; any other value selects the Related ones.
		/// </summary>
		private MedicalConditionNavigationCode navcode;
		#endregion
		#region Constructors & Methods
		/// <summary>
		/// Internal constructor for use by the toolkit.
		/// The proxy drug and proxy condition are used to tell if this result was based upon a proxy condition or drug.
		/// If either are non-null then this is considered a proxy-based result.
		/// </summary>
		internal DrugDiseaseScreenResult(ScreenDrug drug, ScreenCondition cond, DrugDiseaseContraindicationRecord ddcmRecord, MedicalConditionNavigationCode navcode, List<ScreenDrug> duplicateDrugs = null, ScreenDrug proxyDrug = null, ScreenCondition proxyCond = null, List<ScreenDrug> proxyDrugs = null)
		{
			this.drug = drug;
            // A null or empty duplicate list becomes a one-item list of the primary drug.
            this.drugs = duplicateDrugs != null && duplicateDrugs.Count > 0 ? duplicateDrugs : new List<ScreenDrug>() { drug };
			this.ddcmRecord = ddcmRecord;
			this.navcode = navcode;
			this.condition = cond;
			// Only the primary drug's ingredient flag is read; duplicate drugs do not change it.
			this.isSingleIngredient = drug.IsSingleIngredient;

			this.proxyDrug = proxyDrug;
			// The message reads this list only when ProxyDrug is set.
			this.proxyDrugs = proxyDrugs != null && proxyDrugs.Count > 0 ? proxyDrugs : new List<ScreenDrug>() { proxyDrug };
			this.proxyCondition = proxyCond;

			this.screenMessage = this.buildScreeningMessage();
		}

        /// <summary>
        /// Replaces the drug list only. ScreenMessage keeps the text built in the constructor from
        /// the earlier list.
        /// </summary>
        internal void SetScreenDrugs(List<ScreenDrug> drugs)
        {
            this.drugs = drugs;
        }

		private Multistring buildScreeningMessage()
		{
			string desc1 = string.Empty;
			string desc2 = string.Empty;
			string proxyDrugDesc = string.Empty;
			string proxyCondDesc = string.Empty;
			// here we are initializing to pull the medical_condition.hit_condition_desc value and the drug_name.hit_drug_desc value
			string mdhCondDesc = this.ddcmRecord.HitConditionDescription.ToString();
			string mdhDrugDesc = this.ddcmRecord.HitDrugDescription.ToString();

			desc1 = Utilities.buildNoDupScreenDrugSortedCommaString(this.GetDrugs(), "and");
			if (this.ProxyDrug != null)
				proxyDrugDesc = Utilities.buildNoDupScreenDrugSortedCommaString(this.GetProxyDrugs(), "and");

			if (this.condition != null)
			{
				// A non-empty custom description overrides the coded one, and the same rule
				// applies to the proxy condition below. desc2 stays empty when there is no
				// condition.
				if (condition.CustomDescription.Length > 0)
				{
					desc2 = this.condition.CustomDescription;
				}
				else
				{
					desc2 = this.condition.Description.ToString();
				}
			}

			if (this.proxyCondition != null)
			{
				if (proxyCondition.CustomDescription.Length > 0)
				{
					proxyCondDesc = this.proxyCondition.CustomDescription;
				}
				else
				{
					proxyCondDesc = this.proxyCondition.Description.ToString();
				}
			}

			// this is a QA operation that removes a trailing period
			if (mdhCondDesc.EndsWith("."))
			{
                // Example: "Renal failure." becomes "Renal failure". Only one final period is
                // removed, so text ending ".." keeps one.
                mdhCondDesc = mdhCondDesc.Remove(mdhCondDesc.Length - 1);
			}

			// This default key survives only when the severity code is none of 1, 2 or 3, since
			// each switch below overwrites it otherwise.
			string messageResourceKey = "ScreeningMessage_DDCM_Related_SingleIngredient";
			string drugDescKey = "";
			// Suffix for several distinct drug descriptions, appended only by the Equivalent
			// templates with severity 1. Example: drugs shown as "X and Y" with code 1 on the
			// Equal, single-ingredient, non-proxy path give
			// ScreeningMessage_DDCM_Equivalent_SingleIngredient_Contraindicated_MultipleDescriptions.
			if (this.GetDrugs().Length > 1 && desc1.Contains(" and "))
			{
				drugDescKey = "_MultipleDescriptions";
			}
            
			string screenMessage;
			// The Equal navigation code picks the Equivalent templates; every other code falls to
			// the Related templates in the else branch.
			if (this.navcode.Equals(MedicalConditionNavigationCode.Equal))
			{
				//"... route to ... as *** ***, poses a significant health risk, as patients experiencing this condition are unable to metabolize *** *** sufficiently.
				//Consider ***(an) alternative therapy(ies) ***."
				if (this.isSingleIngredient)
				{
					// This is a Single Ingredient drug.
                    if (this.ProxyDrug != null)
                    {
						// This is a Proxy Drug screen.
                        switch (this.ddcmRecord.SeverityLevelCode.CodeValue.ToString())
                        {
                            case "1":
                                messageResourceKey = "ScreeningMessage_DDCM_Proxy_Equivalent_SingleIngredient_Contraindicated";
                                messageResourceKey = messageResourceKey + drugDescKey;
                                break;
                            case "2":
                                messageResourceKey = "ScreeningMessage_DDCM_Proxy_Equivalent_SingleIngredient_Severe";
                                break;
                            case "3":
                                messageResourceKey = "ScreeningMessage_DDCM_Proxy_Equivalent_SingleIngredient_Moderate";
                                break;
                        }

						// Proxy equivalent, single ingredient: arguments are proxy condition,
						// drugs, then proxy drugs.
						screenMessage = Utilities.FormatMessage(messageResourceKey, proxyCondDesc, desc1, proxyDrugDesc);
                    }
                    else
                    {
                        switch (this.ddcmRecord.SeverityLevelCode.CodeValue.ToString())
                        {
                            case "1":
                                messageResourceKey = "ScreeningMessage_DDCM_Equivalent_SingleIngredient_Contraindicated";
                                messageResourceKey = messageResourceKey + drugDescKey;
                                break;
                            case "2":
                                messageResourceKey = "ScreeningMessage_DDCM_Equivalent_SingleIngredient_Severe";
                                break;
                            case "3":
                                messageResourceKey = "ScreeningMessage_DDCM_Equivalent_SingleIngredient_Moderate";
                                break;
                        }

						// Arguments are condition, drugs, then the hit condition text without its
						// final period.
						screenMessage = Utilities.FormatMessage(messageResourceKey, desc2, desc1, mdhCondDesc);
                    }
				}
				else // This is a Multi Ingredient drug.
				{
                    if (this.ProxyDrug != null)
                    {
						// This is a Proxy Drug screen.
                        switch (this.ddcmRecord.SeverityLevelCode.CodeValue.ToString())
                        {
                            case "1":
                                messageResourceKey = "ScreeningMessage_DDCM_Proxy_Equivalent_MultiIngredient_Contraindicated";
                                messageResourceKey = messageResourceKey + drugDescKey;
                                break;
                            case "2":
                                messageResourceKey = "ScreeningMessage_DDCM_Proxy_Equivalent_MultiIngredient_Severe";
                                break;
                            case "3":
                                messageResourceKey = "ScreeningMessage_DDCM_Proxy_Equivalent_MultiIngredient_Moderate";
                                break;
                        }

						// The multi-ingredient proxy templates also take the record's hit drug
						// text, as the third argument.
						screenMessage = Utilities.FormatMessage(messageResourceKey, proxyCondDesc, desc1, mdhDrugDesc, proxyDrugDesc);
                    }
                    else
                    {
                        switch (this.ddcmRecord.SeverityLevelCode.CodeValue.ToString())
                        {
                            case "1":
                                messageResourceKey = "ScreeningMessage_DDCM_Equivalent_MultiIngredient_Contraindicated";
                                messageResourceKey = messageResourceKey + drugDescKey;
                                break;
                            case "2":
                                messageResourceKey = "ScreeningMessage_DDCM_Equivalent_MultiIngredient_Severe";
                                break;
                            case "3":
                                messageResourceKey = "ScreeningMessage_DDCM_Equivalent_MultiIngredient_Moderate";
                                break;
                        }

						// The hit drug text goes before the hit condition text.
						screenMessage = Utilities.FormatMessage(messageResourceKey, desc2, desc1, mdhDrugDesc, mdhCondDesc);
					}
				}
			}
			else
			{
				//back to front "... route to ... as *** ***, which is contraindicated and can pose a significant health risk in patients experiencing this condition. 
				//Consider ***(an) alternative therapy(ies) ***." **
                
				if (this.isSingleIngredient)
				{
					// This is a Single Ingredient drug.
                    if (this.ProxyDrug != null)
                    {
						// This is a Proxy Drug screen.
                        switch (this.ddcmRecord.SeverityLevelCode.CodeValue.ToString())
                        {
                            // Related templates never append the multiple-descriptions suffix,
                            // whatever the severity.
                            case "1":
                                messageResourceKey = "ScreeningMessage_DDCM_Proxy_Related_SingleIngredient_Contraindicated";
                                break;
                            case "2":
                                messageResourceKey = "ScreeningMessage_DDCM_Proxy_Related_SingleIngredient_Severe";
                                break;
                            case "3":
                                messageResourceKey = "ScreeningMessage_DDCM_Proxy_Related_SingleIngredient_Moderate";
                                break;
                        }

						// In Related proxy messages the hit condition text comes first and the
						// proxy condition comes last.
						screenMessage = Utilities.FormatMessage(messageResourceKey, mdhCondDesc, desc1, proxyDrugDesc, proxyCondDesc);
                    }
                    else
                    {
                        switch (this.ddcmRecord.SeverityLevelCode.CodeValue.ToString())
                        {
                            case "1":
                                messageResourceKey = "ScreeningMessage_DDCM_Related_SingleIngredient_Contraindicated";
                                break;
                            case "2":
                                messageResourceKey = "ScreeningMessage_DDCM_Related_SingleIngredient_Severe";
                                break;
                            case "3":
                                messageResourceKey = "ScreeningMessage_DDCM_Related_SingleIngredient_Moderate";
                                break;
                        }

						// Same arguments as the non-proxy Equivalent single-ingredient case, but
						// with a Related template.
						screenMessage = Utilities.FormatMessage(messageResourceKey, desc2, desc1, mdhCondDesc);
                    }
				}
				else // This is a Multi Ingredient drug.
				{
                    if (this.ProxyDrug != null)
                    {
						// This is a Proxy Drug screen.
						switch (this.ddcmRecord.SeverityLevelCode.CodeValue.ToString())
						{
							case "1":
								messageResourceKey = "ScreeningMessage_DDCM_Proxy_Related_MultiIngredient_Contraindicated";
								break;
							case "2":
								messageResourceKey = "ScreeningMessage_DDCM_Proxy_Related_MultiIngredient_Severe";
								break;
							case "3":
								messageResourceKey = "ScreeningMessage_DDCM_Proxy_Related_MultiIngredient_Moderate";
								break;
						}

						// Five arguments: hit condition, drugs, hit drug, proxy drugs, then proxy
						// condition.
						screenMessage = Utilities.FormatMessage(messageResourceKey, mdhCondDesc, desc1, mdhDrugDesc, proxyDrugDesc, proxyCondDesc);
                    }
                    else
                    {
                        switch (this.ddcmRecord.SeverityLevelCode.CodeValue.ToString())
                        {
                            case "1":
                                messageResourceKey = "ScreeningMessage_DDCM_Related_MultiIngredient_Contraindicated";
                                break;
                            case "2":
                                messageResourceKey = "ScreeningMessage_DDCM_Related_MultiIngredient_Severe";
                                break;
                            case "3":
                                messageResourceKey = "ScreeningMessage_DDCM_Related_MultiIngredient_Moderate";
                                break;
                        }
						screenMessage = Utilities.FormatMessage(messageResourceKey, desc2, desc1, mdhDrugDesc, mdhCondDesc);
					}
				}
			}
			return new Multistring(screenMessage);
		}

		#endregion

		#region Public Methods

		public MedicalCondition GetMedicalCondition()
		{
			// Looks up the condition by the record's hit condition id, read as a DXID.
			return DIF4.Core.MedicalCondition.GetInstance(this.ddcmRecord.HitConditionId.ToString(), MedicalConditionIDType.DXID);
		}

		public ScreenDrug[] GetDrugs()
		{
			return this.drugs.ToArray();
		}

		public ScreenDrug[] GetProxyDrugs()
		{
			// Array copy of the proxy list; see the constructor for what it holds when no list was
			// passed.
			return this.proxyDrugs.ToArray();
		}
		#endregion
		#region result data (DDCM)
		public ScreenCondition ScreenCondition
		{
			get { return this.condition; }
		}

		public DrugDiseaseContraindicationRecord GetDrugDiseaseContraindicationRecord()
		{
			return this.ddcmRecord;
		}

		#endregion
		#region result data (proxy)
		public ScreenCondition ProxyCondition
		{
			get { return this.proxyCondition; }
		}

		public ScreenDrug ProxyDrug
		{
			get { return this.proxyDrug; }
		}

		/// <summary>
		/// Returns true if the result was based on a proxy indication or r condition.  This is determined by checking
		/// ProxyDrug != null || ProxyCondition != null
		/// </summary>
		public Boolean IsProxyBasedResult
		{
			// Either proxy alone makes this a proxy result, though only ProxyDrug changes the
			// message template.
			get { return this.proxyDrug != null || this.proxyCondition != null; }
		}
		#endregion
		#region result data (generic)
		/// <summary>
		/// Gets the screening message for this result.
		/// </summary>
		public Multistring ScreenMessage
		{
			get { return this.screenMessage; }
		}

		public Boolean ContainsDuplicateDrugs { get; internal set; }

		#endregion
		#region IComparable<DDCMsScreenResult> Members
		public int CompareTo(DrugDiseaseScreenResult other)
		{
			// A null other makes this result compare greater; otherwise results are ordered by
			// message text.
			if (other == null) return 1;
			return this.ScreenMessage.CompareTo(other.ScreenMessage);
		}
		#endregion
		#region Object Overrides
		public override string ToString()
		{
			return this.ScreenMessage.ToString();
		}
		#endregion
	}
}
