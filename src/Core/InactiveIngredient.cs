/*
 * Loads the inactive ingredients of one drug, with counts of how often each is present and not
 * present, and reports the share present as a percentage. loadDrugInactiveIngredients runs the SQL
 * named InactiveIngredient_Load with the drug identifier's string form and builds one instance per
 * result row. The Ingredient property resolves the stored identifier again on every access, and
 * both ToString and CompareTo go through it.
 */
using System;
using System.Collections.Generic;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
	[Serializable]
	public sealed class InactiveIngredient : IComparable<InactiveIngredient> 
	{
		/// <summary>
		/// These are the column positions in each result row.
		/// </summary>
		private const int FLD_HICSEQNO = 0;
		private const int FLD_NOTPRESENTCOUNT = 1;
		private const int FLD_PRESENTCOUNT = 2;
	
		private UnivID ingredUnivID;
		private int notPresentCount;
		private int presentCount;

		private InactiveIngredient(UnivID univID, int notPresent, int present)
		{
			ingredUnivID = univID;
			notPresentCount = notPresent;
			presentCount = present;
		}
	
		internal static InactiveIngredient[] loadDrugInactiveIngredients(UnivID univID)
		{
			List<InactiveIngredient> list = new List<InactiveIngredient>();
			DataConnectionSQLParameter param1 = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", System.Data.DbType.String, univID.ToString());
			using (System.Data.DataTable dataTable = DataConnectionDIF4.GetInstance().ExecuteSQL("InactiveIngredient_Load", param1))
			foreach (System.Data.DataRow row in dataTable.Rows)
			{
				// The ingredient identifier is rebuilt in the GALRITIX domain from the row's
				// sequence number column.
				list.Add(new InactiveIngredient(new UnivID(UnivIDDomain.GALRITIX, Ingredient.UnividType, Utils.GetInt32(row, FLD_HICSEQNO)), Utils.GetInt32(row, FLD_NOTPRESENTCOUNT), Utils.GetInt32(row, FLD_PRESENTCOUNT)));
			}
			return list.ToArray();
		}
	
		public int CompareTo(InactiveIngredient obj)
		{
			if (obj == null)
			{
				return 1;
			}
			// Sorting compares the whole upper-cased ToString text, so case does not change the
			// order.
			return this.ToString().ToUpper().CompareTo(obj.ToString().ToUpper());
		}

		public Ingredient Ingredient
		{
			get
			{
				return (Ingredient)ingredUnivID.GetInstanceX();
			}
		}
	
		public int NotPresentCount
		{
			get
			{
				return notPresentCount;
			}
		}
	
		public int PresentCount
		{
			get
			{
				return presentCount;
			}
		}
	
		public decimal PercentagePresent
		{
			get
			{
				decimal percent = 0;
				// When both counts are zero, the result stays 0 instead of dividing by zero. For
				// example, 1 present and 15 not present gives 6.25, which midpoint rounding away
				// from zero turns into 6.3.
				if (this.PresentCount + this.NotPresentCount != 0)
				{
					percent = ((decimal)this.PresentCount / ((decimal)this.PresentCount + (decimal)this.NotPresentCount)) * 100m;
				}
				return Decimal.Round(percent, 1, MidpointRounding.AwayFromZero);
			}
		}
	
		public override string ToString()
		{
			// The total shown is present plus not present, and the percentage is formatted with
			// one decimal.
			return Utilities.FormatMessage("InactiveIngredient_ToString", this.Ingredient.ToString(), PresentCount.ToString(), (PresentCount + NotPresentCount).ToString(), PercentagePresent.ToString("0.0"));
		}
	}
}
