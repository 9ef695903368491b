using System;
using System.Collections.Generic;
using System.Linq;
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;

namespace BrimeDex.DIF4.Screening
{
    /// <summary>
    /// Used to store Conditions and perform screens against that Conditions profile.
    /// </summary>
    public class ScreenCondition : CodeDescription
    {
        private bool prospective;
        private IScreenableCondition condition;
        private string vocabTypeID = string.Empty;
        private string vocabID = string.Empty;
        private string customDescription = string.Empty;
        private MedicalConditionIDType conditionType;
        private object _tag;

        private ScreenCondition(IScreenableCondition cond, bool prospectiveCond)
            : base(cond.ID, cond.Description)
        {
            condition = cond;
            string id = cond.ID.ToString();
            // Takes the text between the first '+' and the first '-' of the ID string. For
            // "A+ICD10-J45" this gives "ICD10". A missing '-', or a '-' before the '+', makes the
            // length negative and Substring throws ArgumentOutOfRangeException.
            string vocabcode = id.Substring(id.IndexOf('+') + 1, id.IndexOf('-') - (id.IndexOf('+') + 1));
            conditionType = MedicalConditionIDType.GetInstance(vocabcode);
            // For DXID and FDBDX conditions, VocabID and the vocab type stay empty strings. Only
            // other vocabularies record the raw ID and vocabulary code.
            if (!conditionType.Equals(MedicalConditionIDType.DXID) && !conditionType.Equals(MedicalConditionIDType.FDBDX))
            {
                vocabID = cond.ID.ID;
                vocabTypeID = vocabcode;
            }
            prospective = prospectiveCond;
        }

        /// <summary>
        /// Get an IUnivIDObject for the provided UnivID. This method does not allow for use with ScreenCondition.
        /// </summary>
        /// <param name="id">The UnivID to base the returned class on (will be an instance of the appropriate
        /// ScreenCondition.</param>
        /// <returns>An instance of an ScreenCondition that is appropriate for the provided UnivID.</returns>
        public new static IUnivIDObject GetInstance(UnivID id)
        {
            // Always throws. Conditions must be created from an IScreenableCondition through
            // GetInstanceX.
            throw new InvalidOperationException("GetInstance(UnivID) is not valid in this context. Use one of the " +
                "Overloaded \"GetInstanceX\" methods instead");
        }

        /// <summary>
        /// Get an IUnivIDObject for the provided UnivIDType and identifier. This method does not allow for use with ScreenCondition.
        /// </summary>
        /// <param name="type">The UnivIDType for which to get an instance with the identifier.</param>
        /// <param name="id">The identifier for which to get an instance with the UnivIDType.</param>
        /// <returns>An applicable instance based on the type and identifier provided (will be an instance of the
        /// appropriate ScreenCondition.</returns>
        public new static IUnivIDObject GetInstance(UnivIDType type, string id)
        {
            throw new InvalidOperationException("GetInstance(UnivIDType, String) is not valid in this context. Use " +
                "one of the Overloaded \"GetInstanceX\" methods instead");
        }

        /// <summary>
        /// Get an instance of ScreenCondition based on the provided IScreenableCondition.
        /// </summary>
        /// <param name="cond">The IScreenableCondition for which to base this new instance upon.</param>
        /// <returns>A new ScreenCondition based on the given condition.</returns>
        public static ScreenCondition GetInstanceX(IScreenableCondition cond, bool prospective = false)
        {
            // Null input raises ArgumentException, not ArgumentNullException.
            if (cond == null)
            {
                throw new ArgumentException(Utilities.GetResourceMessageString("ScreenCondition_NullScreenableCond"), "condition");
            }
            return new ScreenCondition(cond, prospective);
        }

        /// <summary>
        /// Gets an instance of ScreenCondition based on an array of IScreenableCondition objects.
        /// </summary>
        /// <param name="conds">The array of IScreenableCondition objects to base these new ScreenCondition
        /// objects upon.</param>
        /// <returns>An array of ScreenCondition objects having one-to-one correspondence with the provided
        /// IScreenableCondition objects.</returns>
        public static ScreenCondition[] GetInstanceX(IScreenableCondition[] conds, bool prospective = false)
        {

            // A null array, or any null element, throws and returns nothing. An empty array
            // returns an empty array. Each element's ID is parsed as in the constructor and can
            // throw there too.
            if (conds == null)
            {
                throw new ArgumentException(Utilities.GetResourceMessageString("ScreenCondition_NullScreenableConds"), "conditions");
            }

            List<ScreenCondition> sas = new List<ScreenCondition>();
            foreach (IScreenableCondition c in conds)
            {
                if (c == null)
                {
                    throw new ArgumentException(Utilities.GetResourceMessageString("ScreenCondition_NullScreenableConds"), "conditions");
                }
                sas.Add(new ScreenCondition(c, prospective));
            }
            return sas.ToArray();
        }

        /// <summary>
        /// The condition type, such as Diagnosis Code, ICD-9, or ICD-10
        /// </summary>
        public MedicalConditionIDType ConditionType
        {
            get
            {
                return conditionType;
            }
        }

        public string CustomDescription
        {
            get
            {
                return customDescription;
            }
            set
            {
                customDescription = value;
            }
        }

        /// <summary>
        /// To know if the condition is a prospective condition.
        /// </summary>
        public bool Prospective
        {
            get
            {
                return prospective;
            }
            set
            {
                prospective = value;
            }
        }

        /// <summary>
        /// Empty string for DXID and FDBDX conditions.
        /// </summary>
        public string VocabID
        {
            get
            {
                return vocabID;
            }
        }

        /// <summary>
        /// Resolved on every call, with no caching. For DXID and FDBDX conditions it passes an
        /// empty string, and the result then depends on MedicalConditionIDType.GetInstance.
        /// </summary>
        public MedicalConditionIDType VocabType
        {
            get
            {
                return MedicalConditionIDType.GetInstance(vocabTypeID);
            }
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
    }
}
