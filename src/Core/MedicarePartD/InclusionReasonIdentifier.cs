/*
 * Describes a Medicare inclusion reason as a code description keyed by a registered UnivIDType.
 * The static constructor registers the type with its factory and a matching cache. Lookups by id
 * go through CodeDescription, and GetAll reads the cache that the factory exposes, whose rows come
 * from the factory's load-all query.
 */
using System.Data;
using BrimeDex.APIShared;
using System;

namespace BrimeDex.DIF4.Core.MedicarePartD {
    [Serializable]
    public class InclusionReasonIdentifier : CodeDescription {
        public static UnivIDType UnividType { get; internal set; }

        public string ReasonType { get; private set; }

        static InclusionReasonIdentifier() {
            InclusionReasonIdentifier.init();
        }

        private static void init() {
            // Registration must happen before any lookup, since GetInstance, GetInstanceX and the
            // cache property all key on UnividType.
            UnividType = UnivIDType.Register("MEDINCREASON", "Medicare Inclusion Reason Identifier", new Factory());
            Cache.Register(UnividType, new AllOrNoneUnivIDCache(UnivIDDomain.GALRITIX, UnividType));
        }      

        /// <summary>
        /// The code column becomes the UnivID, the definition column becomes the description, and
        /// the description column becomes ReasonType.
        /// </summary>
        private InclusionReasonIdentifier(DataRow row)
            : base(new UnivID(UnivIDDomain.GALRITIX, InclusionReasonIdentifier.UnividType, Utils.GetInt32(row, "galritix_inclusion_reason_cd")),
            new Multistring(Utils.GetString(row, "galritix_inclusion_reason_def"))) {
            this.ReasonType = Utils.GetString(row, "galritix_inclusion_reason_desc");
        }

        public static new InclusionReasonIdentifier GetInstance(int id) {
            return (InclusionReasonIdentifier)CodeDescription.GetInstance(InclusionReasonIdentifier.UnividType, id);
        }

        public static new InclusionReasonIdentifier GetInstanceX(int id) {
            return (InclusionReasonIdentifier)CodeDescription.GetInstanceX(InclusionReasonIdentifier.UnividType, id);
        }

        public static new InclusionReasonIdentifier[] GetAll() {
            // An empty cache triggers init again, re-registering the type and cache before the
            // array is read.
            if (InclusionReasonIdentifier.cache.CurrentSize == 0) {
                InclusionReasonIdentifier.init();
            }

            return (InclusionReasonIdentifier[])InclusionReasonIdentifier.cache.ToArray(new InclusionReasonIdentifier[0]);
        }

        private static ICache cache {
            get {
                // Resolved on each read rather than stored, so it follows whatever factory is
                // registered for UnividType at that time.
                return ((AllOrNoneFactory)UnivIDObjectFactory.GetFactory(InclusionReasonIdentifier.UnividType)).GetCache();
            }
        }

        private class Factory : AllOrNoneFactory {

            #region IUnivIDObjectFactory Members

            protected override IUnivIDObject GetInstance(DataRow row) {
                return new InclusionReasonIdentifier(row);
            }

            protected override UnivIDType GetUnivIDType() {
                return InclusionReasonIdentifier.UnividType;
            }

            protected override string GetLoadAllSQL() {
                return "InclusionReasonIdentifier_LoadAll";
            }

            protected override IDataConnection GetDataConnection() {
                return DataConnectionDIF4.GetInstance();
            }
            #endregion
        }
    }
}
