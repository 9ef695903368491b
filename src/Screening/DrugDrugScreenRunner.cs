using System;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Screening
{
    /// <summary>
    /// A class that encapsulates running the Drug-Drug screen in it's own thread.
    /// </summary>
    internal class DrugDrugScreenRunner : ScreenRunner
    {
        /// <summary>
        /// The severity to filter by.
        /// </summary>
        private DrugDrugSeverityCode severityFilter;

        /// <summary>
        /// The custom severity category to filter by.
        /// </summary>
        private string customSeverityCategory;

        /// <summary>
        /// A custom exclusion/inclusion to filter by.
        /// </summary>
        private CustomExclusionInclusionCategories customExclusionInclusion;

        /// <summary>
        /// Whether to screen inactive ingredients.
        /// </summary>
        private bool doInactiveIngredientScreening;

        /// <summary>
        /// Locks the screening so that no two screenings can occur in the same process.
        /// </summary>
        private static readonly object lockit = new object();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="prospectiveOnly"></param>
        /// <param name="severityFilter"></param>
        /// <param name="customSeverityCategory"></param>
        /// <param name="customExclusionInclusion"></param>
        /// <param name="doInactiveIngredientScreening"></param>
        internal DrugDrugScreenRunner(IProfile profile,
                               bool prospectiveOnly,
                               DrugDrugSeverityCode severityFilter,
                               string customSeverityCategory,
                               CustomExclusionInclusionCategories customExclusionInclusion,
                               bool doInactiveIngredientScreening)
            : 
            base(profile, prospectiveOnly)
        {
            this.severityFilter = severityFilter;
            this.customSeverityCategory = customSeverityCategory;
            this.customExclusionInclusion = customExclusionInclusion;
            this.doInactiveIngredientScreening = doInactiveIngredientScreening;
        }

        /// <summary>
        /// Run the screen.
        /// </summary>
        public override void Run()
        {
            // The static lock means drug-drug screens in one process run one at a time, even
            // across separate runner instances.
            lock (lockit)
            {
                try
                {
                    IScreenResult[] results = Screening.DrugDrugScreen(this.Profile,
                                                                       this.ProspectiveOnly,
                                                                       this.severityFilter,
                                                                       this.customSeverityCategory,
                                                                       this.customExclusionInclusion,
                                                                       this.doInactiveIngredientScreening);
                    this.ScreenResults = results;
                }
                catch (Exception exc)
                {
                    // Any earlier DDIM error is replaced, so the list holds only the latest
                    // failure for this screen.
                    if (this.ErrorList.ContainsKey("DDIM"))
                    {
                        this.ErrorList.Remove("DDIM");
                    }

                    this.ErrorList.Add("DDIM", exc);
                }
                finally
                {
                    // Set on success and on failure, so callers polling ProcessComplete must also
                    // check ErrorList.
                    this.ProcessComplete = true;
                }
            }
        }
    }
}
