/*
 * Wraps generic GALRITIX codes of one code type as morphine equivalence codes, with two static
 * instances for the available and not-available values. Every accessor asks GALRITIXCode for
 * entries of that type and wraps each result in a new object.
 */
using System;
using System.Collections.Generic;

using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core.MedicarePartD {
    [Serializable]
    public class MorphineEquivalenceCode : GALRITIXCode {

        public static readonly MorphineEquivalenceCode MorphineEquivalentDoseAvailable
            = MorphineEquivalenceCode.GetInstanceX(MorphineEquivalenceCode.GALRITIX_CODEVALUE_AVAILABLE);

        public static readonly MorphineEquivalenceCode MorphineEquivalentDoseNotAvailable
            = MorphineEquivalenceCode.GetInstanceX(MorphineEquivalenceCode.GALRITIX_CODEVALUE_NOT_AVAILABLE);

        private MorphineEquivalenceCode(GALRITIXCode code)
            : base(code) {
        }

        /// <summary>
        /// Returns null when the code value has no entry for this code type, instead of wrapping
        /// it.
        /// </summary>
        new public static MorphineEquivalenceCode GetInstance(string codeValue) {
            GALRITIXCode item = GALRITIXCode.GetInstance(MorphineEquivalenceCode.GALRITIX_CODETYPE_ID, codeValue);

            if (item != null) {
                return new MorphineEquivalenceCode(item);
            }

            return null;
        }

        /// <summary>
        /// Wraps the base GetInstanceX result without a null check; both static fields are built
        /// through this method.
        /// </summary>
        new public static MorphineEquivalenceCode GetInstanceX(string codeValue) {
            return new MorphineEquivalenceCode(GALRITIXCode.GetInstanceX(MorphineEquivalenceCode.GALRITIX_CODETYPE_ID, codeValue));
        }

        new public static MorphineEquivalenceCode[] GetAll() {
            List<MorphineEquivalenceCode> codes = new List<MorphineEquivalenceCode>();

            foreach (GALRITIXCode item in GALRITIXCode.GetItems(MorphineEquivalenceCode.GALRITIX_CODETYPE_ID)) {
                codes.Add(new MorphineEquivalenceCode(item));
            }

            return codes.ToArray();
        }

        /// <summary>
        /// The two static fields look up these values, e.g. "1" gives
        /// MorphineEquivalentDoseAvailable.
        /// </summary>
        private const string GALRITIX_CODEVALUE_AVAILABLE = "1";
        private const string GALRITIX_CODEVALUE_NOT_AVAILABLE = "2";
        private const int GALRITIX_CODETYPE_ID = 1058;
    }
}
