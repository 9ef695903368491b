using System;
using System.Collections.Generic;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// Class to implement type safe enumeration
    /// </summary>
    /// <remarks>Use DataSourceCode.xxxx or call the "GetAll" method to list all codes.</remarks>
    [Serializable()]
    public sealed class DataSourceCode
    {
        /// <summary>
        /// Data returned will only include drugs and data referenced or associated with those drugs found on the GALRITIX database. Additionally, object collections will only be populated with GALRITIX data.
        /// </summary>
        public static readonly DataSourceCode GALRITIXOnly = new DataSourceCode("GALRITIX Only");
        /// <summary>
        /// Data returned will only include drugs and data referenced or associated with those drugs added, updated or deleted as part of a custom master or drug maintenance project: drug registration, custom insert, custom drug name, drug reassignment. Additionally, object collections will only be populated with custom data.
        /// </summary>
        public static readonly DataSourceCode CustomOnly = new DataSourceCode("Custom Only");
        /// <summary>
        /// Data returned will only include, drugs and data referenced or associated with those drugs, found on the GALRITIX database and those deleted, updated or added as part of a custom master or drug maintenance project: drug registration, custom insert, custom drug name, drug reassignment. Additionally, object collections will only be populated with custom data where available with a <b>fallback default to GALRITIX data</b>.
        /// </summary>
        public static readonly DataSourceCode CustomWithGALRITIXDefault = new DataSourceCode("Custom with GALRITIX Default");
        /// <summary>
        /// Data returned will only include drugs and data referenced or associated with those drugs found on the GALRITIX database and those deleted, updated or added as part of a custom master or drug maintenance project: drug registration, custom insert, custom drug name, drug reassignment. Additionally, object collections will only be populated with data from both sources.
        /// </summary>
        public static readonly DataSourceCode All = new DataSourceCode("All");

        /// <summary>
        /// The four static instances are the only values, since the constructor is internal; code
        /// in this assembly could still create more.
        /// </summary>
        private string description;

        /// <summary>
        /// Equality is by reference, so comparisons only work against the static fields, not equal
        /// descriptions.
        /// </summary>
        internal DataSourceCode(string desc)
        {
            description = desc;
        }

        /// <summary>
        /// Returns the name of the datasource code
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return description;
        }

        /// <summary>
        /// Gets the datasource code name
        /// </summary>
        public string Description
        {
            get { return description; }
        }

        /// <summary>
        /// Returns an array of all the datasource codes.
        /// </summary>
        /// <returns></returns>
        public static DataSourceCode[] GetAll()
        {
            // The order here is the order callers see; a new code must be added here as well as
            // declared above.
            return new List<DataSourceCode>(4) { GALRITIXOnly, CustomOnly, CustomWithGALRITIXDefault, All }.ToArray();
        }
    }
}
