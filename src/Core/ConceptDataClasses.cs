using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
    /// <summary>
    /// The ConceptIDAndDescription class is a type that is returned by API methods
    /// to identify other concepts related to the drug, package, ingredient, etc. being
    /// queried. A concept in this case is a special GALRITIX term for seems standard entities
    /// and is defined as a UnivIDType class instance in FDBAPIShared
    /// </summary>
    public class ConceptIDAndDescription
    {
        internal ConceptIDAndDescription()
        { }

        /// <summary>
        /// Gets the concept UnivIDType
        /// </summary>
        /// <value>The concept UnivIDType.</value>
        public UnivIDType ConceptUnivIDType { get; internal set; }

        /// <summary>
        /// Gets the concept ID
        /// </summary>
        /// <value>The concept ID</value>
        public string ConceptID { get; internal set; }

        /// <summary>
        /// Gets the concept description
        /// </summary>
        /// <value>The concept description</value>
        public string ConceptDescription { get; internal set; }

        /// <summary>
        /// Gets the GALRITIX concept UnivID as a UnivID object.
        /// </summary>
        /// <value>The concept UnivID as a UnivID.</value>
        public UnivID ConceptUnivID
        {
            get
            {
                // Any failure to build the UnivID is swallowed, and the getter returns null
                // instead of throwing, for example when the type or ID is unset.
                try
                {
                    return new UnivID
                                (
                                    UnivIDDomain.GALRITIX,
                                    this.ConceptUnivIDType,
                                    this.ConceptID
                                );
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }
    }

    /// <summary>
    /// This class encapsulates the GALRITIX's DIF 4 CodeDescription object model defined to
    /// represent a Product Price Type (a type of pricing that can be associated with the national
    /// drug file (NDF) catalog.
    /// </summary>
    public sealed class ProductPriceType : CodeDescription
    {
        /// <summary>
        /// The UnividType that identifies this concept type that applies only to
        /// NDF.
        /// </summary>
        public readonly static UnivIDType UnividType = UnivIDType.Register("PRODPRICETYPE", "Product Price Type", new Factory());

        /// <summary>
        /// The UnividType initializer runs before this body, so the cache is registered under a
        /// non-null type before getCache or GetAll can use it.
        /// </summary>
        static ProductPriceType()
        {
            Cache.Register(ProductPriceType.UnividType, new AllOrNoneUnivIDCache(UnivIDDomain.GALRITIX, ProductPriceType.UnividType));
        }

        /// <summary>
        /// The factory is looked up by type and cast to the private Factory; the cast holds because
        /// UnividType was registered with a Factory instance.
        /// </summary>
        internal static ICache getCache()
        {
            return ((Factory)UnivIDObjectFactory.GetFactory(ProductPriceType.UnividType)).GetCache();
        }

        /// <summary>
        /// Gets all ProductPriceType objects
        /// </summary>
        /// <returns>An array containing all ProductPriceType objects</returns>
        public static ProductPriceType[] GetAll()
        {
            ICache cache = getCache();
            // The empty array only gives ToArray the element type; the cache supplies all items,
            // loaded through "ProductPriceType_LoadAll".
            return (ProductPriceType[])cache.ToArray(new ProductPriceType[0]);
        }

        private int priceTypeId;
        private string shortDescription;
        private string longDescription;
        private string priceTypeDefinition;

        /// <summary>
        /// Gets the short description for the product price type, an example would 
        /// be 'FP' which would indicate federal price
        /// </summary>
        /// <value>The short description.</value>
        public string ShortDescription
        {
            get { return shortDescription; }
        }

        /// <summary>
        /// Gets the long description for the product price type, an example would 
        /// be 'Federal Price' which would also indicate... federal price
        /// </summary>
        /// <value>The long description.</value>
        public string LongDescription
        {
            get { return longDescription; }
        }

        /// <summary>
        /// Gets the definition for the product price type.
        /// </summary>
        /// <value>The price type definition.</value>
        public string PriceTypeDefinition
        {
            get { return priceTypeDefinition; }
        }

        /// <summary>
        /// Gets the price type id for the product price type.
        /// </summary>
        /// <value>The price type id.</value>
        public int PriceTypeId
        {
            get { return priceTypeId; }
        }

        /// <summary>
        /// Gets the specific instance of a ProductPriceType object.
        /// </summary>
        /// <param name="priceTypeId">The price type id (which GALRITIX refers to a "concept id"
        /// and which is a unique GALRITIX identifier.).</param>
        /// <returns>A single instance of a ProductPriceType objects.</returns>
        public static ProductPriceType GetInstance(int priceTypeId)
        {
            ProductPriceType ppt = null;

            // This is a linear scan over every cached price type, with no break; if IDs repeat,
            // the last match wins, and it returns null when none match.
            foreach (ProductPriceType p in ProductPriceType.GetAll())
            {
                if (p.priceTypeId.Equals(priceTypeId))
                {
                    ppt = p;
                }
            }

            return ppt;
        }



        /// <summary>
        /// The base constructor gets the row first; the four fields below are then read from the
        /// same row by column name.
        /// </summary>
        internal ProductPriceType(DataRow row) : base(ProductPriceType.UnividType, row)
        {
            this.priceTypeId = Utils.GetInt32(row, "price_type_id");
            this.shortDescription = Utils.GetString(row, "short_description");
            this.longDescription = Utils.GetString(row, "long_description");
            this.priceTypeDefinition = Utils.GetString(row, "price_type_definition");
        }

        /// <summary>
        /// The all-or-none factory supplies the load-all procedure name, the row-to-object mapping
        /// and the connection for this price type's cache.
        /// </summary>
        private sealed class Factory : AllOrNoneFactory
        {
            protected override IUnivIDObject GetInstance(DataRow row)
            {
                return new ProductPriceType(row);
            }

            protected override UnivIDType GetUnivIDType()
            {
                return ProductPriceType.UnividType;
            }

            protected override string GetLoadAllSQL()
            {
                return "ProductPriceType_LoadAll";
            }

            protected override IDataConnection GetDataConnection()
            {
                return DataConnectionDIF4.GetInstance();
            }
        }
    }

    [Serializable]
    public sealed class BiosimilarApplicationTypeCode : GALRITIXCode
    {
        /// <summary>
        /// This is static readonly, not const, so it is assigned in textual order; it must stay
        /// above BLA351A and BLA351K, or GetInstanceX would run with a code type ID of 0.
        /// </summary>
        private static readonly int GALRITIX_CODETYPE_ID = 534;

        /// <summary>
        /// BLA application held by non-reference product sponsor that has received licensure under the Public Health Service Act section 351(a) for the non-reference ingredient.
        /// </summary>
        public static readonly BiosimilarApplicationTypeCode BLA351A = BiosimilarApplicationTypeCode.GetInstanceX(GALRITIX_CODEVALUE_BLA351A);

        /// <summary>
        /// BLA application held by non-reference product sponsor that has received licensure as biosimilar under the Public Health Service Act section 351(k) for the non-reference ingredient. Known as the 351(k) biosimilar application.
        /// </summary>
        public static readonly BiosimilarApplicationTypeCode BLA351K = BiosimilarApplicationTypeCode.GetInstanceX(GALRITIX_CODEVALUE_BLA_351K);

        private const string GALRITIX_CODEVALUE_BLA351A = "1";
        private const string GALRITIX_CODEVALUE_BLA_351K = "2";

        private BiosimilarApplicationTypeCode(GALRITIXCode code) : base(code)
        {
        }

        /// <summary>
        /// Gets all GALRITIXCode object instances for the context from which this method is being
        /// invoked.
        /// </summary>
        /// <returns>An array containing all GALRITIXCode objects for the context in which this
        /// method is being invoked.</returns>
        public static BiosimilarApplicationTypeCode[] GetAll()
        {
            // Each call wraps the code items in new objects, so instances from separate calls are
            // different objects.
            List<BiosimilarApplicationTypeCode> all = new List<BiosimilarApplicationTypeCode>();

            foreach (GALRITIXCode c in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
            {
                all.Add(new BiosimilarApplicationTypeCode(c));
            }

            return all.ToArray();
        }

        /// <summary>
        /// Gets an instance of an GALRITIXCode object based on an application type ID.
        /// </summary>
        /// <param name="codeValue">The application type ID.</param>
        /// <returns>An GALRITIXCode  object where the application type ID matches the codeValue argument,
        /// or null if no such object exists.</returns>
        public static BiosimilarApplicationTypeCode GetInstance(string codeValue)
        {
            // This returns null rather than throwing when the value is not defined for code type
            // 534, unlike GetInstanceX.
            GALRITIXCode code = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
            if (code != null)
            {
                return new BiosimilarApplicationTypeCode(code);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gets an instance of an BiosimilarApplicationTypeCode object based on an application type code value.
        /// </summary>
        /// <param name="codeValue">The application type code value.</param>
        /// <returns>An BiosimilarApplicationTypeCode  object where the application type code value matches the 
        /// codeValue argument.</returns>
        /// <exception cref="BrimeDex.GALRITIXCodeTypeException">Thrown if no such code value exists.</exception>
        public static BiosimilarApplicationTypeCode GetInstanceX(string codeValue)
        {
            return new BiosimilarApplicationTypeCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
        }
    }


    [Serializable]
    public sealed class BiosimilarDrugLink
    {

        private BiosimilarRelationshipTypeCode relationshipType;
        private BiosimilarApplicationTypeCode applicationTypeDrugInFocus;
        private BiosimilarApplicationTypeCode applicationTypeBiosimilarDrug;
        private string applicationIDDrugInFocus;
        private string applicationIDBiosimDrug;
        private string applicationRelationshipStartDate;
        private string applicationRelationshipEndDate;

        internal BiosimilarDrugLink(DataRow row)
        {
            // An unknown or empty code gives null, so RelationshipType and both application types
            // may be null.
            this.relationshipType = BiosimilarRelationshipTypeCode.GetInstance(Utils.GetString(row, "appl_relationship_type_id"));

            this.applicationTypeDrugInFocus = BiosimilarApplicationTypeCode.GetInstance(Utils.GetString(row, "ApplicationTypeDrugInFocus"));

            this.applicationTypeBiosimilarDrug = BiosimilarApplicationTypeCode.GetInstance(Utils.GetString(row, "ApplicationTypeBiosimilarDrug"));

            this.applicationIDDrugInFocus = Utils.GetString(row, "ApplicationIdDrugInFocus");

            this.applicationIDBiosimDrug = Utils.GetString(row, "ApplicationIdBiosimilarDrug");

            // The date stays a raw string here and is parsed on every property read, so bad data
            // only fails when the date is accessed.
            this.applicationRelationshipStartDate = Utils.GetString(row, "AppRelationshipStartDate");

            this.applicationRelationshipEndDate = Utils.GetString(row, "AppRelationshipEndDate");
        }

        /// <summary>
        /// DrugInFocus and BiosimilarDrug are not set from the row and stay null until a caller
        /// assigns them.
        /// </summary>
        public IFDBDrugConcept DrugInFocus { get; set; }

        public IFDBDrugConcept BiosimilarDrug { get; set; }

        /// <summary>
        /// Gets Biosimilar relationship type
        /// </summary>
        /// <value>The relationship type</value>
        public BiosimilarRelationshipTypeCode RelationshipType { get { return relationshipType; } }

        /// <summary>
        /// Gets Biosimilar ApplicationTypeDrugInFocus
        /// </summary>
        /// <value>The ApplicationTypeDrugInFocus</value>
        public BiosimilarApplicationTypeCode ApplicationTypeDrugInFocus { get { return applicationTypeDrugInFocus; } }

        /// <summary>
        /// Gets Biosimilar ApplicationTypeBiosimilarDrug
        /// </summary>
        /// <value>The ApplicationTypeBiosimilarDrug</value>
        public BiosimilarApplicationTypeCode ApplicationTypeBiosimilarDrug { get { return applicationTypeBiosimilarDrug; } }

        /// <summary>
        /// Gets Biosimilar ApplicationRelationshipStartDate
        /// </summary>
        /// <value>The ApplicationRelationshipStartDate</value>
        public DateTime ApplicationRelationshipStartDate { get { return DateTime.ParseExact(this.applicationRelationshipStartDate, "yyyyMMdd", CultureInfo.InvariantCulture); } }

        /// <summary>
        /// Gets Biosimilar ApplicationRelationshipEndDate
        /// </summary>
        /// <value>The ApplicationRelationshipEndDate</value>
        public DateTime? ApplicationRelationshipEndDate
        {
            // An empty or null end date means the relationship is open-ended, which is returned as
            // null. Otherwise the value must be exactly yyyyMMdd, for example "20240131", or
            // ParseExact throws.
            get
            {
                if (String.IsNullOrEmpty(this.applicationRelationshipEndDate))
                {
                    return null;
                }
                else
                {
                    return DateTime.ParseExact(this.applicationRelationshipEndDate, "yyyyMMdd", CultureInfo.InvariantCulture);
                }
            }
        }
    }


    [Serializable]
    public sealed class BiosimilarRelationshipTypeCode : GALRITIXCode
    {
        /// <summary>
        /// Keep this above BioSimilar and Interchangeable: as a static readonly field it is
        /// initialized in declaration order and would still be 0 when those fields call
        /// GetInstanceX.
        /// </summary>
        private static readonly int GALRITIX_CODETYPE_ID = 533;

        /// <summary>
        /// The term Biosimilar indicates that the biologic medicine has no clinically meaningful 
        /// differences from an existing FDA-approved reference product. Additionally, all manufacturing 
        /// facilities are in compliance with FDA quality standards. A BLA holder can file a supplement 
        /// to demonstrate with sufficient evidence that the biosimilar product is safe, pure, and 
        /// potent in the condition(s) of use for which licensure is sought and at least one biosimilar 
        /// product can be expressly interchanged with the product without the intervention of the 
        /// healthcare provider who prescribed the product.
        /// </summary>
        public static readonly BiosimilarRelationshipTypeCode BioSimilar = BiosimilarRelationshipTypeCode.GetInstanceX(GALRITIX_CODEVALUE_BIOSIMILAR);

        /// <summary>
        ///  The first biosimilar with the same reference product that an 
        ///  applicant (new BLA holder) demonstrates can be expected to produce 
        ///  the same clinical result as the reference product in any given 
        ///  patient and, if the product is administered more than once to an 
        ///  individual, the risk in terms of safety or diminished efficacy of 
        ///  alternating or switching between use of the biological product and 
        ///  the reference product is not greater than the risk of using the 
        ///  reference product without such alternation or switch may be 
        ///  demonstrated to be “interchangeable”.
        /// </summary>
        public static readonly BiosimilarRelationshipTypeCode Interchangeable = BiosimilarRelationshipTypeCode.GetInstanceX(GALRITIX_CODEVALUE_INTERCHANGEABLE);

        private const string GALRITIX_CODEVALUE_BIOSIMILAR = "1";
        private const string GALRITIX_CODEVALUE_INTERCHANGEABLE = "2";

        private BiosimilarRelationshipTypeCode(GALRITIXCode code) : base(code) { }

        /// <summary>
        /// Gets all GALRITIXCode object instances for the context from which this method is being
        /// invoked.
        /// </summary>
        /// <returns>An array containing all GALRITIXCode objects for the context in which this
        /// method is being invoked.</returns>
        public static BiosimilarRelationshipTypeCode[] GetAll()
        {
            // Each call builds a fresh wrapper for every code item of type 533.
            List<BiosimilarRelationshipTypeCode> all = new List<BiosimilarRelationshipTypeCode>();

            foreach (GALRITIXCode c in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
            {
                all.Add(new BiosimilarRelationshipTypeCode(c));
            }

            return all.ToArray();
        }

        /// <summary>
        /// Gets an instance of an GALRITIXCode object based on a relationship type code value.
        /// </summary>
        /// <param name="codeValue">The relationship type code.</param>
        /// <returns>An GALRITIXCode  object where the relationship type code matches the codeValue argument,
        /// or null if no such object exists.</returns>
        public static BiosimilarRelationshipTypeCode GetInstance(string codeValue)
        {
            // This returns null for an unknown value, where GetInstanceX would throw.
            GALRITIXCode code = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
            if (code != null)
            {
                return new BiosimilarRelationshipTypeCode(code);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gets an instance of an BiosimilarRelationshipTypeCode object based on the biosimilar 
        /// relationship type code value.
        /// </summary>
        /// <param name="codeValue">The relationship type code.</param>
        /// <returns>An BiosimilarRelationshipTypeCode  object where the biosimilar relationship type code matches the 
        /// codeValue argument.</returns>
        /// <exception cref="BrimeDex.GALRITIXCodeTypeException">Thrown if no such code value exists.</exception>
        public static BiosimilarRelationshipTypeCode GetInstanceX(string codeValue)
        {
            return new BiosimilarRelationshipTypeCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
        }

    }

    [Serializable]
    public sealed class ProductPrice
    {

        /// <summary>
        /// Missing columns are read through Utils; only UOM and currency are resolved to code
        /// objects now, while the price type is resolved lazily by ID.
        /// </summary>
        internal ProductPrice(DataRow row)
        {
            this.productID = Utils.GetInt32(row, "galritix_product_id");
            this.priceTypeId = Utils.GetInt32(row, "price_type_id");
            this.priceEffectiveDate = Utils.GetString(row, "price_effective_date");
            this.price = Utils.GetDecimal(row, "price");
            this.priceQuantity = Utils.GetDecimal(row, "price_quantity");
            // The UOM ID is read as an integer and turned into text, so it must match the string
            // code values of ProductPriceUOMCode, such as 10 becoming "10".
            this.priceUnitOfMeasure = ProductPriceUOMCode.GetInstance(Utils.GetInt32(row, "price_uom_id").ToString());
            // GetInstance returns null for an unknown currency code, so CurrencyCode can be null.
            this.currencyCode = ProductPriceCurrencyCode.GetInstance(Utils.GetString(row, "currency_code"));

        }

        private int productID;
        private int priceTypeId;
        private string priceEffectiveDate;
        private decimal price;
        private decimal priceQuantity;
        private ProductPriceUOMCode priceUnitOfMeasure;
        private ProductPriceCurrencyCode currencyCode;

        /// <summary>
        /// Gets the id of the product
        /// </summary>
        /// <value>The id of the product</value>
        public int ProductID { get { return productID; } }

        /// <summary>
        /// Gets the type of price type
        /// example: Federal Price (FP) or Federal Unit Price (FP)
        /// </summary>
        /// <value>The type of price type</value>
        public ProductPriceType PriceType { get { return ProductPriceType.GetInstance(priceTypeId); } }

        /// <summary>
        /// Gets the price effective date
        /// </summary>
        /// <value>a string representing the start date of the effective date of the price.</value>
        public string PriceEffectiveDate { get { return priceEffectiveDate; } }

        /// <summary>
        /// Gets the price end date
        /// </summary>
        /// <value>a string representing the end date and time of the effective date of the price.</value>
        public string PriceEndDate { get; set; }

        /// <summary>
        /// Gets the product price
        /// </summary>
        /// <value>The price of the product.</value>
        public decimal Price { get { return price; } }

        /// <summary>
        /// Gets the price quantity
        /// </summary>
        /// <value>The quantity of the product in the price.</value>
        public decimal PriceQuantity { get { return priceQuantity; } }

        /// <summary>
        /// Gets the unit of measure for price quantity
        /// </summary>
        /// <value>The price unit of measure.</value>
        public ProductPriceUOMCode PriceUnitOfMeasure { get { return priceUnitOfMeasure; } }

        /// <summary>
        /// Gets the currency
        /// </summary>
        /// <value>The currency in which the price is represented.</value>
        public ProductPriceCurrencyCode CurrencyCode { get { return currencyCode; } }

        /// <summary>
        /// Gets the price attributes for pricing type submitted. Note that this does not
        /// necessary mean the data contained in the attributes is related to the PriceType
        /// for which it is returned.
        /// </summary>
        /// <value>The collection of price based attributes.</value>
        public ProductPriceAttribute[] Attributes { get; set; }

    }


    [Serializable]
    public class ProductPriceAttribute
    {
        internal ProductPriceAttribute(DataRow row)
        {
            // The attribute type is built from columns on the same row, so each attribute carries
            // its own length and precision rather than a shared type object.
            this.productID = Utils.GetInt32(row, "galritix_product_id");
            this.priceTypeId = Utils.GetInt32(row, "price_type_id");
            this.priceEffectiveDate = Utils.GetString(row, "price_effective_date");
            this.attributeCode = Utils.GetString(row, "attribute_code");
            this.description = Utils.GetString(row, "description");
            this.value = Utils.GetString(row, "property_value");
            this.attributeType = new ProductPriceAttributeType
            (
                Utils.GetString(row, "attribute_type_description"),
                Utils.GetInt32(row, "type_length"),
                Utils.GetInt32(row, "type_precision")
            );
        }

        private int productID;
        private int priceTypeId;
        private string priceEffectiveDate;
        private string attributeCode;
        private string description;
        private string value;
        private ProductPriceAttributeType attributeType;

        /// <summary>
        /// Gets the id of the product.
        /// </summary>
        /// <value>The product id.</value>
        public int ProductID { get { return productID; } }

        /// <summary>
        /// Gets the type of pricing.
        /// </summary>
        /// <value>The price type.</value>
        public ProductPriceType PriceType { get { return ProductPriceType.GetInstance(priceTypeId); } }

        /// <summary>
        /// Gets the price effective date.
        /// </summary>
        /// <value>The date the price goes into effect</value>
        public string PriceEffectiveDate { get { return priceEffectiveDate; } }

        /// <summary>
        /// Gets the attribute code for the coding scheme.
        /// 
        /// EXAMPLE: AGPIDA
        /// </summary>
        /// <value>The attribute code.</value>
        public string AttributeCode { get { return attributeCode; } }

        /// <summary>
        /// Gets the attribute description.
        /// 
        /// EXAMPLE: AGP Indirect Attribute
        /// </summary>
        /// <value>The attribute description.</value>
        public string Description { get { return description; } }

        /// <summary>
        /// Gets a string representing the value of the price attribute.
        /// </summary>
        /// <value>The value of the price attribute.</value>
        public string Value { get { return value; } }

        /// <summary>
        /// Gets the value type about the attribute data, length, precision and description.
        /// </summary>
        /// <value>The attribute type info.</value>
        public ProductPriceAttributeType AttributeType { get { return attributeType; } }

        /// <summary>
        /// The description alone is the display text, without the code or value.
        /// </summary>
        public override string ToString()
        {
            return this.description;
        }
    }

    [Serializable]
    public class ProductPriceAttributeType
    {
        /// <summary>
        /// This constructor takes the plain "description" column, while the attribute row's
        /// constructor passes "attribute_type_description".
        /// </summary>
        internal ProductPriceAttributeType(DataRow row)
        {
            this.description = Utils.GetString(row, "description");
            this.length = Utils.GetInt32(row, "type_length");
            this.precision = Utils.GetInt32(row, "type_precision");
        }

        internal ProductPriceAttributeType(string description, int length, int precision)
        {
            this.description = description;
            this.length = length;
            this.precision = precision;
        }

        private string description;
        private int length;
        private int precision;

        /// <summary>
        /// An indicator of the data type for the attribute value (ie. Chr)
        /// </summary>
        /// <value>The description.</value>
        public string Description { get { return description; } }

        /// <summary>
        /// An maximum length of the attribute value
        /// </summary>
        /// <value>The length.</value>
        public int Length { get { return length; } }

        /// <summary>
        /// An precision value, used only for numeric types.
        /// </summary>
        /// <value>The precision.</value>
        public int Precision { get { return precision; } }

        public override string ToString()
        {
            return this.description;
        }
    }

    [Serializable]
    public sealed class ProductPriceCurrencyCode : GALRITIXCode
    {
        /// <summary>
        /// Keep this above UnitedStatesDollar: static readonly fields initialize in declaration
        /// order, so moving it below would look up "USD" under code type 0.
        /// </summary>
        private static readonly int GALRITIX_CODETYPE_ID = 536;

        /// <summary>
        /// United States Dollar
        /// </summary>
        public static readonly ProductPriceCurrencyCode UnitedStatesDollar = ProductPriceCurrencyCode.GetInstanceX(GALRITIX_CODEVALUE_CURRENCYCODE_UNITED_STATES_DOLLAR);

        private const string GALRITIX_CODEVALUE_CURRENCYCODE_UNITED_STATES_DOLLAR = "USD";

        private ProductPriceCurrencyCode(GALRITIXCode code) : base(code) { }

        /// <summary>
        /// Gets all GALRITIXCode object instances for the context from which this method is being
        /// invoked.
        /// </summary>
        /// <returns>An array containing all GALRITIXCode objects for the context in which this
        /// method is being invoked.</returns>
        public static ProductPriceCurrencyCode[] GetAll()
        {
            // Each call builds a fresh wrapper for every code item of type 536.
            List<ProductPriceCurrencyCode> all = new List<ProductPriceCurrencyCode>();

            foreach (GALRITIXCode c in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
            {
                all.Add(new ProductPriceCurrencyCode(c));
            }

            return all.ToArray();
        }

        /// <summary>
        /// Gets an instance of an GALRITIXCode object based on a currency code value.
        /// </summary>
        /// <param name="codeValue">The currency code.</param>
        /// <returns>An GALRITIXCode  object where the currency code matches the codeValue argument,
        /// or null if no such object exists.</returns>
        public static ProductPriceCurrencyCode GetInstance(string codeValue)
        {
            // This returns null for an unknown currency, so callers must check the result.
            GALRITIXCode code = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
            if (code != null)
            {
                return new ProductPriceCurrencyCode(code);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gets an instance of an ProductPriceCurrencyCode object based on the currency code value.
        /// </summary>
        /// <param name="codeValue">The currency code.</param>
        /// <returns>An ProductPriceCurrencyCode  object where the currency code matches the 
        /// codeValue argument.</returns>
        /// <exception cref="BrimeDex.GALRITIXCodeTypeException">Thrown if no such code value exists.</exception>
        public static ProductPriceCurrencyCode GetInstanceX(string codeValue)
        {
            return new ProductPriceCurrencyCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
        }
    }

    [Serializable]
    public sealed class ProductPriceUOMCode : GALRITIXCode
    {

        /// <summary>
        /// Aerosol breath activated
        /// </summary>
        public static readonly ProductPriceUOMCode AerosolBreathActivated = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_AEROSOL_BREATH_ACTIVATED);

        /// <summary>
        /// Aerosol refill unit
        /// </summary>
        public static readonly ProductPriceUOMCode AerosolRefillUnit = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_AEROSOL_REFILL_UNIT);

        /// <summary>
        /// Aerosol with adapter
        /// </summary>
        public static readonly ProductPriceUOMCode AerosolWithAdapter = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_AEROSOL_WITH_ADAPTER);

        /// <summary>
        /// Ampul with device
        /// </summary>
        public static readonly ProductPriceUOMCode AmpulWithDevice = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_AMPUL_WITH_DEVICE);

        /// <summary>
        /// Ampul
        /// </summary>
        public static readonly ProductPriceUOMCode Ampul = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_AMPUL);

        /// <summary>
        /// Ampul kit
        /// </summary>
        public static readonly ProductPriceUOMCode AmpulKit = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_AMPUL_KIT);

        /// <summary>
        /// Bag
        /// </summary>
        public static readonly ProductPriceUOMCode Bag = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_BAG);

        /// <summary>
        /// Blister pack
        /// </summary>
        public static readonly ProductPriceUOMCode BlisterPack = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_BLISTER_PACK);

        /// <summary>
        /// Bottle
        /// </summary>
        public static readonly ProductPriceUOMCode Bottle = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_BOTTLE);

        /// <summary>
        /// Box
        /// </summary>
        public static readonly ProductPriceUOMCode Box = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_BOX);

        /// <summary>
        /// Can
        /// </summary>
        public static readonly ProductPriceUOMCode Can = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_CAN);

        /// <summary>
        /// Canister
        /// </summary>
        public static readonly ProductPriceUOMCode Canister = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_CANISTER);

        /// <summary>
        /// Canister refill unit
        /// </summary>
        public static readonly ProductPriceUOMCode CanisterRefillUnit = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_CANISTER_REFILL_UNIT);

        /// <summary>
        /// Cartridge
        /// </summary>
        public static readonly ProductPriceUOMCode Cartridge = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_CATRIDGE);

        /// <summary>
        /// Cup unit dose
        /// </summary>
        public static readonly ProductPriceUOMCode CupUnitDose = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_CUP_UNIT_DOSE);

        /// <summary>
        /// Dispenser
        /// </summary>
        public static readonly ProductPriceUOMCode Dispenser = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_DISPENSER);

        /// <summary>
        /// Dispensing pack
        /// </summary>
        public static readonly ProductPriceUOMCode DispensingPack = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_DISPENSING_PACK);

        /// <summary>
        /// Dropper bottle
        /// </summary>
        public static readonly ProductPriceUOMCode DropperBottle = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_DROPPER_BOTTLE);

        /// <summary>
        /// Drum
        /// </summary>
        public static readonly ProductPriceUOMCode Drum = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_DRUM);

        /// <summary>
        /// Flexible container
        /// </summary>
        public static readonly ProductPriceUOMCode FlexibleContainer = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_FLEXIBLE_CONTAINER);

        /// <summary>
        /// Glass container
        /// </summary>
        public static readonly ProductPriceUOMCode GlassContainer = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_GLASS_CONTAINER);

        /// <summary>
        /// Jar
        /// </summary>
        public static readonly ProductPriceUOMCode Jar = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_JAR);

        /// <summary>
        /// Kit
        /// </summary>
        public static readonly ProductPriceUOMCode Kit = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_KIT);

        /// <summary>
        /// Kit refill
        /// </summary>
        public static readonly ProductPriceUOMCode KitRefill = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_KIT_REFILL);

        /// <summary>
        /// Not applicable
        /// </summary>
        public static readonly ProductPriceUOMCode NotApplicable = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_NOT_APPLICABLE);

        /// <summary>
        /// Package
        /// </summary>
        public static readonly ProductPriceUOMCode Package = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_PACKAGE);

        /// <summary>
        /// Packet
        /// </summary>
        public static readonly ProductPriceUOMCode Packet = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_PACKET);

        /// <summary>
        /// Applicator pre-filled
        /// </summary>
        public static readonly ProductPriceUOMCode ApplicatorPreFilled = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_APPLICATOR_PRE_FILLED);

        /// <summary>
        /// Roll
        /// </summary>
        public static readonly ProductPriceUOMCode Roll = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_ROLL);

        /// <summary>
        /// Solution bottle
        /// </summary>
        public static readonly ProductPriceUOMCode SolutionBottle = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_SOLUTION_BOTTLE);

        /// <summary>
        /// Squeeze bottle
        /// </summary>
        public static readonly ProductPriceUOMCode SqueezeBottle = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_SQUEEZE_BOTTLE);

        /// <summary>
        /// Syringe
        /// </summary>
        public static readonly ProductPriceUOMCode Syringe = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_SYRINGE);

        /// <summary>
        /// Tine
        /// </summary>
        public static readonly ProductPriceUOMCode Tine = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_TINE);

        /// <summary>
        /// Tube
        /// </summary>
        public static readonly ProductPriceUOMCode Tube = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_TUBE);

        /// <summary>
        /// Tube stick
        /// </summary>
        public static readonly ProductPriceUOMCode TubeStick = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_TUBE_STICK);

        /// <summary>
        /// Tube jar
        /// </summary>
        public static readonly ProductPriceUOMCode TubeJar = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_TUBE_JAR);

        /// <summary>
        /// Tube kit
        /// </summary>
        public static readonly ProductPriceUOMCode TubeKit = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_TUBE_KIT);

        /// <summary>
        /// Vial
        /// </summary>
        public static readonly ProductPriceUOMCode Vial = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_VIAL);

        /// <summary>
        /// Vial kit
        /// </summary>
        public static readonly ProductPriceUOMCode VialKit = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_VIAL_KIT);

        /// <summary>
        /// Each
        /// </summary>
        public static readonly ProductPriceUOMCode Each = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_EACH);

        /// <summary>
        /// Milliliter
        /// </summary>
        public static readonly ProductPriceUOMCode Milliliter = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_MILLILITER);

        /// <summary>
        /// Gram
        /// </summary>
        public static readonly ProductPriceUOMCode Gram = ProductPriceUOMCode.GetInstanceX(GALRITIX_CODEVALUE_UOM_GRAM);

        /// <summary>
        /// This is a const, so unlike the ID fields in the sibling code classes it has its value
        /// before the static fields above call GetInstanceX.
        /// </summary>
        private const int GALRITIX_CODETYPE_ID = 535;
        private const string GALRITIX_CODEVALUE_UOM_AEROSOL_BREATH_ACTIVATED = "1";
        private const string GALRITIX_CODEVALUE_UOM_AEROSOL_REFILL_UNIT = "2";
        private const string GALRITIX_CODEVALUE_UOM_AEROSOL_WITH_ADAPTER = "3";
        private const string GALRITIX_CODEVALUE_UOM_AMPUL_WITH_DEVICE = "4";
        private const string GALRITIX_CODEVALUE_UOM_AMPUL = "5";
        private const string GALRITIX_CODEVALUE_UOM_AMPUL_KIT = "6";
        private const string GALRITIX_CODEVALUE_UOM_BAG = "7";
        private const string GALRITIX_CODEVALUE_UOM_BLISTER_PACK = "8";
        private const string GALRITIX_CODEVALUE_UOM_BOTTLE = "9";
        private const string GALRITIX_CODEVALUE_UOM_BOX = "10";
        private const string GALRITIX_CODEVALUE_UOM_CAN = "11";
        private const string GALRITIX_CODEVALUE_UOM_CANISTER = "12";
        private const string GALRITIX_CODEVALUE_UOM_CANISTER_REFILL_UNIT = "13";
        private const string GALRITIX_CODEVALUE_UOM_CATRIDGE = "14";
        private const string GALRITIX_CODEVALUE_UOM_CUP_UNIT_DOSE = "15";
        private const string GALRITIX_CODEVALUE_UOM_DISPENSER = "16";
        private const string GALRITIX_CODEVALUE_UOM_DISPENSING_PACK = "17";
        private const string GALRITIX_CODEVALUE_UOM_DROPPER_BOTTLE = "18";
        private const string GALRITIX_CODEVALUE_UOM_DRUM = "19";
        private const string GALRITIX_CODEVALUE_UOM_FLEXIBLE_CONTAINER = "20";
        private const string GALRITIX_CODEVALUE_UOM_GLASS_CONTAINER = "21";
        private const string GALRITIX_CODEVALUE_UOM_JAR = "22";
        private const string GALRITIX_CODEVALUE_UOM_KIT = "23";
        private const string GALRITIX_CODEVALUE_UOM_KIT_REFILL = "24";
        private const string GALRITIX_CODEVALUE_UOM_NOT_APPLICABLE = "25";
        private const string GALRITIX_CODEVALUE_UOM_PACKAGE = "26";
        private const string GALRITIX_CODEVALUE_UOM_PACKET = "27";
        private const string GALRITIX_CODEVALUE_UOM_APPLICATOR_PRE_FILLED = "28";
        private const string GALRITIX_CODEVALUE_UOM_ROLL = "29";
        private const string GALRITIX_CODEVALUE_UOM_SOLUTION_BOTTLE = "30";
        private const string GALRITIX_CODEVALUE_UOM_SQUEEZE_BOTTLE = "31";
        private const string GALRITIX_CODEVALUE_UOM_SYRINGE = "32";
        private const string GALRITIX_CODEVALUE_UOM_TINE = "33";
        private const string GALRITIX_CODEVALUE_UOM_TUBE = "34";
        private const string GALRITIX_CODEVALUE_UOM_TUBE_STICK = "35";
        private const string GALRITIX_CODEVALUE_UOM_TUBE_JAR = "36";
        private const string GALRITIX_CODEVALUE_UOM_TUBE_KIT = "37";
        private const string GALRITIX_CODEVALUE_UOM_VIAL = "38";
        private const string GALRITIX_CODEVALUE_UOM_VIAL_KIT = "39";
        private const string GALRITIX_CODEVALUE_UOM_EACH = "40";
        private const string GALRITIX_CODEVALUE_UOM_MILLILITER = "41";
        private const string GALRITIX_CODEVALUE_UOM_GRAM = "42";

        private ProductPriceUOMCode(GALRITIXCode code) : base(code) { }

        /// <summary>
        /// Gets all GALRITIXCode object instances for the context from which this method is being
        /// invoked.
        /// </summary>
        /// <returns>An array containing all GALRITIXCode objects for the context in which this
        /// method is being invoked.</returns>
        public static ProductPriceUOMCode[] GetAll()
        {
            // Each call builds a fresh wrapper for every code item of type 535.
            List<ProductPriceUOMCode> all = new List<ProductPriceUOMCode>();

            foreach (GALRITIXCode c in GALRITIXCode.GetItems(GALRITIX_CODETYPE_ID))
            {
                all.Add(new ProductPriceUOMCode(c));
            }

            return all.ToArray();
        }

        /// <summary>
        /// Gets an instance of an GALRITIXCode object based on a price UOM code value.
        /// </summary>
        /// <param name="codeValue">The price UOM code value.</param>
        /// <returns>An GALRITIXCode  object where the price UOM code matches the codeValue argument,
        /// or null if no such object exists.</returns>
        public static ProductPriceUOMCode GetInstance(string codeValue)
        {
            // ProductPrice resolves its UOM through this method, so an unknown UOM ID gives a null
            // PriceUnitOfMeasure instead of an exception.
            GALRITIXCode code = GALRITIXCode.GetInstance(GALRITIX_CODETYPE_ID, codeValue);
            if (code != null)
            {
                return new ProductPriceUOMCode(code);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gets an instance of an ProductPriceUOMCode object based on a price UOM code value.
        /// </summary>
        /// <param name="codeValue">The price UOM code value.</param>
        /// <returns>An ProductPriceUOMCode  object where the price UOM code matches the 
        /// codeValue argument.</returns>
        /// <exception cref="BrimeDex.GALRITIXCodeTypeException">Thrown if no such code value exists.</exception>
        public static ProductPriceUOMCode GetInstanceX(string codeValue)
        {
            return new ProductPriceUOMCode(GALRITIXCode.GetInstanceX(GALRITIX_CODETYPE_ID, codeValue));
        }
    }

    public sealed class AHFSMonographListItem
    {
        private string id;
        private string title;

        internal AHFSMonographListItem(string id, string title)
        {
            this.id = id;
            this.title = title;
        }

        public string ID
        {
            get { return id; }
        }

        public string Title
        {
            get { return title; }
        }
    }

    /// <summary>
    /// USPI quantities will contain these objects. These objects will encapsulate
    /// additional details about Package level units of measure (Ex: milliliter = 1 ml)
    /// </summary>
    [Serializable]
    public class ClinicalQuantityUnitOfMeasure
    {
        internal static readonly string CACHE_TYPE;
        
        /// <summary>
        /// Gets the Drug that owns this object.
        /// </summary>
        public IFDBDrugConcept Drug { get; private set; }

        /// <summary>
        /// Gets the Packaged Drugs for which this unit of measure object explains
        /// a total content quantity.
        /// </summary>
        public PackagedDrug[] AssociatedPackagedDrugs { get; private set; }
                
        /// <summary>
        /// The number of measurement units (UoMDesc) in the package. 
        /// </summary>
        public decimal SubUnitQuantity { get; private set; }

        /// <summary>
        /// A description of the unit of measure associated with the package.
        /// </summary>
        public string SubUnitOfMeasureDescription { get; private set; }

        /// <summary>
        /// A descriptor of the package (e.g. TABLET [10 / units bottle]).
        /// This description may not always be present, but if present it can be used to identify the package version.
        /// </summary>
        public string PackageDescription { get; private set; }

        /// <summary>
        /// Gets a combination of the SubUnitQuantity and SubUnitOfMeasureDescription
        /// (i.e. '1 mg')
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// The electronic prescription quantity that is associated with this package quantity unit of measure.
        /// </summary>
        public decimal eRxQuantity { get; private set; }

        /// <summary>
        /// The electronic prescription unit of measure 'description' associated with the eRxQty integer value in this object.
        /// </summary>
        public string eRxScriptUnitOfMeasureDescription { get; private set; }

        /// <summary>
        /// The electronic prescription unit of measure 'code' associated with the eRxQty integer value in this object.
        /// </summary>
        public string eRxScriptPotencyUnitCode { get; private set; }

        static ClinicalQuantityUnitOfMeasure()
        {
            // CACHE_TYPE is assigned before Register uses it as the cache key; reordering these
            // two lines would register the cache under null.
            CACHE_TYPE = "CLNCLQTYUOM";
            BrimeDex.APIShared.Cache.Register(ClinicalQuantityUnitOfMeasure.CACHE_TYPE, new GALRITIXObjectCache(UnivIDDomain.GALRITIX));
        }
        
        internal ClinicalQuantityUnitOfMeasure(IFDBDrugConcept drug, DataRow row)
        {
            Drug = drug;
            SubUnitQuantity = Utils.GetDecimal(row, "clnqtysubunitqty");
            SubUnitOfMeasureDescription = Utils.GetString(row, "clnqtysubuomdesc");
            PackageDescription = Utils.GetString(row, "clnqtypkgdesc");
            Description = Utils.GetString(row, "clnqtydesc");
            eRxQuantity = Utils.GetDecimal(row, "erxqty");
            eRxScriptUnitOfMeasureDescription = Utils.GetString(row, "erxscriptuomdesc");
            eRxScriptPotencyUnitCode = Utils.GetString(row, "erxscriptpotunitcd");
            
            // A packaged drug explains only its own quantity, so it lists itself and no query
            // runs; other drug concepts look up their packages.
            if (Drug is PackagedDrug)
            { 
                AssociatedPackagedDrugs = new PackagedDrug[] { Drug as PackagedDrug }; 
            }
            else
            {
                // Description and Drug must already be set here, because loadPackagedDrugs sends
                // Drug.ID and Description as query parameters.
                loadPackagedDrugs();
            }
        }

        internal ClinicalQuantityUnitOfMeasure(IFDBDrugConcept drug, decimal UnitQuantity, string UoMDesc, string pkgDesc, string desc,
            decimal eRxQty, string eRxUoMDesc, string eRxSPcode, List<PackagedDrug> packDrugs)
        {
            Drug = drug;
            SubUnitQuantity = UnitQuantity;
            SubUnitOfMeasureDescription = UoMDesc;
            PackageDescription = pkgDesc;
            Description = desc;
            eRxQuantity = eRxQty;
            eRxScriptUnitOfMeasureDescription = eRxUoMDesc;
            eRxScriptPotencyUnitCode = eRxSPcode;
            // ToArray makes a copy, so later changes to the caller's list do not reach this
            // object; a null list throws here.
            AssociatedPackagedDrugs = packDrugs.ToArray();
        }


        private void loadPackagedDrugs()
        {

            // The parameter names are prefixed with the connection's own symbol, so the same
            // procedure works across providers with different parameter markers.
            List<DataConnectionSQLParameter> parms = new List<DataConnectionSQLParameter>(2);
            parms.Add(new DataConnectionSQLParameter(
                             DataConnectionDIF4.DataConnection.PSParameterSymbol + "par1"
                           , DbType.Int32
                           , Drug.ID.IDAsInt));


            parms.Add(new DataConnectionSQLParameter(
                             DataConnectionDIF4.DataConnection.PSParameterSymbol + "par2"
                           , DbType.String
                           , this.Description));



            // Description doubles as a lookup key: it is the second query parameter, so packages
            // are matched by drug ID plus the exact description text.
            using (System.Data.DataTable table = DataConnectionDIF4.GetInstance().ExecuteSQL("ClinicalQuantityUOM_LoadPackagedDrugs", parms, null))
            {
                List<PackagedDrug> pd = new List<PackagedDrug>(table.Rows.Count);
                foreach (DataRow r in table.Rows)
                {
                    // One PackagedDrug is built per returned row from its "pdid" text; the order
                    // is the order of the rows.
                    pd.Add(PackagedDrug.GetInstance(Utils.GetString(r, "pdid")));
                }

                // This replaces any earlier array, so each call reflects the current query result.
                AssociatedPackagedDrugs = pd.ToArray();
            }

        }

    }

}
