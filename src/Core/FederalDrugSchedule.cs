using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;

using BrimeDex.APIShared;
using BrimeDex.DIF4.Core.Dosing;

namespace BrimeDex.DIF4.Core
{
  /// <summary>
  /// Represents the federal Controlled Substance Schedule of a drug.
  /// </summary>
  [Serializable]
  public sealed class FederalDrugSchedule : DrugSchedule, IEquatable<FederalDrugSchedule>, IEquatable<Object>
  {
    /// <summary>
    /// Factory class for generating lists of FederalDrugSchedule from the GALRITIX database.
    /// </summary>
    private class Factory
    {
      /// <summary>
      /// Cache name to be used.  The cache name is relative to the class type.
      /// </summary>
      private const string CACHE_NAME = "FederalDrugSchedule";

      /// <summary>
      /// Static constructor used to register the cache for this class.
      /// </summary>
      static Factory()
      {
        // The static constructor runs before first use of Factory, so the cache is registered
        // before any lookup.
        APIShared.Cache.Register(CACHE_NAME, new GALRITIXObjectCache(UnivIDDomain.GALRITIX));
      }

      /// <summary>
      /// Gets the ICache instance to be used.
      /// </summary>
      /// <returns>The cache to use.</returns>
      private static ICache getCache()
      {
        return APIShared.Cache.GetCache(CACHE_NAME);
      }
      
      /// <summary>
      /// Gets the FederalDrugSchedule instances based on the ID.
      /// </summary>
      /// <param name="id">The univid to find schedules for.</param>
      /// <returns>The drug schedules.</returns>
      private static FederalDrugSchedule[] get(UnivID id)
      {
        // The cache holds arrays keyed by the id's string form. A miss returns null.
        return (FederalDrugSchedule[]) getCache().GetItem(id.ToString());
      }
      /// <summary>
      /// Uses the given list to create the FederalDrugSchedule instances and caches them using the
      /// given id.
      /// </summary>
      /// <param name="id">The id to cache the controlled substances under.</param>
      /// <param name="schedules">The list which is used to create the FederalDrugSchedule instances.</param>
      /// <returns>The FederalDrugSchedule instances</returns>
      private static FederalDrugSchedule[] put(UnivID id, List<FederalDrugSchedule> schedules)
      {
        // The first array stored for an id wins. If another caller cached one first, that array is
        // returned and the new list is dropped, so all callers share one array per id.
        FederalDrugSchedule[] schedList = get(id);
        if (schedList == null)
        {
          schedList = schedules.ToArray();
          getCache().Put(id.ToString(), schedList);
        }
        return schedList;
      }
      
      /// <summary>
      /// Gets a list of the FederalDrugSchedule instances that the given id maps to.  This method
      /// will retrieve the instances from the database (returning those instances) if they aren't found in the cache.
      /// </summary>
      /// <param name="id">The id used to find the FederalDrugSchedule instances.</param>
      /// <returns>FederalDrugSchedule instances that the given id maps to.</returns>
      public static FederalDrugSchedule[] GetInstance(UnivID id)
      {
        getCache();//initialize the cache.

        //try getting the instance from the cache
        FederalDrugSchedule[] schedules = get(id);
        
        //If the drug schedules were not found in the cache, retrieve them from the database.
        if (schedules == null)
        {
          string sqlKey;
          if (DispensableDrug.UnividType.Equals(id.UnivIDType))
          {
            sqlKey = "ControlledSubstances_FederalSchedule_DispensableDrug";
          }
          else if (PackagedDrug.UnividType.Equals(id.UnivIDType))
          {
            sqlKey = "ControlledSubstances_FederalSchedule_PackagedDrug";
          }
          else if (ExternalVocabularyGALRITIXAssociated.UnividType.Equals(id.UnivIDType))
          {
            sqlKey = "ControlledSubstances_FederalSchedule_ExternalVocab";
          }
          else
          {//unsupported univid...
            // Unsupported id types get an empty array that is never cached, so these calls touch
            // neither the cache nor the database.
            return Enumerable.Empty<FederalDrugSchedule>().ToArray();
          }
          

          List<FederalDrugSchedule> result = null;
          // The parameter name is the connection's parameter symbol followed by "par1". The SQL
          // stored under sqlKey must use this name. The value is the same id string used as the
          // cache key.
          DataConnectionSQLParameter parm = new DataConnectionSQLParameter(DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1", DbType.String, id.ToString());
          using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL(sqlKey, parm, null))
          {
            result = new List<FederalDrugSchedule>(dt.Rows.Count);
            foreach (DataRow dr in dt.Rows)
            {
              result.Add(new FederalDrugSchedule(dr));
            }
            // An id with no rows still caches an empty, non-null array, so later calls for that id
            // do not query again.
            schedules = put(id, result);
          }
        }

        return schedules;
      }
      
      /// <summary>
      /// Gets the FederalDrugSchedule instances that apply to the given id and date range.  Note if the start or end dates are null, that
      /// field no longer is a filter to be used.
      /// </summary>
      /// <param name="id">The univid to get the FederalDrugSchedule instances for.</param>
      /// <param name="startdate">The start date to be used for filtering which drug schedules to be returned.</param>
      /// <param name="enddate">The end date to be used for filtering which drug schedules to be returned.</param>
      /// <returns>The resulting drug schedules.</returns>
      internal static FederalDrugSchedule[] GetInstance(UnivID id, DateTime? startdate, DateTime? enddate)
      {
        // Validation runs before any cache or database access, so a range it rejects never
        // triggers a lookup.
        ControlledSubstanceCollection.validateDate(startdate, enddate);
        return FederalDrugScheduleCollection.GetInstance(id, startdate, enddate);
      }

      /// <summary>
      /// Simple class to make it easier to import the matching schedules.
      /// </summary>
      private class FederalDrugScheduleCollection : ControlledSubstanceCollection
      {
        private FederalDrugScheduleCollection()
        { 
        }
        /// <summary>
        /// Gets a list of FederalDrugSchedule instances.
        /// </summary>
        /// <param name="id">Univid to find instances for.</param>
        /// <param name="startdate">Start date to be used for filtering.</param>
        /// <param name="enddate">End date to be used for filtering.</param>
        /// <returns>List of FederalDrugSchedule instances from the database.</returns>
        public static FederalDrugSchedule[] GetInstance(UnivID id, DateTime? startdate, DateTime? enddate)
        {
          FederalDrugScheduleCollection fdsc = new FederalDrugScheduleCollection(Factory.GetInstance(id));
          // Filtering runs on a new collection filled from the cached array, so the cached array
          // keeps the full, unfiltered set for the id.
          return fdsc.ScheduleDateLogicFilter(startdate, enddate).ToFederalDrugScheduleArray();
        }

        /// <summary>
        /// Creates a new instance of this class using the given list as source of all FederalDrugSchedule instances.
        /// </summary>
        /// <param name="items">List to use as the source.</param>
        private FederalDrugScheduleCollection(FederalDrugSchedule[] items)
        {
          // Factory.GetInstance never returns null here; an unsupported id yields an empty array,
          // giving an empty collection.
          foreach (FederalDrugSchedule item in items)
          {
            this.Add(item);
          }
        }
      }
    }

    /// <summary>
    /// Column index for the schedule code column.
    /// </summary>
    private const int FLD_SCHEDULECODE = 1;

    /// <summary>
    /// Column index for the start date column.
    /// </summary>
    private const int FLD_STARTDATE = 2;

    /// <summary>
    /// Column index for the end date column.
    /// </summary>
    private const int FLD_ENDDATE = 3;

    /// <summary>
    /// Column index for the is narcotic column.
    /// </summary>
    private const int FLD_NARCOTIC_IND = 4;

    /// <summary>
    /// Indicates if the extended drug properties were loaded for this instance.
    /// </summary>
    private bool drugExtendedPropertiesLoaded = false;
    /// <summary>
    /// Flag to indicate if this is a multisource product.
    /// </summary>
    private bool isMultisource;

    /// <summary>
    /// Creates a new instance of this class using the given data row.
    /// </summary>
    /// <param name="row">DataRow to build the object from.</param>
    private FederalDrugSchedule(DataRow row)
      : base(row,FLD_STARTDATE,FLD_ENDDATE,FLD_SCHEDULECODE,FLD_NARCOTIC_IND,DrugSchedule.DrugScheduleType.FederalSchedule)
    {
    }

    /// <summary>
    /// Indicates if this is a multisource product.
    /// </summary>
    public bool IsMultiSource
    {
      get
      {
        // The multisource flag is looked up from univID on first access and reused afterwards.
        if (!drugExtendedPropertiesLoaded)
        {
          lock (lockit)
          {
            isMultisource = ControlledSubstanceMultiSourceCode.IsMultiCodeFederalLevel(univID);
            drugExtendedPropertiesLoaded = true;
          }
        }
        return isMultisource;
      }
    }

    /// <summary>
    /// Indicates if the given FederalDrugSchedule is equal
    /// to this instance.
    /// </summary>
    /// <param name="other">The FederalDrugSchedule to compare this one to.</param>
    /// <returns>True if equal, false otherwise.</returns>
    public bool Equals(FederalDrugSchedule other)
    {
      if (other == null)
      {
        return false;
      }
      // Comparing IsMultiSource triggers the multisource lookup on both instances if it has not
      // run yet.
      return IsMultiSource.Equals(other.IsMultiSource) && base.Equals(other);
    }

    public bool Equals(Object other)
    {
        // The type test makes null and objects of other types compare unequal before the typed
        // overload is called.
        return other is FederalDrugSchedule && Equals(other as FederalDrugSchedule);
    }

    /// <summary>
    /// Creates a new instance of the FederalDrugSchedule class.
    /// </summary>
    public FederalDrugSchedule()
    {
    }

    /// <summary>
    /// Gets the FederalDrugSchedule instances that apply to the given univid.
    /// </summary>
    /// <param name="id">Univid to get instances for.</param>
    /// <returns>List of FederalDrugSchedule instances</returns>
    internal static FederalDrugSchedule[] GetInstance(UnivID id, DateTime? startdate, DateTime? enddate)
    {
      return Factory.GetInstance(id,startdate,enddate);
    }

    /// <summary>
    /// Generic search for FederalDrugSchedule instances.
    /// </summary>
    /// <param name="filter">Search criteria to use.</param>
    /// <returns>Matching FederalDrugSchedule instances</returns>
    internal static List<FederalDrugSchedule> Search(FederalDrugScheduleSearchFilter filter)
    {
      StringBuilder sql = new StringBuilder(Utilities.GetSQLText("ControlledSubstances_FederalSchedule"));
      StringBuilder criteria = new StringBuilder();
      // Drug and concept type filters are combined only when both are given. Otherwise only the
      // drug id list applies.
      if (filter.DrugsToInclude.Count > 0 && filter.ConceptTypesInclude.Count > 0)
      {
        filter.buildExactAndConceptType(ref criteria);
      }
      else
      {
        // When filtering leaves no drugs, an empty list is returned without querying the database.
        if (filter.buildUnividStringOrReturnTrueBecauseEverythingWasFilteredOut(ref criteria))
        {
          return new List<FederalDrugSchedule>();
        }
        filter.buildUnividList(ref criteria);
      }

      filter.buildDates(ref criteria);
      // The schedule filter is applied to the federalschedule_cd column.
      filter.buildSchedules(ref criteria, "federalschedule_cd");
      

      // The narcotic flag is stored as 'Y' or 'N' in c.propertyvalue. Any other inclusion setting
      // adds no condition.
      if (filter.NarcoticInclusion == ControlledSubstanceNarcoticInclusion.NarcoticOnly)
      {
        criteria.Append(" and c.propertyvalue = 'Y'");
      }
      else if (filter.NarcoticInclusion == ControlledSubstanceNarcoticInclusion.NonNarcoticOnly)
      {
        criteria.Append(" and c.propertyvalue = 'N'");
      }

      List<FederalDrugSchedule> result = null;
      // The SQL text must hold a {0} placeholder where the criteria go. Each criterion starts with
      // " and". Search results bypass the per-id cache.
      using (DataTable dt = DataConnectionDIF4.GetInstance().ExecuteSQL("ControlledSubstances_FederalSchedule", String.Format(sql.ToString(), criteria.ToString())))
      {
        result = new List<FederalDrugSchedule>(dt.Rows.Count);
        foreach (DataRow row in dt.Rows)
        {
          result.Add(new FederalDrugSchedule(row));
        }
      }
      return result;
    }
  }
}
