using System;
using System.Text;
using System.Data;
using System.Reflection;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
	/// <summary>
	/// Encapsulates the FWStatus database table.
	/// </summary>
	[Serializable]
	public sealed class FWStatus
	{
		// FWStatus table fields
		private const Int32 FLD_VERSION_KEY					= 0;			//	VersionKey, FK to VALIDATION
		/// <summary>
		/// Ordinals must match the column order of the FWStatus_Load result set; reordering that
		/// query shifts every field.
		/// </summary>
		private const Int32 FLD_DB_VERSION					= 1;			//	DatabaseVersion
		private const Int32 FLD_COUNTRY						= 2;			//	Country
		private const Int32 FLD_FREQUENCY					= 3;			//	Frequency
		private const Int32 FLD_PRODUCTION_DATE				= 4;			//	ProductionDate
		private const Int32 FLD_VERSION_COMMENT				= 5;			//	VersionComment

		/// <summary>
		/// All fields stay null when the query returns no rows, since only the software version is
		/// set in that case.
		/// </summary>
		private String versionKey						= null;
		private String databaseVersion					= null;
		private String country							= null;
		private String frequency						= null;
		private String productionDate					= null;
		private String comment							= null;
		private String softwareVersion					= null;

		/// <summary>
		/// Constructs a new instance of the <see cref="FWStatus"/> class.
		/// </summary>
		public FWStatus()
		{

			// The DataTable is disposed at the end of the using, so every value is copied out as a
			// string before then.
			using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("FWStatus_Load"))
				if (dt.Rows.Count > 0)
				{
					// Only the first row is read; any further rows are ignored.
					DataRow row = dt.Rows[0];

					versionKey = Utils.GetString(row, FLD_VERSION_KEY);
					databaseVersion = Utils.GetString(row, FLD_DB_VERSION);
					country = Utils.GetString(row, FLD_COUNTRY);
					frequency = Utils.GetString(row, FLD_FREQUENCY);
					productionDate = Utils.GetString(row, FLD_PRODUCTION_DATE);
					comment = Utils.GetString(row, FLD_VERSION_COMMENT);
				}

			// Taken from this assembly's version, not the database, so it is filled even when
			// FWStatus has no rows.
			softwareVersion = Assembly.GetAssembly(typeof(FWStatus)).GetName().Version.ToString();
		}

		/// <summary>
		/// Gets the version key value.
		/// </summary>
		public String VersionKey
		{
			get { return this.versionKey; }
		}

		/// <summary>
		/// Gets the database version value.
		/// </summary>
		public String DatabaseVersion
		{
			get { return this.databaseVersion; }
		}

		/// <summary>
		/// Gets the country value.
		/// </summary>
		public String Country
		{
			get { return this.country; }
		}

		/// <summary>
		/// Gets the frequency value.
		/// </summary>
		public String Frequency
		{
			get { return this.frequency; }
		}

		/// <summary>
		/// Gets the production date value.
		/// </summary>
		public String ProductionDate
		{
			get { return this.productionDate; }
		}

		/// <summary>
		/// Gets the software version.
		/// </summary>
		public String SoftwareVersion
		{
			get { return this.softwareVersion; }
		}

		/// <summary>
		/// Gets the comment value.
		/// </summary>
		public String Comment
		{
			get { return this.comment; }
		}

		/// <summary>
		/// Returns the comment value of the current object.
		/// </summary>
		public override String ToString()
		{
			// Returns null when no status row was found.
			return comment;
		}
	}
}
