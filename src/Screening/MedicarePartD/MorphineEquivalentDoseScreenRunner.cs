using System;
using System.Collections.Generic;

using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Screening.MedicarePartD
{
    /// <summary>
    /// The MorphineEquivalentDoseScreen runner object.   
    ///<para />
    /// Similar to a general screening but adds in the ability to process and determine when a
    /// Medicare Part D opioid threshold has been reached.
    /// </summary>             
    internal class MorphineEquivalentDoseScreenRunner : ScreenRunner
    {
        /// <summary>
        /// Kept as given; conversion to mg and validation happen inside the screen, not here.
        /// </summary>
        internal MeasuredAmount Threshold { get; private set; }

        internal MorphineEquivalentDoseScreenRunner(IProfile profile, MeasuredAmount threshold)
            : base(profile, false)
        {
            Threshold = threshold;
        }

        /// <summary>
        ///The main work horse method that processes a
        ///Medicare Part D morphine equivalent dose profile screen invocation.
        /// <para />
        /// Results are added to the end of the threads profile results array        
        /// </summary>
        public override void Run()
        {
            // The lock is static, so morphine screens run one at a time across all runner
            // instances.
            lock (lockit)
            {
                try
                {
                    MorphineEquivalentDoseResult md_result = Screening.MorphineEquivalentDoseScreen(Profile, Threshold);
                    ScreenResults = new MorphineEquivalentDoseResult[1] { md_result };
                }
                catch (Exception e)
                {
                    // Only the last failure is kept under this key; an earlier entry is removed so
                    // Add does not throw on a duplicate key.
                    if (ErrorList.ContainsKey("MORPHINE"))
                    {
                        ErrorList.Remove("MORPHINE");
                    }

                    ErrorList.Add("MORPHINE", e);
                }
                finally
                {
                    // Set whether or not the screen succeeded, so a waiting caller is not blocked
                    // after an exception.
                    ProcessComplete = true;
                }
            }//lock
        }

        static readonly object lockit = new object();
    }
}
