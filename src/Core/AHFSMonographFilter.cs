/*
 * Filters AHFS monograph sets and can drop the ones flagged as general statements. A caller either
 * loads a list through AHFSMonographsToFilter and calls Filter, or passes an IUnivIDObject array
 * straight to FilterIUnivIDObjects. Both paths apply the same ExcludeGeneralStatements flag, which
 * starts false, so every item passes until it is set. A static, volatile default instance is
 * shared through GlobalAHFSMonographFilter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
	public sealed class AHFSMonographFilter : DrugFilterMedName
    {
        private bool excludeGeneralStatements;


        // used to get type safe objects from the base class...
        internal List<AHFSMonograph> FilterIUnivIDObjects(IUnivIDObject[] itemsToFilter)
        {
            List<AHFSMonograph> abstracts = new List<AHFSMonograph>();
            // Each element is cast to AHFSMonograph, so an element of any other type throws
            // InvalidCastException. A null element is kept when the flag is off, but throws when
            // the flag is on because IsGeneralStatement is read.
            foreach (AHFSMonograph item in itemsToFilter)
            {
                if (this.excludeGeneralStatements)
                {
                    if (!item.IsGeneralStatement)
                    {
                        abstracts.Add(item);
                    }
                }
                else
                {
                    abstracts.Add(item);
                }
            }

            return abstracts;

        }

        public AHFSMonograph[] Filter()
        {
            List<AHFSMonograph> abstracts = new List<AHFSMonograph>();

            // An empty list skips the loop and yields a zero-length array, never null.
            if (this.monos.Count() > 0)
            {
                foreach (AHFSMonograph item in this.monos)
                {
                    if (this.excludeGeneralStatements)
                    {
                        if (!item.IsGeneralStatement)
                        {
                        // only add it if general statement filter is off or it isn't a general statement
                            abstracts.Add(item);
                        }
                    }
                    else
                    {
                        abstracts.Add(item);
                    }

                }
            }

            return abstracts.ToArray();
        }

        /// <summary>
        /// The filtering property.  Set to true if you wish to omit general statements from the results
        /// </summary>
        public bool ExcludeGeneralStatements
        {
            get
            {
                return this.excludeGeneralStatements;
            }
            set
            {
                this.excludeGeneralStatements = value;
            }

        }

        public AHFSMonograph[] AHFSMonographsToFilter
        {
            get
            {
                // Returns a new array, so changing it does not alter the stored list.
                return this.monos.ToArray();
            }
            set
            {
                // The list is rebuilt from the value, so later changes to the caller's array do
                // not affect filtering. A null value makes the List constructor throw
                // ArgumentNullException.
                this.monos = new List<AHFSMonograph>(value);
            }
        }

        /// <summary>
        /// Gets or sets a global AHFS monograph filter
        /// </summary>
        public static AHFSMonographFilter GlobalAHFSMonographFilter
        {
            get
            {
                return globalFilter;
            }
            set
            {
                AHFSMonographFilter localCopy = value;
                // Null is refused, and the field starts with an instance, so readers of the global
                // filter always get a filter object.
                if (value == null)
                {
                    throw new System.ArgumentException(Utilities.GetResourceMessageString("DrugFilter_NullFilter"), "GlobalAHFSMonographFilter");
                }
                AHFSMonographFilter.globalFilter = localCopy;
            }
        }


        // private stuff
        private List<AHFSMonograph> monos = new List<AHFSMonograph>();
        private static volatile AHFSMonographFilter globalFilter = new AHFSMonographFilter();
        
	}
}
