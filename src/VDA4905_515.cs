/*
 * Reads one fixed-width line of dates, cumulated quantities and text codes into public fields,
 * tied to its parent record by the iId512 value from the caller. Each of the five date columns is
 * checked before conversion and left at DateTime.MinValue when the check fails.
 */
using System;

namespace VDA4905_2HTML
{
	class VDA4905_515
	{
		public int iId;

		public int iId512;

		public int iElement;

		public int iVersion;

		public DateTime dtManufacturingReleaseStartingDate;

		public DateTime dtManufacturingReleaseFinalDate;

		public int iManufacturingReleaseCumulatedRequirements;

		public DateTime dtMaterialReleaseStartingDate;

		public DateTime dtMaterialReleaseFinalDate;

		public int iMaterialReleaseCumulatedRequirements;

		public string sCompletingArticlecode;

		public string sIntermediateSupplier;

		public DateTime dtDatePlanningHorizon;

		public string sPointofConsumption;

		public int iCumulativeFigureAchievedAtZeroPosition;

		public VDA4905_515(string sData, int iId, int iId512)
		{
			this.iId = iId;
			this.iId512 = iId512;
			iElement = Tools.toInt(sData.Substring(0, 3));
			iVersion = Tools.toInt(sData.Substring(3, 2));
			if (Tools.CheckDateValid(sData.Substring(5, 6)))
			{
				dtManufacturingReleaseStartingDate = Tools.toDate(sData.Substring(5, 6));
			}
			if (Tools.CheckDateValid(sData.Substring(11, 6)))
			{
				dtManufacturingReleaseFinalDate = Tools.toDate(sData.Substring(11, 6));
			}
			// The ten-character cumulative columns at offsets 17, 39 and 100 go to Tools.toInt
			// without trimming, while the text columns are trimmed.
			iManufacturingReleaseCumulatedRequirements = Tools.toInt(sData.Substring(17, 10));
			if (Tools.CheckDateValid(sData.Substring(27, 6)))
			{
				dtMaterialReleaseStartingDate = Tools.toDate(sData.Substring(27, 6));
			}
			if (Tools.CheckDateValid(sData.Substring(33, 6)))
			{
				dtMaterialReleaseFinalDate = Tools.toDate(sData.Substring(33, 6));
			}
			iMaterialReleaseCumulatedRequirements = Tools.toInt(sData.Substring(39, 10));
			// Offsets 49 to 70 hold 22 characters, the same width as the part numbers in
			// VDA4905_512.
			sCompletingArticlecode = sData.Substring(49, 22).Trim();
			sIntermediateSupplier = sData.Substring(71, 9).Trim();
			if (Tools.CheckDateValid(sData.Substring(80, 6)))
			{
				dtDatePlanningHorizon = Tools.toDate(sData.Substring(80, 6));
			}
			sPointofConsumption = sData.Substring(86, 14).Trim();
			// This last column ends at offset 109, so the line needs at least 110 characters.
			iCumulativeFigureAchievedAtZeroPosition = Tools.toInt(sData.Substring(100, 10));
		}
	}
}
