using System;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Screening
{
    /// <summary>
    /// A class that encapsulates running the Drug-Food screen in it's own thread.
    /// </summary>
    internal class DrugFoodScreenRunner : ScreenRunner
    {
        /// <summary>
        /// Locks the screening so that no two screenings can occur in the same process.
        /// </summary>
        private static readonly object lockit = new object();

        /// <summary>
        /// The severity code to filter by.
        /// </summary>
        private DrugFoodSignificanceCode severityFilter;

        /// <summary>
        /// A custom exclusion/inclusion to filter by.
        /// </summary>
        private CustomExclusionInclusionCategories customExclusionInclusion;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="prospectiveOnly"></param>
        /// <param name="severityFilter"></param>
        /// <param name="customExclusionInclusion"></param>
        internal DrugFoodScreenRunner(IProfile profile,
                                           bool prospectiveOnly,
                                           DrugFoodSignificanceCode severityFilter,
                                           CustomExclusionInclusionCategories customExclusionInclusion)
            : base(profile, prospectiveOnly)
        {
            this.severityFilter = severityFilter;
            this.customExclusionInclusion = customExclusionInclusion;
        }

        /// <summary>
        /// Run the screen.
        /// </summary>
        public override void Run()
        {
            // The static lock means drug-food screens run one at a time per process, separately
            // from the drug-drug lock.
            lock (lockit)
            {
                try
                {
                    IScreenResult[] results = Screening.DrugFoodScreen(this.Profile,
                                                                       this.ProspectiveOnly,
                                                                       this.severityFilter,
                                                                       this.customExclusionInclusion);
                    this.ScreenResults = results;
                }
                catch (Exception exc)
                {
                    // Any earlier DFIM error is replaced by the latest one.
                    if (this.ErrorList.ContainsKey("DFIM"))
                    {
                        this.ErrorList.Remove("DFIM");
                    }

                    this.ErrorList.Add("DFIM", exc);
                }
                finally
                {
                    // Set whether or not the screen succeeded.
                    this.ProcessComplete = true;
                }
            }
        }
    }
}
