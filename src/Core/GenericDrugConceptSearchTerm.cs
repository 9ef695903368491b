using System;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
	/// <summary>
	/// Represent a search term for a
	/// <see cref="GenericDrugConcept">GenericDrugConcept</see>
	/// </summary>
	[Serializable]
	public sealed class GenericDrugConceptSearchTerm : IComparable<GenericDrugConceptSearchTerm>
	{
		private Multistring searchText;
		private string drugNameTypeCode;
		private string regionCode;
		private int sequenceNumber;

		/// <summary>
		/// Only the raw code strings are stored; the typed codes are looked up again on each
		/// property read.
		/// </summary>
		internal GenericDrugConceptSearchTerm(string searchText, string typeCode, string regionCode, int seqNumber)
		{
			this.searchText = new Multistring(searchText);
			this.drugNameTypeCode = typeCode;
			this.regionCode = regionCode;
			this.sequenceNumber = seqNumber;
		}
	
		/// <summary>
		/// The text value of the search term, such as "Naprosyn" or
		/// "Cartia" or "Milk Of Magnesia".
		/// </summary>
		public Multistring SearchText
		{
			get {
				return searchText;
			}
		}
	
		/// <summary>
		/// The type of the <em>SearchText</em>, which may be Brand, Generic, or
		/// Brand Name And Generic.
		/// </summary>
		/// <returns>
		/// A <see cref="DrugNameTypeCode">DrugNameTypeCode</see> instance represents
		/// the name type. This value will never be <b>null</b>.
		/// </returns>
		public DrugNameTypeCode NameTypeCode
		{
			get
			{
				// This lookup returns null for a value that is not a type 20 code, which CompareTo
				// and Equals then dereference.
				return DrugNameTypeCode.GetInstance(drugNameTypeCode);
			}
		}
	
		/// <summary>
		/// The geographic region of the <em> SearchText</em>.
		/// </summary>
		/// <returns>
		/// A <see cref="RegionCode">RegionCode</see> instance represents
		/// the regional code. This value will be <b>null</b> if the search term is
		/// not specific to any geographic region.
		/// </returns>
		public RegionCode RegionCode
		{
			get
			{
				return RegionCode.GetInstance(regionCode);
			}
		}
	
		/// <summary>
		/// The sequence number is used to break ties in the alphabetized list of
		/// search terms whose <b>SearchText</b> property values are the same.
		/// </summary>
		/// <value>The sequence number.</value>
		public int SequenceNumber
		{
			get
			{
				return sequenceNumber;
			}
		}
	
		/// <summary>
		/// Compares the current instance with another <b>GenericDrugConceptSearchTerm</b> instance and returns an
		/// indication of their relative sort order.
		/// </summary>
		/// <param name="obj">A <b>GenericDrugConceptSearchTerm</b> object to compare to this instance.</param>
		/// <value>
		/// <para>
		/// Less than zero, if this instance preceeds <em>obj</em> in the sort
		/// order.
		/// </para>
		/// <para>
		/// Zero, if this instance occurs in the same position in the sort order as <em>obj</em>.
		/// </para>
		/// <para>
		/// Greater than zero, if this instance follows <em>obj</em> in the sort
		/// order, or <em>obj</em> is <b>null</b>.
		/// </para>
		/// </value>
		public int CompareTo(GenericDrugConceptSearchTerm obj)
		{
			// Sort order is search text, then name type, then region with no region first, then
			// sequence number.
			if (obj == null)
			{
				return 1;
			}else
			{
				int finalRes = this.SearchText.CompareTo(obj.SearchText);
				if (finalRes != 0)
				   return finalRes;
				
				finalRes = this.NameTypeCode.CompareTo(obj.NameTypeCode);
				if (finalRes != 0)
					return finalRes;
				
				// The casts make this a reference comparison through the base type rather than a
				// call to any operator declared on RegionCode.
				if ((GALRITIXCode)this.RegionCode != (GALRITIXCode)obj.RegionCode)
				{
					// A missing region sorts before any region; when obj has none, CompareTo below
					// gets null.
					if ((GALRITIXCode)this.RegionCode == null)
						return -1;
				
					finalRes = this.RegionCode.CompareTo(obj.RegionCode);
					if (finalRes != 0)
						       return finalRes;
				}
				// The sequence number is the last tie-break, so two terms compare as zero only
				// when it matches too.
				return this.SequenceNumber.CompareTo(obj.SequenceNumber);
			}
		}
	
		/// <summary>
		/// Returns a string representation of this <b>GenericDrugConceptSearchTerm</b> instance.
		/// </summary>
		/// <returns>
		/// The value of the <b>GenericDrugConceptSearchTerm.SearchText</b> property.
		/// </returns>
		public override string ToString()
		{
			return this.SearchText.ToString();
		}
		
		#region here is the Equal methods part
		/// <summary>
		/// Uses the same four fields as GetHashCode, so equal terms hash alike; this overload does
		/// not replace Object.Equals, so collections that call Object.Equals still compare by
		/// reference.
		/// </summary>
		public bool Equals(GenericDrugConceptSearchTerm obj)
		{
			if (obj == null)
				return false;
		
			if (this != null && this.SearchText.Equals(obj.SearchText) &&
			    this.NameTypeCode.Equals(obj.NameTypeCode) &&
			    this.SequenceNumber.Equals(obj.SequenceNumber) &&
			    ((object)this.RegionCode == null ? (object)obj.RegionCode == null : this.RegionCode.Equals(obj.RegionCode)))
			{
				return true;
			}
			return false;
		}
	
		public override int GetHashCode()
		{
			// Overflow wraps instead of throwing because of the unchecked block.
			unchecked 
			{
				/* 
				 * Choose an initial prime 
				 */
				int HASH_PRIME = 13;
				int HASH_MULTIPLIER = 7;
				int result = HASH_PRIME;
				
				//collect the whole class property value
				result = result * HASH_MULTIPLIER + (searchText == null ? 0 : searchText.GetHashCode());
				result = result * HASH_MULTIPLIER + sequenceNumber;
				// Hashes the stored code strings, not the looked-up code objects, so no lookup
				// happens while hashing.
				result = result * HASH_MULTIPLIER + (drugNameTypeCode == null ? 0 : drugNameTypeCode.GetHashCode());
				result = result * HASH_MULTIPLIER + (regionCode == null ? 0 : regionCode.GetHashCode());
			    return result;
			}
		}

		#endregion

	}
}
