using System;
using System.Collections.Generic;
using BrimeDex.DIF4.Core.Dosing;
using BrimeDex.APIShared;
using System.Text;
using System.Collections;
using BrimeDex.DIF4.Core;

namespace BrimeDex.DIF4.Screening.Dosing
{
    /// <summary>
    /// Represents a single dosing screen result of a generic label screen object.
    /// </summary>
    public class DoseScreenResultItem
    {

        #region [ private member variables ]


        /// <summary>
        /// Screen message to the end user.
        /// </summary>
        protected string screenMessage;

        /// <summary>
        /// The dose screen result status.
        /// </summary>
        protected DoseScreenResultStatus status;

        /// <summary>
        /// A collection of the drugs related to this screen.
        /// </summary>
        protected ScreenDrug drug;

        /// <summary>
        /// Represents how out of bounds the order was in percentage.
        /// </summary>
        protected decimal percentOutOfBounds;

        #endregion

        #region [ public properties ]

        /// <summary>
        /// The result status of this result item.
        /// </summary>
        public DoseScreenResultStatus Status
        {
            get
            {
                return status;
            }
            // Internal so only the screening code in this assembly can change the status after the
            // item is built.
            internal set
            {
                status = value;
            }
        }

        /// <summary>
        /// The drug object that was passed in for screening
        /// </summary>
        public ScreenDrug Drug
        {
            get
            {
                return drug;
            }
        }

        public override string ToString()
        {
            return screenMessage;
        }


        /// <summary>
        /// Represents how out of bounds the order was in percentage.
        /// </summary>
        public decimal PercentOutOfBounds
        {
            get
            {
                return percentOutOfBounds;
            }
        }

        /// <summary>
        /// Determines if this screen has a message associated with it.
        /// </summary>
        public bool HasMessage
        {
            get
            {
                // Whitespace-only text counts as no message, so callers that check this first
                // never print a blank warning.
                return !String.IsNullOrWhiteSpace(screenMessage);
            }
        }

        /// <summary>
        /// Gets the drugs related to this screen.
        /// </summary>
        /// <returns>The drugs related to this screen.</returns>
        public ScreenDrug[] GetDrugs()
        {
            // Always returns exactly one element, even when Drug is null, so callers get a
            // one-slot array rather than an empty one.
            List<ScreenDrug> plist = new List<ScreenDrug>();
            plist.Add(Drug);
            return plist.ToArray();
        }

        /// <summary>
        /// The warning or exclusion message assicated with this screen, if any.
        /// </summary>
        public Multistring ScreenMessage
        {
            get
            {
                // Blank or whitespace text is replaced by a single space, so this property never
                // hands back a Multistring built from null; check HasMessage to tell real text
                // from this filler.
                if (String.IsNullOrWhiteSpace(screenMessage))
                {
                    return new Multistring(" ");
                }
                else
                {
                    return new Multistring(screenMessage);
                }
            }
        }
        #endregion

        /// <summary>
        /// Overloaded constructor.
        /// </summary>
        /// <param name="message">The screen message.</param>
        /// <param name="rangeresult">The range result enum value.</param>
        /// <param name="drug">The drug associated with this item(2 if intervention pair).</param>
        /// <param name="outofbounds">The deviance from range check.</param>
        internal DoseScreenResultItem(
            string message,
            DoseScreenResultStatus rangeresult,
            ScreenDrug drug,
            decimal outofbounds)
        {
            screenMessage = message;
            this.drug = drug;
            this.status = rangeresult;
            percentOutOfBounds = outofbounds;
        }
    }



    /// <summary>
    /// This class represents a collection of dose screen results.
    /// It is a concrete implementation of a strongly typed ilst of dose screen results.
    /// </summary>
    public sealed class DoseScreenResults : List<DoseScreenResult>, IScreenResult
    {

        #region Private Member Variables

        /// <summary>
        /// The first screen drug that was in this list
        /// </summary>
        private ScreenDrug screenDrug;

        #endregion

        #region [ private constructor ]
        /// <summary>
        /// Overloaded constructor.
        /// </summary>
        private DoseScreenResults()
        {
        }
        #endregion

        #region [ public properties ]

        /// <summary>
        /// Gets the first screen drug associated with this object.
        /// </summary>
        public ScreenDrug ScreenDrug
        {
            get
            {
                return screenDrug;
            }
        }

        #endregion

        /// <summary>
        /// Overloaded constructor.
        /// </summary>
        /// <param name="items"></param>
        internal DoseScreenResults(DoseScreenResult[] items)
            : base(items)
        {
            // The first item sets the drug, and every later item must equal it. With no items,
            // screenDrug stays null and ToString returns an empty string.
            bool first = true;
            foreach (DoseScreenResult res in items)
            {
                if (first)
                {
                    screenDrug = items[0].OrderedDrug;
                    first = false;
                }
                else
                {
                    // Uses the Equals of ScreenDrug, so "same drug" means whatever that type's
                    // Equals decides, not reference identity.
                    if (!screenDrug.Equals(res.OrderedDrug))
                    {
                        // Throwing here means no collection is ever built that mixes different
                        // ordered drugs.
                        throw new ArgumentException("A dose screen result can only contain one drug and ordered amount combination.");
                    }
                }
            }
        }

        public override string ToString()
        {
            if (screenDrug != null)
                return screenDrug.ToString();
            else
                return String.Empty;
        }

        /// <summary>
        /// Gets a collection of the related screen drugs
        /// </summary>
        /// <returns>The screen drugs that were related to this result set.</returns>
        public ScreenDrug[] GetDrugs()
        {
            // Always returns one element, which is null when the collection was built empty.
            List<ScreenDrug> slist = new List<ScreenDrug>();
            slist.Add(this.screenDrug);
            return slist.ToArray();
        }

        /// <summary>
        /// The screen message associated with this result, if any.
        /// </summary>
        public Multistring ScreenMessage
        {
            get
            {
                // Builds one text from every result. Each result's message list ends its line with
                // "\n", and the range-check texts follow on the same run without a line break.
                StringBuilder messagestring = new StringBuilder();
                foreach (DoseScreenResult item in this)
                {
                    // Example: with messages "A" and "B", an exclusion code "X" and a frequency
                    // message "F", the output is "A B X\nF ". The final Trim then gives "A B
                    // X\nF".
                    if (item.Messages.Count > 0)
                    {
                        foreach (DosingMessage message in item.Messages)
                        {
                            messagestring.AppendFormat("{0} ", message.ToString());
                        }
                        // The exclusion code is appended only when the result also has messages,
                        // because this check sits inside the message-count branch.
                        if (item.IsExcluded)
                        {
                            if (item.DoseRecord != null && item.DoseRecord.ExclusionCode != null)
                            {
                                messagestring.AppendFormat("{0}", item.DoseRecord.ExclusionCode);
                            }
                        }
                        // The newline is written only for results that have messages, so results
                        // with range texts only run together on one line, separated by spaces.
                        messagestring.AppendFormat("\n");
                    }
                    // These five range results are read without null checks, so each one must
                    // always be set on a DoseScreenResult.
                    if (item.FrequencyRangeResult.HasMessage)
                    {
                        messagestring.AppendFormat("{0} ", item.FrequencyRangeResult.ScreenMessage.ToString());
                    }
                    if (item.DurationRangeResult.HasMessage)
                    {
                        messagestring.AppendFormat("{0} ", item.DurationRangeResult.ScreenMessage.ToString());
                    }
                    if (item.SingleDoseResult.HasMessage)
                    {
                        messagestring.AppendFormat("{0} ", item.SingleDoseResult.ScreenMessage.ToString());

                    }
                    if (item.DoseThresholdResult.HasMessage)
                    {
                        messagestring.AppendFormat("{0} ", item.DoseThresholdResult.ScreenMessage.ToString());

                    }

                    if (item.MaxLifeTimeResult.HasMessage)
                    {
                        messagestring.AppendFormat("{0} ", item.MaxLifeTimeResult.ScreenMessage.ToString());
                    }


                }
                //get rid of trailing space and return;
                return new Multistring(messagestring.ToString().Trim(' '));
            }
        }


        /// <summary>
        /// Gets a distinct list of Renal Adjustment Codes in the result.
        /// </summary>
        /// <returns>An array of renal adjustmnet codes.</returns>
        public RenalDosingAdjustmentCode[] GetRenalAdjustmentCodes()
        {
            // Keeps the order in which codes first appear. Contains uses the code's Equals, so
            // duplicates by value are dropped.
            List<RenalDosingAdjustmentCode> codes = new List<RenalDosingAdjustmentCode>();

            foreach (DoseScreenResult item in this)
            {
                // Results with no dose record, or with a record that has no renal code, add
                // nothing here.
                if (item.DoseRecord != null)
                {
                    if (item.DoseRecord.RenalAdjustmentCode != null)
                    {
                        if (!codes.Contains(item.DoseRecord.RenalAdjustmentCode))
                        {
                            codes.Add(item.DoseRecord.RenalAdjustmentCode);
                        }
                    }
                }
            }

            return codes.ToArray();
        }


        /// <summary>
        /// Gets a list of dose screen results by a single renal adjustmnet code.
        /// </summary>
        /// <param name="adjustmentcode">The adjustment code to search for.</param>
        /// <returns>A collection of dose screen results by code.</returns>
        public DoseScreenResults GetByRenalAdjustmentCode(RenalDosingAdjustmentCode adjustmentcode)
        {
            // A null code returns null instead of an empty collection, so callers must check for
            // null.
            if (adjustmentcode != null)
            {
                return GetByRenalAdjustmentCode(new RenalDosingAdjustmentCode[] { adjustmentcode });
            }
            return null;
        }

        /// <summary>
        /// Gets a collection of results by the matching renal adjustment codes.
        /// </summary>
        /// <param name="adjustmentcodes">The codes to search for.</param>
        /// <returns>A list of dose screent results by code./</returns>
        public DoseScreenResults GetByRenalAdjustmentCode(RenalDosingAdjustmentCode[] adjustmentcodes)
        {
            // The result is a new collection, and this one is left unchanged.
            List<DoseScreenResult> res = new List<DoseScreenResult>();

            foreach (DoseScreenResult item in this)
            {
                if (item.DoseRecord != null)
                {
                    if (item.DoseRecord.RenalAdjustmentCode != null)
                    {
                        // An item is added once for each matching entry in the array, so repeating
                        // a code in the argument repeats the item in the result.
                        foreach (GALRITIXCode code in adjustmentcodes)
                        {
                            if (item.DoseRecord.RenalAdjustmentCode.Equals(code))
                            {
                                res.Add(item);
                            }
                        }
                    }
                }
            }
            // Every selected item comes from this collection, so the one-drug check in the
            // constructor passes. An empty match gives an empty collection whose ScreenDrug is
            // null.
            return new DoseScreenResults(res.ToArray());
        }

        /// <summary>
        /// Converts this result set to an array of dose screen results.
        /// </summary>
        /// <returns>An array of dos screen results.</returns>
        public DoseScreenResult[] ToArray()
        {
            // Hides List.ToArray with the same result: a new array in list order.
            List<DoseScreenResult> list = new List<DoseScreenResult>();

            foreach (DoseScreenResult item in this)
            {
                list.Add(item);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Gets the very most preferred record in the set based on GALRITIX preferred records.
        /// </summary>
        /// <returns>The most preferred dose screen result.</returns>
        public DoseScreenResults GetPreferredRecord()
        {
            // With zero or one result this same instance is returned, not a copy, so changes seen
            // through it affect this collection.
            if (this.Count < 2)
                return this;
            // Keeps only the results whose renal code equals the instance for "10". Any number of
            // such results may come back, not just one.
            DoseScreenResults temp = GetByRenalAdjustmentCode(RenalDosingAdjustmentCode.GetInstanceX("10"));
            if (temp.Count > 0)
            {
                return temp;
            }
            // Returns null when two or more results exist and none carries that code, so callers
            // must handle null as well as a collection.
            return null;
        }

        /// <summary>
        /// This method returns all dose screen results.
        /// This method overrides the default generic collection functionality.
        /// </summary>
        /// <returns>A collection of all dose screen results.</returns>
        public DoseScreenResults GetAll()
        {
            // A new collection with the same items; the items themselves are shared, not copied.
            DoseScreenResults results = new DoseScreenResults(this.ToArray());
            return results;
        }

        #region [ interface implementation ]

        /// <summary>
        /// Adds a dose screen result to this collection.
        /// </summary>
        /// <param name="result">The screen result to add.</param>
        public new void Add(DoseScreenResult result)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Removes an item from this collection.
        /// </summary>
        /// <param name="result">The dose screen result to remove.</param>
        public new void Remove(DoseScreenResult result)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Removes a matching set of items from this collection.
        /// </summary>
        /// <param name="result">The predicate to use for removal.</param>
        public new void RemoveAll(Predicate<DoseScreenResult> result)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Removes an item at a specified index.
        /// </summary>
        /// <param name="index">The index to remove at.</param>
        public new void RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Adds a range of results.
        /// </summary>
        /// <param name="result">An enumerable object.</param>
        public new void AddRange(IEnumerable<DoseScreenResult> result)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
