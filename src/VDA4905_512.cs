/*
 * Reads one fixed-width line into public fields, each cut at a fixed offset and width, with
 * numeric columns going through Tools.toInt and dates through Tools.CheckDateValid and
 * Tools.toDate. No field depends on another, so the order of the assignments only follows the
 * column layout.
 */
using System;

namespace VDA4905_2HTML
{
	class VDA4905_512
	{
		public int iId;

		public int iElement;

		public int iVersion;

		public string sCustomerPlantCode;

		public string sDeliveryCallOffNumberNew;

		public DateTime dtDeliveryCallOffDateNew;

		public string sDeliveryCallOffNumberOld;

		public DateTime dtDeliveryCallOffDateOld;

		public string sPartnumberCustomer;

		public string sPartnumberSupplier;

		public string sOrderNumber;

		public string sUnloadingPoint;

		public string sCustomerClerk;

		public string sUnitOfMeasure;

		public string sDeliveryFrequency;

		public string sManufacturingRelease;

		public string sMaterialRelease;

		public string sRequirementCode;

		public string sAccountKey;

		public string sStockLocations;

		/// <summary>
		/// Record 512 opens a schedule. Records 513 to 518 point back to it through their iId512
		/// value. The line must be at least 123 characters long.
		/// </summary>
		public VDA4905_512(string sData, int iId)
		{
			this.iId = iId;
			iElement = Tools.toInt(sData.Substring(0, 3));
			iVersion = Tools.toInt(sData.Substring(3, 2));
			sCustomerPlantCode = sData.Substring(5, 3).Trim();
			sDeliveryCallOffNumberNew = sData.Substring(8, 9).Trim();
			// Unlike the text columns, the date text is passed untrimmed; if the check fails, the
			// field stays at DateTime.MinValue.
			if (Tools.CheckDateValid(sData.Substring(17, 6)))
			{
				dtDeliveryCallOffDateNew = Tools.toDate(sData.Substring(17, 6));
			}
			sDeliveryCallOffNumberOld = sData.Substring(23, 9).Trim();
			if (Tools.CheckDateValid(sData.Substring(32, 6)))
			{
				dtDeliveryCallOffDateOld = Tools.toDate(sData.Substring(32, 6));
			}
			// The two part numbers are not trimmed, so each always keeps its padding and is
			// exactly 22 characters long.
			sPartnumberCustomer = sData.Substring(38, 22);
			sPartnumberSupplier = sData.Substring(60, 22);
			sOrderNumber = sData.Substring(82, 12).Trim();
			sUnloadingPoint = sData.Substring(94, 5).Trim();
			sCustomerClerk = sData.Substring(99, 4).Trim();
			sUnitOfMeasure = sData.Substring(103, 2).Trim();
			// Offsets 105 to 108 are single characters, and trimming turns a blank one into an
			// empty string.
			sDeliveryFrequency = sData.Substring(105, 1).Trim();
			sManufacturingRelease = sData.Substring(106, 1).Trim();
			sMaterialRelease = sData.Substring(107, 1).Trim();
			sRequirementCode = sData.Substring(108, 1).Trim();
			sAccountKey = sData.Substring(109, 7).Trim();
			sStockLocations = sData.Substring(116, 7).Trim();
		}
	}
}
