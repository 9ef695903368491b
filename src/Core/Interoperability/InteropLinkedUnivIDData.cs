using System;
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;
using BrimeDex.DIF4.Core.Interoperability;

namespace BrimeDex.DIF4.Core.Interoperability
{
    /// <summary>
    /// A content object that carries fields of data that can be returned as the result 
    /// of a search performed in the Interoperabiltity.InteroperableDrug object. 
    /// <para>
    /// This isn't what you might think, it isn't just the UnivID from the linking table 
    /// along with some of its informational fields.  The original InteroperableDrug we
    /// found through the RxCUI or semantic type value (247 through 340401) through the 	 * LINK_RXCUI_FROM_STALLION_ITEM or LINK_SEM_TYP_FROM_STALLION_ITEM respectively.
    /// Either way, we drilled down deeply in MED_NAME, DF_DES and on to category and
    /// class.  So what we have at hand is every important field that carries a 
    /// polymorphic variation on this item.  
    /// </para>
    /// <para>
	/// All the fields are normally obtained in producing this type, except for the 
	/// .UnivID itself.  Normally our produced search results differ in very few details
	/// (often, two rows are virtually 99% identical) and when they differ it's almost
	/// singularly due to just one column.  But in coding, speed is often of critical 
	/// essence and so this edits into a space saved in writing the SQL.  See "Note" 
	/// delaration at the source.
	/// </para> 
	/// </summary>
    [Serializable()]
    public sealed class InteropLinkedUnivIDData
    {
        #region declarations

        UnivID _univID;
        bool _isPreferred;
        /// <summary>
        /// IsDrugAllergyPicklist reads this flag.
        /// </summary>
        bool _isDamPicklist;
        bool _isMultiSet;
        /// <summary>
        /// IsDerivedFromRelatedIngredients reads this flag; the property name and the field name
        /// differ.
        /// </summary>
        bool _isRelated;
        bool _isPartial;
        string _rxcui;
        string _addDate;
        string _inactiveDate;
        string _valueSetID;

        #endregion

        #region Property members

        /// <summary>
        /// Obtains the UnivID associated with this object.  There is no corresponding
        /// property since this is why the object exists to start with.
        /// </summary>
        public UnivID UnivID
        {
            get { return _univID; }
        }

        /// <summary>
        /// Returns true if this item is marked as the suggested primary link. Just 
        /// because it is doesn't mean, necessarily, that it is the single one of choice.
        /// Please review the logic in iOP.
        /// </summary>
        public bool IsPreferred
        {
            get { return _isPreferred; }
        }

        /// <summary>
        /// Returns true if this item has been marked as a drug allergy picklist item.  
        /// Returns false otherwise.
        /// </summary>
        public bool IsDrugAllergyPicklist
        {
            get { return _isDamPicklist; }
        }

        /// <summary>
        /// Identifies if the row in the linkages table already captures, together with
        /// its associated/related lateral (similar) data rows (within the set), a 
        /// complete depiction of the associated RxCUI.  
        /// <para>
		/// .For example, Zocor (Brand) with rxcui=179309 (Simvastatin systemic 
		/// 10 MG Oral Tablet [Zocor]) while there are three records for that
		/// same precise RxCUI semantic type, all unique, they don't add up to the
		/// optimal representation. You must take a single each for each and all 
		/// of:
		/// <br/>
		/// <remark>
		/// .Simvastatin "active ingredient" SemType=824754
		/// .Zocor "brand name"              SemType=831367
		/// .Tablet "form"                   SemType=824754
		/// </remark>
		/// <br/>
		/// To capture this, a row in the lateral same-set additional link data 
		/// to those related to it BUT NOT MARKED MSET=Y would normally exist, 
		/// the form the drug comes in isn't in here, securing it from the 
		/// strength and ingredients doesn't take you to a single representative.
		/// Additional brands are out there, etc.
		/// For RxNorm, from BrandedPack, I'd want to link in to: BrandedDrug 
		/// (containing my Pack) and any related ClincialDrugs for it.  
		/// So that's what this routine does.
		/// </para>
		/// </summary>
        public bool IsMultiSet
        {
            get { return _isMultiSet; }
        }

        /// <summary>
		/// If this item is not designated as a multi-set, this item indicates if the 
		/// items were obtained singularly or gathered as individual items (some or 
		/// all) and are unrelated to each other.  Another words, there is not ONE CUI
		/// that represents them all in one concept (similar to Madder/Atropine 
		/// as MSet on items above).
		/// </summary>
        public bool IsDerivedFromRelatedIngredients
        {
            get { return _isRelated; }
        }

        /// <summary>
		/// This is part of the search logic. It purposely retrieves items when a 
		/// MULTI-INGREDIENT conditions exist, to locate al objects that contain (but 
		/// may not be type-equal to) the passed code. This indicator identifies if 
		/// the concept is a SemanticType natural combo like Albuterol/Ipratropium which
		/// an otherwise search on 185 (SCD) or 184 (Albuterol..) would not return.
		/// </summary>        
        /// <returns>False if this item was not marked as "partial" and the SemanticType
        /// is needed to "buttress" this object.</returns>
        public bool IsPartial
        {
            get { return _isPartial; }
        }

        /// <summary>
        /// Returns the rxcui associated with the UnivID of this object.
        /// </summary>
        public string RxCUI
        {
            get { return _rxcui; }
        }

        /// <summary>
        /// Date when link was added.
        /// </summary>
        public string LinkAddDate
        {
            get { return _addDate; }
        }

        /// <summary>
        /// Date when link was inactivated.
        /// </summary>
        public string LinkInactiveDate
        {
            get { return _inactiveDate; }
        }

        #endregion

        /// <summary>
        /// Nothing shown here locks on this object.
        /// </summary>
        object locker = new object();

        #region Constructor

        /// <summary>
        /// Every field is set once here and only getters exist, so an instance does not change
        /// after it is built.
        /// </summary>
        internal InteropLinkedUnivIDData(
            string univID,
            bool isPreferred, bool isDamPicklist,
            bool isMultiSet, bool isRelated, bool isPartial,
            string rxcui, string addDate, string inactiveDate,
            string valueSetID)
        {

            // The string is wrapped in a UnivID at construction, so an unparsable value fails here
            // rather than when the property is read.
            _univID = new UnivID(univID);
            _isPreferred = isPreferred;
            _isDamPicklist = isDamPicklist;
            _isMultiSet = isMultiSet;
            _isRelated = isRelated;
            _isPartial = isPartial;
            // The RxCUI is kept as a string exactly as passed in; it is not checked against the
            // UnivID.
            _rxcui = rxcui;
            // The dates are kept as strings, so any formatting or parsing is left to the caller.
            _addDate = addDate;
            _inactiveDate = inactiveDate;
            // This value is stored, but no property in this class exposes it.
            _valueSetID = valueSetID;
        }

        #endregion
    }
}
