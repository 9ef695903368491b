using System;
using System.Text;
using System.Data;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
	/// <summary>
	/// Provides an object that represents a drug's membership in a classification.
	/// Instances of this class are not created directly, but are accessed through
	/// properties of other objects.
	/// </summary>
	public class ClassificationDrugLink : IComparable<ClassificationDrugLink>
	{
		// The database table for ClassificationDrugLink does not have a RefreshDate
		// field, so cached versions could not be refreshed properly; instances of
		// this class are therefore not cached at all.

		/// <summary>
		/// DrugName UniversalID database field index
		/// </summary>
		private const int FLD_DRUG_ID = 0;

		/// <summary>
		/// Classification UniversalID database field index
		/// </summary>
		private const int FLD_CLASS_ID = 1;

		/// <summary>
		/// Common Use indicator database field index
		/// </summary>
		private const int FLD_COMMON_USE = 2;

		/// <summary>
		/// Default Use indicator database field index
		/// </summary>
		private const int FLD_DEFAULT_USE = 3;

		/// <summary>
		/// Relative Order number database field index
		/// </summary>
		private const int FLD_RELATIVE_ORDER = 4;

		/// <summary>
		/// DrugName UnivID (as a string)
		/// </summary>
		private string drugID;

		/// <summary>
		/// Classification UnivID (as a string)
		/// </summary>
		private string classID;

		/// <summary>
		/// Is the drug a common use drug of the classification
		/// </summary>
		private bool commonUse;

		/// <summary>
		/// Is the drug a default drug for the classification
		/// </summary>
		private bool defaultUse;

		/// <summary>
		/// Relative order of the drug within the classification
		/// </summary>
		private int relativeOrder;

		/// <summary>
		/// Constructs an instance of this class from a single-row DataRow from the
		/// database.
		/// </summary>
		/// <param name="row"></param>
		internal ClassificationDrugLink(DataRow row)
		{
			// Get the data from the database values
			drugID = Utils.GetString(row, FLD_DRUG_ID);
			// Column positions come from the FLD_ constants, so the query feeding this row must
			// return drug ID, class ID, common use, default use and relative order in that order.
			classID = Utils.GetString(row, FLD_CLASS_ID);
            commonUse = Utils.GetIndicator(row, FLD_COMMON_USE);
            defaultUse = Utils.GetIndicator(row, FLD_DEFAULT_USE);
            relativeOrder = Utils.GetInt32(row, FLD_RELATIVE_ORDER);
		}

		/// <summary>
		/// Used where the values are already known and no database row is at hand; the arguments
		/// are stored exactly as passed.
		/// </summary>
		internal ClassificationDrugLink(String drugid, String classid, bool commonuse, bool defaultuse, int relativeorder)
		{
			drugID = drugid;
			classID = classid;
			commonUse = commonuse;
			defaultUse = defaultuse;
			relativeOrder = relativeorder;
		}

		/// <summary>
		/// Get the DrugName UniversalID
		/// </summary>
		public UnivID DrugUnivID
		{
			get
			{
				// A new UnivID is built from the stored string on every read, so two reads return
				// separate objects for the same ID.
				return new UnivID(drugID);
			}
		}

		/// <summary>
		/// Get the Classification UniversalID
		/// </summary>
		public UnivID ClassificationUnivID
		{
			get
			{
				return new UnivID(classID);
			}
		}

		/// <summary>
		/// Is the drug a common use drug within the classification?
		/// </summary>
		/// <returns>The Common Use indicator of the drug within the classification.</returns>
		public Boolean CommonUseInd
		{
			get
			{
				return commonUse;
			}
		}

		/// <summary>
		/// Is the drug a default drug within the classification?
		/// </summary>
		/// <returns>The Default Use indicator of the drug within the classification.</returns>
		public Boolean DefaultUseInd
		{
			get
			{
				return defaultUse;
			}
		}

		/// <summary>
		/// Gets the relative order
		/// </summary>
		/// <returns>An integer indicating a relative order for the drug within the
		/// classification</returns>
		public int RelativeOrder
		{
			get
			{
				return relativeOrder;
			}
		}

		/// <summary>
		/// Compares one ClassificationDrugLink instance to another.  This will test for the
		/// same Classification AND the same DrugName, so that the same DrugName in a different
		/// Classification will test as NOT equal.
		/// </summary>
		/// <param name="item">ClassificationDrugLink to test against</param>
		/// <returns>0 = No difference in ClassificationDrugLink instances;
		/// any other value = the two instances are 'different'.</returns>
		public int CompareTo(ClassificationDrugLink item)
		{
			// A null item always compares as 'different'.
			int result = 1;

			// A null item keeps the starting value of 1, so a null argument always sorts after
			// this instance.
			if (item != null)
			{
				// Test for same Classification (As Int) AND the same Drug in a different Classification (as Int)
				// This will let us eliminate duplicate drugs links for two instances representing the same Drug's
				// membership in the same Classification.
				result = this.DrugUnivID.IDAsInt.CompareTo(item.DrugUnivID.IDAsInt);
				// The drug IDs are compared first; when they are equal, the classification IDs
				// decide the result, so a zero means both the drug and the classification match.
				if (result == 0)
				{
					result = String.CompareOrdinal(this.ClassificationUnivID.ID.ToString(), item.ClassificationUnivID.ID.ToString());
				}
			}

			// Zero means same drug in the same classification; any other value means the links differ.
			return result;
		}
	}
}
