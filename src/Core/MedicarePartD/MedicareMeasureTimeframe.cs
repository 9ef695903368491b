/*
 * Describes a Medicare measure time frame as a code description keyed by its own registered
 * UnivIDType. Its static constructor registers the type with a private factory and a cache.
 * Instances come only from factory rows, lookups by id go through CodeDescription, and GetAll
 * returns what the factory's cache holds.
 */
using System.Data;
using BrimeDex.APIShared;
using System;

namespace BrimeDex.DIF4.Core.MedicarePartD {
    [Serializable]
    public class MedicareMeasureTimeframe : CodeDescription {
        public static UnivIDType UnividType { get; internal set; }

        public string TimeframeType { get; private set; }

        static MedicareMeasureTimeframe() {
            MedicareMeasureTimeframe.init();
        }

        private static void init() {
            // Must run before any lookup, since every accessor here keys on UnividType;
            // MedicareDoseStrength relies on it when resolving a row's timeframe id.
            UnividType = UnivIDType.Register("MEDTIMEFRAME", "Medicare Measure Time Frame", new Factory());
            Cache.Register(UnividType, new AllOrNoneUnivIDCache(UnivIDDomain.GALRITIX, UnividType));
        }      

        /// <summary>
        /// The time frame id column becomes the UnivID, the definition column becomes the
        /// description, and the description column becomes TimeframeType.
        /// </summary>
        private MedicareMeasureTimeframe(DataRow row)
            : base(new UnivID(UnivIDDomain.GALRITIX, MedicareMeasureTimeframe.UnividType, Utils.GetInt32(row, "mc_measure_timeframe_id")),
            new Multistring(Utils.GetString(row, "mc_measure_timeframe_def"))) {
            this.TimeframeType = Utils.GetString(row, "mc_measure_timeframe_desc");
        }

        public static new MedicareMeasureTimeframe GetInstance(int id) {
            return (MedicareMeasureTimeframe)CodeDescription.GetInstance(MedicareMeasureTimeframe.UnividType, id);
        }

        public static new MedicareMeasureTimeframe GetInstanceX(int id) {
            return (MedicareMeasureTimeframe)CodeDescription.GetInstanceX(MedicareMeasureTimeframe.UnividType, id);
        }

        public static new MedicareMeasureTimeframe[] GetAll() {
            // When the cache is empty, init runs again before the array is read.
            if (MedicareMeasureTimeframe.cache.CurrentSize == 0) {
                MedicareMeasureTimeframe.init();
            }

            return (MedicareMeasureTimeframe[])MedicareMeasureTimeframe.cache.ToArray(new MedicareMeasureTimeframe[0]);
        }

        private static ICache cache {
            get {
                return ((AllOrNoneFactory)UnivIDObjectFactory.GetFactory(MedicareMeasureTimeframe.UnividType)).GetCache();
            }
        }

        private class Factory : AllOrNoneFactory {

            #region IUnivIDObjectFactory Members

            protected override IUnivIDObject GetInstance(DataRow row) {
                return new MedicareMeasureTimeframe(row);
            }

            protected override UnivIDType GetUnivIDType() {
                return MedicareMeasureTimeframe.UnividType;
            }

            protected override string GetLoadAllSQL() {
                // Name of the load-all query that the factory runs through the DIF4 data
                // connection to fill the cache.
                return "MedicareMeasureTimeframe_LoadAll";
            }

            protected override IDataConnection GetDataConnection() {
                return DataConnectionDIF4.GetInstance();
            }
            #endregion
        }
    }
}
