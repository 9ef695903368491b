using System;
using System.Text;
using BrimeDex.APIShared;
using System.Data;
using BrimeDex.DIF4.Core;

namespace BrimeDex.DIF4.Core
{
	/// <summary>
	/// Immutable object that describes one particular instance of a condition synonym.
	/// </summary>
	[Serializable]
	public sealed class MedicalConditionSynonym : CodeDescription
	{
		/// <summary>
		/// Set once in the static constructor, which also registers the cache the factory reads.
		/// </summary>
		public static readonly UnivIDTypeSearchable UnividType;

		private volatile MedicalConditionSynonymType medicalConditionSynonymType;

		/// <summary>
		/// Unused index that has the same value as FLD_SYNONYMID.
		/// </summary>
		private const int FLD_UNKNOWNATTHISTIME = 0;
		private const int FLD_SYNONYMID = 0;
		private const int FLD_DXID = 1;
		private const int FLD_NAMETYPECODE = 2;
		private const int FLD_DESCRIPTIONLONG = 3;

		private MedicalConditionSynonym(System.Data.DataRow row)
            : base(new UnivID(UnivIDDomain.GALRITIX, UnividType, Utils.GetInt32(row, FLD_SYNONYMID)),
            new Multistring(row[FLD_DESCRIPTIONLONG].ToString()))
        {
			// An empty name-type code leaves the synonym type null; an unknown code also yields
			// null.
			string value = Utils.GetString(row, FLD_NAMETYPECODE);
			if (!String.IsNullOrEmpty(value))
				medicalConditionSynonymType = MedicalConditionSynonymType.GetInstance(value);
		}

		static MedicalConditionSynonym()
        {
			// Registration must come before Cache.Register and before any lookup, because both the
			// cache and the factory are keyed by this type.
			UnividType = (UnivIDTypeSearchable)
			UnivIDTypeSearchable.Register("MEDCONSYNON", "Medical Condition Synonym", true, false,
				new Factory());
			Cache.Register(UnividType, new UnivIDCache(UnivIDDomain.GALRITIX, UnividType));
		}

		private static ICache getCache()
        {
			return Cache.GetCache(UnividType);
		}

		/// <summary>
        /// Factory method that returns a singleton object 
        /// instance, or null if the object doesn't exist.
        /// </summary>
		public static MedicalConditionSynonym GetInstance(int id)
        {
			return (MedicalConditionSynonym)GetInstance(UnividType, id);
		}

        /// <summary>
        /// Factory method that returns a singleton object 
        /// instance, or throws an exception if the object doesn't exist.
        /// </summary>
		public static new MedicalConditionSynonym GetInstanceX(int id)
        {
			return (MedicalConditionSynonym)GetInstanceX(UnividType, id);
		}

		/// <summary>
		/// Gets the medical condition synonym type of this synonym. <seealso cref="MedicalConditionSynonymType"/>
		/// </summary>
		public MedicalConditionSynonymType MedicalConditionSynonymType
		{
			get
			{
				return medicalConditionSynonymType;
			}
		}

		private sealed class Factory : UnivIDObjectFactorySearchable
        {
            public override UnivIDDomain UnivIDDomain
            {
                get
                {
                    return UnivIDDomain.GALRITIX;
                }
            }

            /// <summary>
            /// IDs from another domain give null without touching the database.
            /// </summary>
            public override IUnivIDObject GetInstance(UnivID univID)
            {
				if (!univID.Domain.Equals(UnivIDDomain))
					return null;

				// Checks the cache first; only a miss runs the load procedure, and only a found
				// row is cached, so absent IDs are queried again on every call.
				MedicalConditionSynonym synonym = (MedicalConditionSynonym)getCache().GetItem(univID);
				if (synonym == null)
                {
					DataConnectionSQLParameter par1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol 
						+ "par1", DbType.Int32, univID.IDAsInt);

					using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("MedicalConditionSynonym_Load", par1))
					{
						if (dt.Rows.Count > 0)
							getCache().Put(synonym = new MedicalConditionSynonym(dt.Rows[0]));
					}
				}
				return synonym;
			}
		}
	}
}
