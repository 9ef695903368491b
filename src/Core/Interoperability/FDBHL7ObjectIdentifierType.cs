/*
 * Registers the HL7 object identifier type with the UnivID framework and exposes its instances,
 * each carrying an OID string from column 2. The static constructor calls init, which registers
 * the type with its Factory, registers an all-or-none cache for it, and then resolves six fixed
 * ids into the static properties. Lookups go through the base class using univIdType. The nested
 * Factory tells the framework which named query loads all rows and how to build an instance from
 * each row.
 */
namespace BrimeDex.DIF4.Core.Interoperability
{
    using BrimeDex.APIShared;
    using System;
    using System.Data;

    [Serializable]
    public sealed class FDBHL7ObjectIdentifierType : CodeDescription
    {
        private static UnivIDType univIdType;
        private string oid;
        private InteroperableTypeCode _type = InteroperableTypeCode.SNOMED_CT;

        static FDBHL7ObjectIdentifierType()
        {
            init();
        }

        private FDBHL7ObjectIdentifierType(DataRow row) : base(univIdType, row)
        {
            this.oid = Utils.GetString(row, 2);
        }

        private static ICache cache
        {
            get
            {
                // The cache comes from the registered factory, so it exists only after init has
                // run.
                return ((AllOrNoneFactory)UnivIDObjectFactory.GetFactory(univIdType)).GetCache();
            }
        }

        private static void init()
        {
            univIdType = UnivIDType.Register("HL7OBID", "HL7 Object ID", new Factory());
            Cache.Register(univIdType, new AllOrNoneUnivIDCache(UnivIDDomain.GALRITIX, univIdType));
            // Any failed lookup here, such as an id that GetInstanceX cannot find, is rethrown and
            // so escapes the static constructor.
            try
            {
                MED_NAME_ID = GetInstanceX("1");
                NDC = GetInstanceX("100");
                HIC_SEQN = GetInstanceX("104");
                DAM_ALRGN_GRP = GetInstanceX("110");
                MEDID = GetInstanceX("3");
                GCN_SEQNO = GetInstanceX("6");
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static FDBHL7ObjectIdentifierType GetInstance(string id)
        {
            return (FDBHL7ObjectIdentifierType)GetInstance(univIdType, id);
        }

        public static FDBHL7ObjectIdentifierType GetInstanceX(string id)
        {
            return (FDBHL7ObjectIdentifierType)GetInstanceX(univIdType, id);
        }

        public static FDBHL7ObjectIdentifierType[] GetAll()
        {
            // If the cache is empty, init runs again to register and reload it; all cached
            // instances are then copied into an array sized to the cache's current count.
            if (cache.CurrentSize == 0)
            {
                init();
            }
            return (FDBHL7ObjectIdentifierType[])cache.ToArray(new FDBHL7ObjectIdentifierType[cache.CurrentSize]);
        }

        /// <summary>
        /// Set by init; these six properties hold the instances resolved when the type is
        /// initialized.
        /// </summary>
        public static FDBHL7ObjectIdentifierType MED_NAME_ID { get; internal set; }

        public static FDBHL7ObjectIdentifierType NDC { get; internal set; }

        public static FDBHL7ObjectIdentifierType HIC_SEQN { get; internal set; }

        public static FDBHL7ObjectIdentifierType DAM_ALRGN_GRP { get; internal set; }

        public static FDBHL7ObjectIdentifierType MEDID { get; internal set; }

        public static FDBHL7ObjectIdentifierType GCN_SEQNO { get; internal set; }

        public string OID
        {
            get
            {
                return this.oid;
            }
        }

        /// <summary>
        /// Supplies the framework with the load-all query name, the type, a row-to-instance
        /// constructor and the connection.
        /// </summary>
        private class Factory : AllOrNoneFactory
        {
            protected override string GetLoadAllSQL()
            {
                return "FDBHL7ObjectIdendifierType_LoadAll";
            }

            protected override BrimeDex.APIShared.UnivIDType GetUnivIDType()
            {
                return FDBHL7ObjectIdentifierType.univIdType;
            }

            protected override IUnivIDObject GetInstance(DataRow row)
            {
                return new FDBHL7ObjectIdentifierType(row);
            }

            protected override IDataConnection GetDataConnection()
            {
                return DataConnectionDIF4.GetInstance();
            }
        }
    }
}
