/*
 * Immutable pairing of a required creatinine clearance level with an optional patient body surface
 * area, used as a dosing filter input.
 */
using System;

using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core.Dosing
{
    [Serializable]
    public sealed class CreatinineClearanceFilterItem
	{
		private PatientBodySurfaceArea bodySurfaceArea;
        private CreatinineClearanceLevel level;

        public CreatinineClearanceFilterItem(CreatinineClearanceLevel level, PatientBodySurfaceArea bsa)
		{
            // The object cast forces a reference null test that bypasses any overloaded == on the
            // level type; bsa is not checked and may be null.
            if ((object)level == null)
			{
				throw new ArgumentException("A Creatinine Clearance Level must be provided.");
			}
			
            this.level = level;
			this.bodySurfaceArea = bsa;
		}

		public PatientBodySurfaceArea BodySurfaceArea
		{
			get
			{
				return this.bodySurfaceArea;
			}
		}

        public CreatinineClearanceLevel CreatinineClearanceLevel
		{
			get
			{
                return level;
			}
		}
	}
}
