namespace BrimeDex.DIF4.Core.Dosing {
	using System;

	using BrimeDex.APIShared;
	using BrimeDex.APIShared.Content;

	/// <summary>
	/// Collection object for dose record filters
	/// </summary>
	/// <remarks>
	/// Throughout the GALRITIX API there are many instances of filter objects; these
	/// objects are (as you would expect) objects used to filter the query results
	/// being returned from the database.  The filters are basically a long set of
	/// OR statements in a query which filter the available dose records per filter
	/// object.  Generally speaking, these sets can be large in size; since database
	/// queries and results are expensive, and because there are often times where
	/// users are offering a selection of user options, it is often desired to
	/// only perform ONE query for a set of parameters, i.e. a repetitive flow
	/// where as long as the category and medicalcondition are the same the user
	/// may only be selecting different routes.  A perfect example of this is the
	/// different medical conditions in the <see cref="Content.HealthCondition"/>
	/// class, once a new set of dose records is pulled for those filters, a each
	/// iteration of the dose screening session can use the string to bypass another
	/// query.
	/// </remarks>
	[Serializable()]
	public sealed class DoseRecordFilter
		: System.Collections.CollectionBase
	{
		#region DoseRecordFilter methods
		/// <summary>
		/// Insert the DoseRecordFilter object into the collection
		/// </summary>
		/// <param name="obj">Object to insert</param>
		public void Add(
			CreatinineClearanceFilterItem obj)
		{
			// Each Add overload locks the underlying list so that adds from several threads do not
			// interleave. The typed overloads are the only way in, which keeps the collection to
			// these filter kinds. A null passed to an overload without its own check reaches
			// CollectionBase, whose validation throws ArgumentNullException.
			lock (this.List)
			{
				this.List.Add(obj);
			}
		}
		/// <summary>
		/// Insert the DoseRecordFilter object into the collection
		/// </summary>
		/// <param name="obj">Object to insert</param>
		public void Add(
			RenalDosingAdjustmentCode obj)
		{
			lock (this.List)
			{
				this.List.Add(obj);
			}
		}
		/// <summary>
		/// Insert the DoseRecordFilter object into the collection
		/// </summary>
		/// <param name="obj">Object to insert</param>
		public void Add(
			PatientAge obj)
		{
            lock (this.List)
            {
                this.List.Add(obj);
            }
		}
		/// <summary>
		/// Insert the DoseRecordFilter object into the collection
		/// </summary>
		/// <param name="obj">Object to insert</param>
		public void Add(
			MedicalCondition obj)
		{
			lock (this.List)
			{
				this.List.Add(obj);
			}
		}
		/// <summary>
		/// Insert the DoseRecordFilter object into the collection
		/// </summary>
		/// <param name="obj">Object to insert</param>
		public void Add(
			PatientWeight obj)
		{
			// A missing weight is dropped silently, so the filter simply has no weight entry.
			if (obj == null)
			{
				return;
			}
			lock (this.List)
			{
				this.List.Add(obj);
			}
		}
		/// <summary>
		/// Insert the DoseRecordFilter object into the collection
		/// </summary>
		/// <param name="obj">Object to insert</param>
		public void Add(
			PatientGestationalAge obj)
		{
			lock (this.List)
			{
				// A missing gestational age is stored as full term, so this filter kind is always
				// present once Add is called.
				if (obj == null)
				{
					obj = PatientGestationalAge.FullTerm;
				}
				this.List.Add(obj);
			}
		}
		/// <summary>
		/// Insert the DoseRecordFilter object into the collection
		/// </summary>
		/// <param name="obj">Object to insert</param>
		public void Add(
			ClinicalRoute obj)
		{
			lock (this.List)
			{
				this.List.Add(obj);
			}
		}
		/// <summary>
		/// Insert the DoseRecordFilter object into the collection
		/// </summary>
		/// <param name="obj">Object to insert</param>
		public void Add(
			DoseType obj)
		{
			lock (this.List)
			{
				this.List.Add(obj);
			}
		}
		/// <summary>
		/// Insert the DoseRecordFilter object into the collection
		/// </summary>
		/// <param name="obj">Object to insert</param>
		public void Add(
			DoseRecordOrganAdjustmentIndicator obj)
        {
            // Organ adjustment codes share the one list with every other filter kind. Nothing
            // checks for duplicates, so adding the same kind twice keeps both.
            lock (this.List)
            {
                this.List.Add(obj);
            }
		}
		#endregion
	}
}
