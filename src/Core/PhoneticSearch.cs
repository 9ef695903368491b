using System.Collections.Generic;

namespace BrimeDex.DIF4.Core
{
	/// <summary>
	/// Represents the phonetic search type that users must use.
	/// </summary>
	public sealed class PhoneticSearch
	{
		/// <summary>
		/// Set only by the private constructor and never changed afterwards, so each instance keeps
		/// one fixed name.
		/// </summary>
		private string description;

		/// <summary>
		/// Private, so the three static fields are the only instances and two values can be
		/// compared by reference.
		/// </summary>
		private PhoneticSearch(string desc)
		{
			this.description = desc;
		}



		/// <summary>
		/// Returns the name of this phonetic search type.
		/// </summary>
		/// <returns>
		/// A string representing the name of this phonetic search type.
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
		/// Returns all of the phonetic search types.
		/// </summary>
		/// <returns><see cref="PhoneticSearch">PhoneticSearch[]</see> with all the phonetic search types.</returns>
		public static PhoneticSearch[] GetAll()
		{
			// Lists every instance, so a new static instance must also be added here or callers of
			// GetAll will not see it.
			List<PhoneticSearch> lt = new List<PhoneticSearch>(3) { AfterEmpty, NoPhonetic, PhoneticOnly };
			return lt.ToArray();
		}

		/// <summary>
		/// Performs search against standard description field and phonetic description field with empties being phonetic.
		/// </summary>
		public static readonly PhoneticSearch AfterEmpty = new PhoneticSearch("After Empty");
		/// <summary>
		/// Performs search ONLY against standard description field.
		/// </summary>
		public static readonly PhoneticSearch NoPhonetic = new PhoneticSearch("No Phonetic");
		/// <summary>
		/// Performs search ONLY against the phonetic description field.
		/// </summary>
		public static readonly PhoneticSearch PhoneticOnly = new PhoneticSearch("Phonetic Only");

	}
}
