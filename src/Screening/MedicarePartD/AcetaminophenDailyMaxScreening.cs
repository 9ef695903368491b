/*
 * Runs the shared Medicare screen as the acetaminophen daily-maximum check and wraps its outcome
 * in a typed result. A runner does this work under a lock and stores either a one-element result
 * array or the exception that was raised. It then marks itself complete. Messages from the screen
 * are held in a read-only indexed collection.
 */
using System;
using System.Collections.Generic;
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;

namespace BrimeDex.DIF4.Screening.MedicarePartD
{
    /// <summary>
    /// This class contains the member properties that are used as the results from the Acetaminophen daily screen.
    /// </summary>
    [Serializable]
    public class AcetaminophenDailyMaxResult : MedicareScreenResult
    {
        internal AcetaminophenDailyMaxResult(List<ScreenDrug> drugs, Multistring message, MedicareMessages messages,
                                        MeasuredAmount calcuatedAmount, MeasuredAmount threshold, Boolean thresholdExceeded)
            : base(drugs, message, messages, calcuatedAmount, threshold, thresholdExceeded) { }


        internal static AcetaminophenDailyMaxResult acetaminophenScreen(IProfile profile, MeasuredAmount threshold)
        {
            // The cast assumes the shared screen returns an AcetaminophenDailyMaxResult for this
            // screen type; any other type throws InvalidCastException.
            return (AcetaminophenDailyMaxResult)MedicareScreenResult.screen(profile, threshold, ScreenType.AcetaminophenDailyMax);
        }
    }

    internal class AcetaminophenDailyMaxScreenRunner : ScreenRunner
    {
        internal MeasuredAmount Threshold { get; private set; }
        /// <summary>
        /// Static, so Run is serialized across every instance of this runner, not just per object.
        /// </summary>
        static readonly object lockit = new object();

        /// <summary>
        /// This screen always passes prospectiveOnly as false.
        /// </summary>
        internal AcetaminophenDailyMaxScreenRunner(IProfile profile, MeasuredAmount threshold)
            : base(profile, false)
        {
            Threshold = threshold;
        }

        public override void Run()
        {
            lock (lockit)
            {
                try
                {
                    ScreenResults = new AcetaminophenDailyMaxResult[] { Screening.AcetaminophenDailyMaxScreen(Profile, Threshold) };
                }
                catch (Exception e)
                {

                    // The old entry is removed first so a repeated failing Run replaces it; Add
                    // alone would throw on the duplicate key.
                    if (ErrorList.ContainsKey("ACETAMINOPHEN")) ErrorList.Remove("ACETAMINOPHEN");
                    ErrorList.Add("ACETAMINOPHEN", e);
                }
                finally
                {
                    // Set in finally, so it is true after both success and failure; callers must
                    // check ErrorList to tell which.
                    ProcessComplete = true;
                }

            }
        }
    }

    /// <summary>
    /// This class contains a single Medicare message indicating what happened in the screening algorithm as well as
    /// the message type
    /// </summary>
    [Serializable]
    public class MedicareMessage
    {
        public Multistring Message { get; private set; }
        public MedicareMessageType MessageType { get; private set; }

        internal MedicareMessage(Multistring message, MedicareMessageType type)
        {
            this.Message = message;
            this.MessageType = type;
        }

        public override String ToString()
        {
            return this.Message.ToString();
        }
    }

    [Serializable]
    public class MedicareMessages : System.Collections.CollectionBase
    {
        /// <summary>
        /// messages must not be null; its count sets the initial capacity and its order is kept.
        /// </summary>
        internal MedicareMessages(List<MedicareMessage> messages)
            : base(messages.Count)
        {
            foreach (MedicareMessage amessage in messages)
            {
                List.Add(amessage);
            }

        }

        public MedicareMessage this[int index]
        {
            get { return (MedicareMessage)List[index]; }
        }
    }
}
