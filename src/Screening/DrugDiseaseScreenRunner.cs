/*
 * Runs the drug-disease screen for a profile with the given severity filter and stores either its
 * results or its error under the key DDCM. A static lock allows one such run at a time across all
 * instances, and ProcessComplete is set on success and on failure.
 */
using System;
using BrimeDex.APIShared;
using BrimeDex.DIF4.Core;

namespace BrimeDex.DIF4.Screening
{
	internal class DrugDiseaseScreenRunner : ScreenRunner
	{
		private static readonly object lockit = new object();
		private DrugDiseaseSeverityCode severityFilter;

		internal DrugDiseaseScreenRunner(IProfile profile, Boolean prospectiveOnly, DrugDiseaseSeverityCode severityFilter)
			: base(profile, prospectiveOnly)
		{
			this.severityFilter = severityFilter;
		}

		public override void Run()
		{
			lock (lockit)
			{
				try
				{
					ScreenResults = Screening.DrugDiseaseScreen(Profile, ProspectiveOnly, severityFilter, null);
					return;
				}
				catch (Exception err)
				{
					// Any earlier DDCM error is removed first, so the new one takes its place
					// under the same key.
					if (ErrorList.ContainsKey("DDCM"))
					{
						ErrorList.Remove("DDCM");
					}
					ErrorList.Add("DDCM", err);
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
