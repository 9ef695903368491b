/*
 * Loads every dosing severity level in one batch through an all-or-none factory and cache, turning
 * each database row into an object that also carries optional geriatric and pediatric severity
 * codes. The static constructor registers the identifier type and its cache before any lookup.
 * GetInstance, GetInstanceX and GetAll all resolve through that registration. GetAll runs the
 * registration again when the cache is empty, then copies the cache contents into an array.
 */
using System;
using System.Data;
using System.Collections.Generic;
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;
using BrimeDex.DIF4.Screening;

namespace BrimeDex.DIF4.Core.Dosing
{
    /// <summary>
    /// Object which represents a Dosing Severity level assigned
    /// to a dosing alert.
    /// </summary>
    [Serializable()]
    public sealed class DosingSeverityLevel : CodeDescription
    {
        #region Members
        /// <summary>
        /// Read from row ordinal 0, the same value that forms the numeric part of the object's
        /// identifier.
        /// </summary>
        private readonly int levelCode;
        private readonly String description;
        private readonly String messageText;
        /// <summary>
        /// Stays null when the row's column 3 is DBNull; pediatricSeverityCode and column 4 work
        /// the same way.
        /// </summary>
        private readonly GeriatricSeverityCode geriatricSeverityCode;
        private readonly PediatricSeverityCode pediatricSeverityCode;
        private List<GALRITIXCode> severityCodes = new List<GALRITIXCode>();
        /// <summary>
        /// Shared by every instance and set by init. The factory, the cache and the lookups all
        /// read it, so nothing resolves before init has run.
        /// </summary>
        static UnivIDType unividType;

        // field Ordinals
        private const int fld_severitylevelcode = 0;
        /// <summary>
        /// Column positions in the rows returned by the load-all procedure; values are read by this
        /// order, not by column name.
        /// </summary>
        private const int fld_severityleveldescription = 1;
        private const int fld_severitylevelmessagetext = 2;
        private const int fld_geriseveritylevelcode = 3;
        private const int fld_pediseveritylevelcode = 4;

        #endregion

        #region Properties

        public static new UnivIDType UnividType
        {
            get { return unividType; }
            internal set { unividType = value; }
        }

        public static new DosingSeverityLevel GetInstance(int id)
        {
            // The cast relies on the cache for this type holding only DosingSeverityLevel objects,
            // which is what the registered Factory produces.
            return (DosingSeverityLevel)CodeDescription.GetInstance(unividType, id);
        }

        public static new DosingSeverityLevel GetInstanceX(int id)
        {
            return (DosingSeverityLevel)CodeDescription.GetInstanceX(unividType, id);
        }

        public static DosingSeverityLevel[] GetAll()
        {
            // An empty cache triggers init again, which registers the type and a new cache before
            // the array is built.
            if (cache.CurrentSize == 0)
            {
                init();
            }
            return (DosingSeverityLevel[])cache.ToArray(new DosingSeverityLevel[0]);
        }

        private static ICache cache
        {
            get
            {
                // Looks up the factory registered for unividType and takes its cache; the cast
                // holds because init registers an AllOrNoneFactory.
                AllOrNoneFactory factory = (AllOrNoneFactory)UnivIDObjectFactory.GetFactory(unividType);
                return factory.GetCache();
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Builds the identifier in the GALRITIX domain from column 0 and the description from
        /// column 1, and also keeps the raw column values.
        /// </summary>
        DosingSeverityLevel(DataRow row)
            : base(new UnivID(UnivIDDomain.GALRITIX, UnividType, Utils.GetInt32(row, fld_severitylevelcode)),
                    new Multistring(Utils.GetString(row, fld_severityleveldescription)))
        {

            this.levelCode = Utils.GetInt32(row, fld_severitylevelcode);
            this.description = Utils.GetString(row, fld_severityleveldescription);
            this.messageText = Utils.GetString(row, fld_severitylevelmessagetext);

            //these may not be present
            if (!Utils.IsDBNull(row, fld_geriseveritylevelcode))
                this.geriatricSeverityCode = GeriatricSeverityCode.GetInstanceX(Utils.GetString(row, fld_geriseveritylevelcode));

            if (!Utils.IsDBNull(row, fld_pediseveritylevelcode))
                this.pediatricSeverityCode = PediatricSeverityCode.GetInstanceX(Utils.GetString(row, fld_pediseveritylevelcode));
        }
        #endregion

        #region Overrides
        public override String ToString()
        {
            return Description.ToString();
        }
        #endregion

        #region Cache
        static DosingSeverityLevel()
        {
            init();
        }

        private static void init()
        {
            // The type must be set first, because the MyCache constructor reads
            // DosingSeverityLevel.UnividType when the new instance is created for Cache.Register.
            UnividType = UnivIDType.Register("DOSSL", "Dosing Severity Level", new Factory(), true);
            Cache.Register(DosingSeverityLevel.UnividType, new MyCache());
        }

        sealed class MyCache : AllOrNoneUnivIDCache
        {
            internal MyCache()
                : base(UnivIDDomain.GALRITIX, DosingSeverityLevel.UnividType) { }
        }

        sealed class Factory : AllOrNoneFactory
        {
            /// <summary>
            /// Called by the all-or-none base for each row of the load-all result.
            /// </summary>
            protected override IUnivIDObject GetInstance(DataRow row)
            {
                return new DosingSeverityLevel(row);
            }

            protected override UnivIDType GetUnivIDType()
            {
                return DosingSeverityLevel.UnividType;
            }

            protected override string GetLoadAllSQL()
            {
                return "DosingServerityLevel_LoadAll";
            }

            protected override IDataConnection GetDataConnection()
            {
                return DataConnectionAPIShared.GetInstance();
            }
        }

        #endregion
    }
}
