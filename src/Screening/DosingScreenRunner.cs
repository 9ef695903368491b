/*
 * Runs a dose screen for one profile with a given dose module as a ScreenRunner. It stores the
 * single returned result set in ScreenResults, or the thrown exception under "DOSE" in ErrorList.
 */
using System;
using System.Collections.Generic;

using BrimeDex.DIF4.Core.Dosing;
using BrimeDex.DIF4.Screening.Dosing;

namespace BrimeDex.DIF4.Screening
{
    internal class DosingScreenRunner : ScreenRunner
    {
        /// <summary>
        /// The lock object is static, so Run calls on all instances of this runner are serialized,
        /// not just calls on one instance.
        /// </summary>
        private static readonly object lockit = new object();
        private DoseModule module;

        internal DosingScreenRunner(IProfile profile, bool prospectiveOnly, DoseModule module)
            : base(profile, prospectiveOnly)
        {
            this.module = module;
        }

        /// <summary>
        /// Does the actual work
        /// </summary>
        public override void Run()
        {
            lock (lockit)
            {
                try
                {
                    IScreenResult[] results = new DoseScreenResultsSet[] {
                        Screening.DoseScreen(Profile, ProspectiveOnly, module)
                    };

                    ScreenResults = results;
                }
                catch (Exception e)
                {
                    // The old entry is removed first so a repeated failure replaces it;
                    // Dictionary.Add would throw on a duplicate key.
                    if (ErrorList.ContainsKey("DOSE"))
                    {
                        ErrorList.Remove("DOSE");
                    }
                    ErrorList.Add("DOSE", e);
                }
                finally
                {
                    // Set in finally so the runner reports completion after both success and
                    // failure.
                    ProcessComplete = true;
                }
            }
        }
    }
}
