/*
 * Represents code-table entries identified by a code type ID and a code value. The static
 * constructor registers the ID type and its cache. The nested Factory then builds one entry from
 * each row of "GALRITIXCode_LoadAll". Lookups build a "type+value" UnivID and resolve it through
 * the ID, while GetAll and GetItems read the factory's cache. Each entry loads its long
 * description lazily with its own query and falls back to the short description.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
	/// <summary>
	/// Represents entries in the GALRITIX code tables.
	/// </summary>
	public class GALRITIXCode : CodeDescription
	{
		/// <summary>
		/// Set once by the static constructor and used as the type of every UnivID this class
		/// builds, so lookup keys and factory-built entries share it.
		/// </summary>
		public static readonly UnivIDType UnividType;

		/// <summary>
		/// Column positions in the rows the factory hands to the private row constructor.
		/// </summary>
		private const int FLD_CODE_TYPE = 0;
		private const int FLD_CODE_VALUE = 1;
		private const int FLD_CODE_DESCRIPTION = 2;
		private const int FLD_CODE_LONGDESCRIPTION = 3;

		private int codeTypeID;
		private string codeValue;
		private string longdescription;


		/// <summary>
		/// The type is registered before its cache because the cache registration is keyed by the
		/// returned UnividType.
		/// </summary>
		static GALRITIXCode()
		{
			UnividType = UnivIDType.Register("FDBCODE", "Code Description",
				new Factory(), true);
			Cache.Register(UnividType, new MyCache());
		}

		/// <summary>
		/// The ID key joins type and value with "+", e.g. type 5 and value "AB" give "5+AB", the
		/// same form GetInstance builds. An empty longdescription marks it as not yet loaded.
		/// </summary>
		private GALRITIXCode(System.Data.DataRow row) : 
			base(new UnivID(UnivIDDomain.GALRITIX, UnividType, row[FLD_CODE_TYPE].ToString() + "+" + row[FLD_CODE_VALUE].ToString()), 
			new Multistring(row[FLD_CODE_DESCRIPTION].ToString(), new CultureInfo("en-US"), false, MultistringType.LongDescription, null, null, null))
		{
			this.codeTypeID = Utils.GetInt32(row, FLD_CODE_TYPE);
			this.codeValue = Utils.GetString(row, FLD_CODE_VALUE);
			this.longdescription = "";
		}

		/// <summary>
		/// Sends type ID and value as parameters and appends each row's first column plus a space,
		/// then trims, so rows "Red" and "car" give "Red car". It appends to the current value, so
		/// it is only called while that value is empty.
		/// </summary>
		private void loadLongDescription()
		{
			List<DataConnectionSQLParameter> parameters = new List<DataConnectionSQLParameter>();
			parameters.Add(new 
				DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", System.Data.DbType.Int32, 
				this.codeTypeID));
			parameters.Add(new 
				DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2", System.Data.DbType.String, 
				this.codeValue));
			using (DataTable t = DataConnectionDIF4.GetInstance().ExecuteSQL("GALRITIXCode_GetLongDescription", 
				parameters,null))
			{
				foreach (DataRow r in t.Rows)
				{
					this.longdescription =  this.longdescription + Utils.GetString(r, 0) + " ";
				}
			}
			if (this.longdescription != null && this.longdescription.Length > 0)
			{
				this.longdescription = this.longdescription.Trim();
			}
		}


		/// <summary>
		/// Copies the ID, description, key fields and any long description already loaded.
		/// </summary>
		protected GALRITIXCode(GALRITIXCode code) : base(code.ID, code.Description)
		{
			this.codeTypeID = code.CodeTypeId;
			this.codeValue = code.CodeValue;
			this.longdescription = code.longdescription;
		}

		/// <summary>
		/// Builds the key in the same "type+value" form as the row constructor so the ID resolves
		/// to the cached entry.
		/// </summary>
		public static GALRITIXCode GetInstance(int codeTypeId, string codeValue)
		{
			UnivID id = new UnivID(UnivIDDomain.GALRITIX, UnividType,  
				codeTypeId + "+" + codeValue);
			return (GALRITIXCode) id.GetInstance();
		}

        public static GALRITIXCode GetInstanceX(int codeTypeId, string codeValue)
        {
		    UnivID id = new UnivID(UnivIDDomain.GALRITIX, UnividType,  
				codeTypeId + "+" + codeValue);
			return (GALRITIXCode) id.GetInstanceX();
        }

		/// <summary>
		/// Always throws, whatever ID is passed.
		/// </summary>
		public static IUnivIDObject GetInstance(UnivID univID)
		{
			throw new NotImplementedException("GetInstance(UnivID) is not implemented for this type.");
		}

        public static GALRITIXCode[] GetAll()
        {
            // The array is sized by a second cache read, and ToArray fills it.
            ICache c = getCache();
            return (GALRITIXCode[])c.ToArray(new GALRITIXCode[getCache().CurrentSize]);
        }

        private static ICache getCache()
        {
            return ((AllOrNoneFactory)UnivIDObjectFactory.GetFactory(UnividType)).GetCache();
        }

        private sealed class MyCache : AllOrNoneUnivIDCache
        {
            internal MyCache() : base(UnivIDDomain.GALRITIX, UnividType) { }
        }

        private sealed class Factory : AllOrNoneFactory
        {
            protected override IUnivIDObject GetInstance(DataRow row)
            {
                return new GALRITIXCode(row);
            }

            protected override string GetLoadAllSQL()
            {
                return "GALRITIXCode_LoadAll";
            }

            protected override UnivIDType GetUnivIDType()
            {
                return UnividType;
            }

            protected override IDataConnection GetDataConnection()
            {
                return DataConnectionDIF4.GetInstance();
            }
        }

		/// <summary>
		/// Returns an array of codes of the provided code type
		/// </summary>
		public static GALRITIXCode[] GetItems(int codeTypeId)
		{
            // Linear scan over every cached entry, keeping those whose type ID matches; an unknown
            // type gives an empty array.
            List<GALRITIXCode> tmpArray = new List<GALRITIXCode>();
            foreach (GALRITIXCode code in GetAll())
            {
                if (code.codeTypeID == codeTypeId)
                {
                    tmpArray.Add(code);
                }
            }
			return tmpArray.ToArray();
		}

		public int CodeTypeId
		{
			get
			{
				return this.codeTypeID;
			}
		}

		public string CodeValue
		{
			get
			{
				return this.codeValue;
			}
		}

		public string LongDescription
		{
			get
			{
				// If the type has long descriptions, the query runs and an empty result falls back
				// to Description. Otherwise Description is used directly. A non-empty result is
				// stored, so later reads skip the query.
				if (string.IsNullOrEmpty(this.longdescription))
				{
					if (CodeType.HasLongDescriptions)
					{
						this.loadLongDescription();
	                    if (string.IsNullOrEmpty(this.longdescription))
						{
							this.longdescription = ((object) this.Description).ToString();
						}
					}
					else
					{
						this.longdescription = ((object) this.Description).ToString();
					}
				}
				
				return this.longdescription;
			}
		}

		public GALRITIXCodeType CodeType
		{
			get
			{
				return GALRITIXCodeType.GetInstance(this.codeTypeID);
			}
		}

		public override bool Equals(object obj)
		{
			if (obj == null) 
			{
				return false;
			}

			GALRITIXCode c = obj as GALRITIXCode;
			if ((object) c == null)
			{
				return false;
			}

			// Only the key fields are compared, so entries with different descriptions but the
			// same type and value are equal.
			return CodeTypeId == c.CodeTypeId && CodeValue == c.CodeValue;
		}

		public bool Equals(GALRITIXCode c)
		{
			if ((object) c == null)
			{
				return false;
			}

			return CodeTypeId == c.CodeTypeId && CodeValue == c.CodeValue;
		}

		public override int GetHashCode()
		{
			// Mixes the same two fields Equals compares, keeping hash codes consistent with
			// equality.
			int hash = 23;
			hash = hash * 37 + this.codeTypeID;
			hash = hash * 37 + this.CodeValue.GetHashCode();
			return hash;
		}

		public static bool operator ==(GALRITIXCode a, GALRITIXCode b)
		{
			// If both are null, or both are same instance, return true.
			if (System.Object.ReferenceEquals(a, b))
			{
				return true;
			}

			// If one is null, but not both, return false.
			if (((object)a == null) || ((object)b == null))
			{
				return false;
			}

			return a.CodeTypeId == b.CodeTypeId && a.CodeValue == b.CodeValue;
		}

		public static bool operator !=(GALRITIXCode a, GALRITIXCode b)
		{
			return !(a == b);
		}
	}
}
