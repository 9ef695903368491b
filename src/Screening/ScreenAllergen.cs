using System;
using System.Collections.Generic;
using System.Linq;
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;

namespace BrimeDex.DIF4.Screening
{
    /// <summary>
    /// Used to store allergens and perform screens against that allergen profile.
    /// </summary>
    public class ScreenAllergen : CodeDescription
    {
        #region Private Methods and Fields

        /// <summary>
        /// Snapshot of links loaded once at construction. GetDAMLinks hands out copies of this
        /// array.
        /// </summary>
        private DrugAllergyLink[] damLinks;
        private volatile List<DrugAllergyLink> drugAllergyLinks = new List<DrugAllergyLink>();
        private static readonly object lockit = new object();
        private object _tag;

        /// <summary>
        /// Constructor. This is intentionall declared as private. Use one of the
        /// overloaded GetInstance methods.
        /// </summary>
        /// <param name="allergen"></param>
        /// <param name="prospectiveAllergen"></param>
        private ScreenAllergen(IScreenableAllergen allergen, bool prospectiveAllergen = false)
            : base(allergen.ID, allergen.Description)
        {
            Prospective = prospectiveAllergen;
            // Every construction goes through the loader for this allergen's ID. For arrays this
            // happens once per element.
            damLinks = _getDrugAllergyLinks();

            // Starts unmapped; only internal code assigns a mapped allergen later.
            MappedAllergen = null;
        }

        internal List<DrugAllergyLink> GetDAMLinks()
        {
            // Copies, so callers cannot change the stored links.
            return new List<DrugAllergyLink>(damLinks);
        }

        /// <summary>
        /// The lock is static and shared by all allergens, although the list is per instance, so
        /// loads for different allergens run one at a time. The loader runs only while the list is
        /// empty, so an allergen with no links reloads on every call.
        /// </summary>
        private DrugAllergyLink[] _getDrugAllergyLinks()
        {
            // Double-check a race-condition that may occur with threads evaluating this simultaneously.
            lock (lockit)
            {
                if (drugAllergyLinks.Count == 0)
                {
                    drugAllergyLinks = ClinicalIDLoader.loadDrugAllergyLinksForAllergen(ID);
                }
            }

            // Copies the list into an array so that later reassignment does not affect the caller.
            return drugAllergyLinks.ToArray();
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// Get an IUnivIDObject for the provided UnivID. This method does not allow for use with ScreeningAllergen.
        /// </summary>
        /// <param name="id">The UnivID to base the returned class on (will be an instance of the appropriate
        /// ExportableInformationType.</param>
        /// <returns>An instance of an ExportableInformationType that is appropriate for the provided UnivID.</returns>
        public new static IUnivIDObject GetInstance(UnivID id)
        {
            // Always throws. Allergens must be created from an IScreenableAllergen through the
            // GetInstanceX overloads that take one.
            throw new InvalidOperationException("GetInstance(UnivID) is not valid in this context. Use one of the " +
                "Overloaded \"GetInstanceX\" methods instead");
        }

        /// <summary>
        /// Get an IUnivIDObject for the provided UnivID. This method does not allow for use with ScreeningAllergen.
        /// </summary>
        /// <param name="id">The UnivID to base the returned class on (will be an instance of the appropriate
        /// ExportableInformationType.</param>
        /// <returns>An instance of an ExportableInformationType that is appropriate for the provided UnivID.</returns>
        public new static IUnivIDObject GetInstanceX(UnivID id)
        {
            throw new InvalidOperationException("GetInstance(UnivID) is not valid in this context. Use one of the " +
                "Overloaded \"GetInstanceX\" methods instead");
        }

        /// <summary>
        /// Get an IUnivIDObject for the provided UnivIDType and identifier. This method does not allow for use with ScreeningAllergen.
        /// </summary>
        /// <param name="type">The UnivIDType for which to get an instance with the identifier.</param>
        /// <param name="id">The identifier for which to get an instance with the UnivIDType.</param>
        /// <returns>An applicable instance based on the type and identifier provided (will be an instance of the
        /// appropriate ExportableInformationType.</returns>
        public new static IUnivIDObject GetInstance(UnivIDType type, string id)
        {
            throw new InvalidOperationException("GetInstance(UnivIDType, String) is not valid in this context. Use " +
                "one of the Overloaded \"GetInstanceX\" methods instead");
        }

        /// <summary>
        /// Get an IUnivIDObject for the provided UnivIDType and identifier. This method does not allow for use with ScreeningAllergen.
        /// </summary>
        /// <param name="type">The UnivIDType for which to get an instance with the identifier.</param>
        /// <param name="id">The identifier for which to get an instance with the UnivIDType.</param>
        /// <returns>An applicable instance based on the type and identifier provided (will be an instance of the
        /// appropriate ExportableInformationType.</returns>
        public new static IUnivIDObject GetInstanceX(UnivIDType type, int id)
        {
            throw new InvalidOperationException("GetInstanceX(UnivIDType, int) is not valid in this context. " +
                "Use one of the Overloaded \"GetInstanceX\" methods instead");
        }

        /// <summary>
        /// Get an IUnivIDObject for the provided UnivIDType and identifier. This method does not allow for use with ScreeningAllergen.
        /// </summary>
        /// <param name="type">The UnivIDType for which to get an instance with the identifier.</param>
        /// <param name="id">The identifier for which to get an instance with the UnivIDType.</param>
        /// <returns>An applicable instance based on the type and identifier provided (will be an instance of the
        /// appropriate ExportableInformationType.</returns>
        public new static IUnivIDObject GetInstanceX(UnivIDType type, string id)
        {
            throw new InvalidOperationException("GetInstanceX(UnivIDType, String) is not valid in this context. " +
                "Use one of the Overloaded \"GetInstanceX\" methods instead");
        }

        /// <summary>
        /// Get an instance of ScreenAllergen based on the provided IScreenableAllergen.
        /// </summary>
        /// <param name="allergen">The IScreenableAllergen for which to base this new instance upon.</param>
        /// <returns>A new ScreenAllergen based on the given allergen.</returns>
        public static ScreenAllergen GetInstanceX(IScreenableAllergen allergen)
        {
            return GetInstanceX(allergen, false);
        }

        /// <summary>
        /// Get an instance of ScreeningAllergen based on the provided IScreenableAllergen.
        /// </summary>
        /// <param name="allergen">The IScreenableAllergen for which to base this new instance upon.</param>
        /// <param name="prospective">Whether or not this allergen is prospective.</param>
        /// <returns>A new ScreeningAllergen based on the given allergen.</returns>
        public static ScreenAllergen GetInstanceX(IScreenableAllergen allergen, bool prospective)
        {

            // Null input raises ArgumentException, not ArgumentNullException.
            if (allergen == null)
            {
                throw new ArgumentException(Utilities.GetResourceMessageString("ScreenDrug_NullScreenableAllergen"),
                    "allergen");
            }
            return new ScreenAllergen(allergen, prospective);
        }

        /// <summary>
        /// Gets an instance of ScreenAllergen based on an array of IScreenableAllergen objects.
        /// </summary>
        /// <param name="allergens">The array of IScreenableAllergen objects to base these new ScreenallergenD
        /// objects upon.</param>
        /// <returns>An array of ScreeningAllergen objects having one-to-one correspondence with the provided
        /// IScreenableAllergen objects.</returns>
        public static ScreenAllergen[] GetInstanceX(IScreenableAllergen[] allergens)
        {
            return GetInstanceX(allergens, false);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Any custom description the user wishes to record with this allergen.
        /// </summary>
        public string CustomDescription
        {
            get;
            set;
        }

        /// <summary>
        /// Any custom description recording the reaction the user had to this allergen.
        /// </summary>
        public string Reaction
        {
            get;
            set;
        }

        /// <summary>
        /// Any severity of reaction.
        /// </summary>
        public string ReactionSeverity
        {
            get;
            set;
        }

        /// <summary>
        /// To know if the allergen is a prospective allergen.
        /// </summary>
        public bool Prospective
        {
            get;
            set;
        }

        /// <summary>
        /// Get an instance of ScreeningAllergen based on an array of IScreenableAllergen objects.
        /// </summary>
        /// <param name="allergens">The array of IScreenableAllergen objects to base these new ScreeningAllergen objects upon.</param>
        /// <param name="prospective">Whether or not the allergen is prospective.</param>
        /// <returns>An array of ScreeningAllergen objects having one-to-one correspondence with the provided IScreenableAllergen objects.</returns>
        public static ScreenAllergen[] GetInstanceX(IScreenableAllergen[] allergens, bool prospective)
        {

            // A null array, or any null element, throws before anything is returned. Already-built
            // elements are discarded and links may already have been loaded for them. An empty
            // array returns an empty array.
            if (allergens == null)
            {
                throw new ArgumentException(Utilities.GetResourceMessageString("ScreenDrugs_NullScreenableAllergens"),
                    "allergens");
            }

            List<ScreenAllergen> sas = new List<ScreenAllergen>();
            foreach (IScreenableAllergen a in allergens)
            {
                if (a == null)
                {
                    throw new ArgumentException(
                        Utilities.GetResourceMessageString("ScreenDrugs_NullScreenableAllergens"),
                        "allergens");
                }
                sas.Add(new ScreenAllergen(a, prospective));
            }
            return sas.ToArray();
        }

        /// <summary>
        /// Obtain an IUnivIDObject for the UnivID of this object. 
        /// </summary>
        /// <returns>An IUnivIDObject that represents the UnivID that identifies this object.</returns>
        public new IUnivIDObject GetUnivIDObject()
        {
            return ID.GetInstance();
        }

        /// <summary>
        /// Obtain an IUnivIDObject for the UnivID of this object. 
        /// </summary>
        /// <returns>An IUnivIDObject that represents the UnivID that identifies this object.</returns>
        public new IUnivIDObject GetUnivIDObjectX()
        {
            return ID.GetInstanceX();
        }

        /// <summary>
        /// User set tag which does not have any internal function, when assigned.
        /// </summary>
        public object Tag
        {
            get
            {
                return _tag;
            }

            set
            {
                _tag = value;
            }
        }

        /// <summary>
        /// Whether or not this allergen has a mapped allergen.
        /// </summary>
        internal bool HasMappedAllergen
        {
            get
            {
                return MappedAllergen != null;
            }
        }

        /// <summary>
        /// If this allergen was mapped from one vocabulary to another, this 
        /// field will hold the reference to that allergen.
        /// </summary>
        internal ScreenAllergen MappedAllergen { get; set; }
        #endregion
    }
}
