using System;
using C = BrimeDex.APIShared.Content.Custom;

namespace BrimeDex.DIF4.Core
{
	/// <summary>
	/// Represents the Attribute Name and Value to be searched and filtered on.
	/// </summary>
	public sealed class  DrugFilterAttributeValue
	{
		 private C.CustomAttributeName attrName;
		/// <summary>
		/// Starts as an empty array so Values is not null when the name-only constructor is used.
		/// </summary>
		private  string[] attrValue = new string[0];
		
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="attributeName">The <see cref="BrimeDex.APIShared.Content.Custom">C.CustomAttributeName</see> to be searched.</param>
		public DrugFilterAttributeValue(C.CustomAttributeName attributeName)
		{
			attrName = attributeName;
			// No values are given here, so the filter is keyed by attribute name alone.
			attrValue = new string[0];
		}


		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="attributeName">The <see cref="BrimeDex.APIShared.Content.Custom">C.CustomAttributeName</see> to be searched.</param>
		/// <param name="attributeValue">A Value that only the items with this value are to be returned.</param>
		public DrugFilterAttributeValue(C.CustomAttributeName attributeName, string attributeValue)
		{
			attrName = attributeName;
			// A single value is stored as a one-element array, so Values always has the same shape
			// for consumers.
			attrValue = new string[1];
			attrValue[0] = attributeValue;
		}
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="attributeName">The <see cref="BrimeDex.APIShared.Content.Custom">C.CustomAttributeName</see> to be searched.</param>
		/// <param name="attributeValues">An array of Values.  Only the items with these values are to be returned.</param>
		public DrugFilterAttributeValue(C.CustomAttributeName attributeName, string[] attributeValues)
		{
			attrName = attributeName;
			// Stores the caller's array as given, without copying it or checking for null. Later
			// changes to that array show through Values.
			attrValue = attributeValues;
		}

		/// <summary>
		/// Gets the <see cref="BrimeDex.APIShared.Content.Custom">C.CustomAttributeName</see> to be searched and filtered on.
		/// </summary>
		public  C.CustomAttributeName Name
		{
			get { return attrName ; }
		}

		/// <summary>
		/// Gets the Values that are to filtered by.
		/// </summary>
		public   string [] Values
		{
			get { return attrValue ; }
		}
	}
}
