/*
 * Runs the drug-allergy screen for a profile and stores either its results or its error under the
 * key DAM. A static lock allows one such run at a time across all instances, and ProcessComplete
 * is set whether the screen succeeds or throws.
 */
using System;
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;

namespace BrimeDex.DIF4.Screening
{
	internal class DrugAllergyScreenRunner : ScreenRunner
	{
		private static readonly object lockit = new object();
		private Boolean doInactiveScreening;

		internal DrugAllergyScreenRunner(IProfile profile, Boolean prospectiveOnly, Boolean doInactiveScreening)
			: base(profile, prospectiveOnly)
		{
			this.doInactiveScreening = doInactiveScreening;
		}

		public override void Run()
		{
			lock (lockit)
			{
				try
				{
					ScreenResults = Screening.DrugAllergyScreen(Profile, ProspectiveOnly, doInactiveScreening);
					return;
				}
				catch (Exception err)
				{
					// Any earlier DAM error is removed first, so the new one takes its place under
					// the same key.
					if (ErrorList.ContainsKey("DAM"))
					{
						ErrorList.Remove("DAM");
					}
					ErrorList.Add("DAM", err);
					return;
				}
				finally
				{
					ProcessComplete = true;
				}
			}
		}
	}
}
