using System;
using System.Data;

using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// A name of an external vocabulary property. This object is one part of a grammar language that expresses the combined categories, values, and codes of which an ExternalVocabularyRecord is the product.
    /// </summary>
    [Serializable]
    public sealed class ExternalVocabularyPropertyName : CodeDescription
    {

        /// <summary>
        /// The UnividType represents an absolute collection of these objects.
        /// </summary>
        public static UnivIDType UnividType { get; internal set; }

        static ExternalVocabularyPropertyName()
        {
            // The static constructor registers the type before any member is used.
            init();
        }
        /*
         * required by Fortify, but we also need to force it when nothing has already
         * been loaded into Cache:
         */
        private static void init()
        {
            // Registering again also replaces the cache with a new empty one, which GetAll relies
            // on when the cache is empty.
            UnividType =
                UnivIDType.Register("ExternalVocabularyPropertyName", 
                "ExternalVocabularyPropertyName", new Factory());

            Cache.Register(UnividType,
                new AllOrNoneUnivIDCache(UnivIDDomain.GALRITIX, UnividType));
        }

        private ExternalVocabularyPropertyName(DataRow row)
            : base(UnividType, row)
        {
            // Column positions come from the FLD_ constants below and must match the order of the
            // load-all SQL.
            groupCode = Utils.GetInt32(row, FLD_GROUPCODE);
            codeDefinitionType = Utils.GetInt32(row, FLD_CODEDEFINITIONTYPE);
        }

        /*
         * range position column constants
         */
        private const int FLD_PROPID = 0;
        /// <summary>
        /// Each index follows the previous one; the load query must return columns in this order.
        /// </summary>
        private const int FLD_DESCRIPTION = FLD_PROPID + 1;
        private const int FLD_GROUPCODE = FLD_DESCRIPTION + 1;
        private const int FLD_CODEDEFINITIONTYPE = FLD_GROUPCODE + 1;

        /*
         * exploit json-friendly attribute pattern
         */
        private int groupCode;
        private int codeDefinitionType;

        internal int CodeDefinitionType
        {
            get { return codeDefinitionType; }
        }

        public GALRITIXCode[] GetValidValues()
        {
            // Valid values are looked up by this property's code definition type.
            return GALRITIXCode.GetItems(codeDefinitionType);
        }

        public int GroupCode
        {
            get { return groupCode; }
        }

        #region static methods

        public static ExternalVocabularyPropertyName GetInstance(int id)
        {
            return (ExternalVocabularyPropertyName)GetInstance(UnividType, id);
        }

        /// <summary>
        /// Just like GetInstance(), except that this throws an exception if the identifier is invalid.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static ExternalVocabularyPropertyName GetInstanceX(int id)
        {
            return (ExternalVocabularyPropertyName)GetInstanceX(UnividType, id);
        }

        public static ExternalVocabularyPropertyName[] GetAll()
        {
            // An empty cache triggers re-registration so the all-or-none cache loads again on the
            // next read.
            if (cache.CurrentSize == 0)
            {
                init();
            }

            // Returns every property name held in the cache as a typed array.
            return (ExternalVocabularyPropertyName[])cache.ToArray(new ExternalVocabularyPropertyName[] { });
        }

        #endregion

        private sealed class Factory : AllOrNoneFactory
        {
            protected override IUnivIDObject GetInstance(DataRow row)
            {
                return new ExternalVocabularyPropertyName(row);
            }
            protected override UnivIDType GetUnivIDType()
            {
                return ExternalVocabularyPropertyName.UnividType;
            }
            protected override string GetLoadAllSQL()
            {
                // Name of the stored SQL that loads all property names at once for the all-or-none
                // cache.
                return "ExternalVocabularyProperty_GetName";
            }
            protected override IDataConnection GetDataConnection()
            {
                return DataConnectionDIF4.GetInstance();
            }
        }

        private static ICache cache
        {
            // The cache is reached through the factory, so the type must already be registered.
            get { return ((AllOrNoneFactory)UnivIDObjectFactory.GetFactory(UnividType)).GetCache(); }
        }
    }
}
