using System;
using System.Collections.Generic;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
	/// <summary>
	/// The MedicalConditionFilter object is a filter for any use of the
	/// MedicalCondition object. An instance of this object can be passed to the
	/// GetAll method, and also sets the filter for all DIF4 functions that work
	/// with the MedicalCondition object
	/// </summary>
	[Serializable]
	public sealed class MedicalConditionFilter : ConceptFilterBase
	{
        /// <summary>
        /// Defaults to DXID; the getter also falls back to DXID if the field is later set to null.
        /// </summary>
        private MedicalConditionIDType medicalConditionIDType = MedicalConditionIDType.DXID;
		/// <summary>
		/// Indicates whether the list should only contain Clinically Linked medical conditions.
		/// </summary>
		private bool clinicallyLinkedOnly;
        /// <summary>
        /// Indicates whether the list should only contain Clinically Linked medical conditions.
        /// </summary>
        public bool ClinicallyLinkedOnly
        {
            get
            {
                return clinicallyLinkedOnly;
            }
            set
            {
                clinicallyLinkedOnly = value;
            }
        }

        private bool hasDrugsToTreat;
        /// <summary>
		/// Indicates whether the list should only contain medical conditions that have drugs to treat them.
		/// </summary>
		public bool HasDrugsToTreat
        {
            get
            {
                return hasDrugsToTreat;
            }
            set
            {
                hasDrugsToTreat = value;
            }
        }


        private bool parentOnly;
        /// <summary>
        /// Indicates whether the list should only contain medical conditions that are parent conditions
        /// or have a parent linkage.
        /// </summary>
        public bool ParentOnly
        {
            get
            {
                return parentOnly;
            }
            set
            {
                parentOnly = value;
            }
        }

		private MedicalConditionSynonymType medicalConditionSynonymType;
		/// <summary>
		/// Gets or sets the medical condition synonym types to filter.
		/// </summary>
		public MedicalConditionSynonymType MedicalConditionSynonymType
		{
			get
			{
				return medicalConditionSynonymType;
			}
			set
			{
				medicalConditionSynonymType = value;
			}
		}

		private bool includeSynonymSearch;
        /// <summary>
        /// Indicates whether the list should include medical condition synonym text.
        /// </summary>
        public bool IncludeSynonymSearch
        {
            get
            {
                return includeSynonymSearch;
            }
            set
            {
                includeSynonymSearch = value;
            }
        }

		/// <summary>
		/// The medical condition identifier type to filter and return returning.
		/// </summary>
		public MedicalConditionIDType MedicalConditionIDType
		{
			get
			{
				if (medicalConditionIDType != null)
				{
					return medicalConditionIDType;
				}
				else
				{
					return MedicalConditionIDType.DXID;
				}
			}
			set
			{
				medicalConditionIDType = value;
			}
		}

        /// <summary>
        /// Returns a new list and leaves the input untouched; a null input gives an empty list.
        /// Enabled criteria all have to pass for an item to stay.
        /// </summary>
        internal List<MedicalCondition> FilterIUnivIDObjects(List<MedicalCondition> itemsToFilter)
        {
            if (itemsToFilter == null)
            {
                return new List<MedicalCondition>();
            }

            List<MedicalCondition> medicalConditionsFilteredList = new List<MedicalCondition>(itemsToFilter);

            bool removedItem = false;
            // Walks backwards so RemoveAt does not shift the indexes still to be visited.
            for (int a = medicalConditionsFilteredList.Count - 1; a >= 0; a--)
            {
                MedicalCondition nextMedicalCondition = medicalConditionsFilteredList[a];

				// removedItem stops a second RemoveAt on the same index once an earlier criterion
				// has already dropped this item; it is reset at the end of each pass.
				if (clinicallyLinkedOnly && !removedItem)
                {
                    if (!nextMedicalCondition.IsClinicallyLinked)
                    {
                        medicalConditionsFilteredList.RemoveAt(a);
                        removedItem = true;
                    }
                }

                if (hasDrugsToTreat && !removedItem)
                {
                    if (!nextMedicalCondition.HasDrugsToTreat)
                    {
                        medicalConditionsFilteredList.RemoveAt(a);
                        removedItem = true;
                    }
                }

                if (parentOnly && !removedItem)
                {
                    // An item is kept if it is either top-level or has children; it is removed
                    // only when neither is true.
                    if (!nextMedicalCondition.IsTopLevelCondition && !nextMedicalCondition.HasChildren)
                    {
                        medicalConditionsFilteredList.RemoveAt(a);
                        removedItem = true;
                    }
                }

                removedItem = false;
            }

            return medicalConditionsFilteredList;
        }

		/// <summary>
		/// The global medical condition filter that is used within to filter out the
		/// results by a globally level.
		/// </summary>
		public static MedicalConditionFilter GlobalMedicalConditionFilter
		{
			get
			{
				return globalFilter;
			}
			set
			{
				// A null filter is refused so readers of GlobalMedicalConditionFilter never have
				// to check for null.
				if (value == null)
				{
					throw new ArgumentException(Utilities.GetResourceMessageString("MedicalCondition_NullFilter"), "GlobalMedicalConditionFilter");
				}
				globalFilter = value;
			}
		}

		/// <summary>
		/// volatile so a filter swapped in on one thread is seen by others; the filter's own
		/// settings are not synchronized.
		/// </summary>
		private static volatile MedicalConditionFilter globalFilter = new MedicalConditionFilter();

		/// <summary>
		/// Constructs a new MedicalConditionFilter
		/// </summary>
		public MedicalConditionFilter()
		{
		}

	}
}
