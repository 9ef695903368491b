using System.Collections.Generic;

namespace BrimeDex.DIF4.Core
{
	/// <summary>
	/// Represents the type of search that will be carried out.
	/// </summary>
	public sealed class SearchMethod
	{
		private string description;

		/// <summary>
		/// Private, so only the four static fields exist and values can be compared by reference.
		/// </summary>
		private SearchMethod(string desc)
		{
			this.description = desc;
		}
		/// <summary>
		/// Returns the name of this search method.
		/// </summary>
		/// <returns>
		/// A string representing the name of this search method.
		/// </returns>
		/// <remarks>
		/// <para><strong>Notes to Inheritors:</strong> Notes to Inheritors: 
		/// This type is immutable, as such, all properties are readonly.
		/// </para>
		/// </remarks>
		public override string ToString()
		{
			return this.description;
		}


		/// <summary>
		/// Returns all of the search methods.
		/// </summary>
		/// <returns><see cref="SearchMethod">SearchMethod[]</see> with all the search methods.</returns>
		public static SearchMethod[] GetAll()
		{
			// Every static instance must appear here, since GetAll is the only listing of the
			// methods.
			List<SearchMethod> lt = new List<SearchMethod>(3) { Contains, TextEquals, StartsWith, Exhaustive };
			return lt.ToArray();
		}

		/// <summary>
		/// Will check if string contains search string.
		/// </summary>
		public static readonly SearchMethod Contains = new SearchMethod("Contains");
		/// <summary>
		/// Will check if string exactly matches search string.
		/// </summary>
		public static readonly SearchMethod TextEquals = new SearchMethod("Equals"); 
		/// <summary>
		/// Will check if string starts with search string.
		/// </summary>
		public static readonly SearchMethod StartsWith = new SearchMethod("Starts With");
		/// <summary>
		/// Will perform a SearchMethod.StartsWith first.  If no results are found, a search method of Contains will then be performed.
		/// </summary>
		public static readonly SearchMethod Exhaustive = new SearchMethod("Exhaustive");
	}
}
