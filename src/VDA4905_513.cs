/*
 * Turns one fixed-width line into public fields, linked to its parent record through the iId512
 * value the caller passes in. The two date columns are checked before conversion, one quantity is
 * parsed as decimal, and the five call-off slots keep their dates as trimmed text while their
 * quantities become int.
 */
using System;

namespace VDA4905_2HTML
{
	class VDA4905_513
	{
		public int iId;

		public int iId512;

		public int iElement;

		public int iVersion;

		public DateTime dtDateOfLastRecordedReceipt;

		public string sLastRecordedDeliverynoteNumber;

		public DateTime dtLastRecordedDeliverynoteDate;

		public decimal dLastRecordedQuantity;

		public int iCumulativeFigureReceipt;

		public string sCallOffDate1;

		public int iCallOffQuantity1;

		public string sCallOffDate2;

		public int iCallOffQuantity2;

		public string sCallOffDate3;

		public int iCallOffQuantity3;

		public string sCallOffDate4;

		public int iCallOffQuantity4;

		public string sCallOffDate5;

		public int iCallOffQuantity5;

		public VDA4905_513(string sData, int iId, int iId512)
		{
			this.iId = iId;
			this.iId512 = iId512;
			iElement = Tools.toInt(sData.Substring(0, 3));
			iVersion = Tools.toInt(sData.Substring(3, 2));
			if (Tools.CheckDateValid(sData.Substring(5, 6)))
			{
				dtDateOfLastRecordedReceipt = Tools.toDate(sData.Substring(5, 6));
			}
			sLastRecordedDeliverynoteNumber = sData.Substring(11, 8).Trim();
			if (Tools.CheckDateValid(sData.Substring(19, 6)))
			{
				dtLastRecordedDeliverynoteDate = Tools.toDate(sData.Substring(19, 6));
			}
			// The twelve characters at offset 25 are trimmed before Tools.toDecimal, while the
			// cumulative figure at 37 is passed untrimmed.
			dLastRecordedQuantity = Tools.toDecimal(sData.Substring(25, 12).Trim());
			iCumulativeFigureReceipt = Tools.toInt(sData.Substring(37, 10));
			// Each call-off slot is a 6-character date followed by a 9-character quantity, so slot
			// n starts at 47 + 15 × (n − 1). Slot 5 begins at 107 and ends at 121, so the line
			// needs 122 characters.
			sCallOffDate1 = sData.Substring(47, 6).Trim();
			iCallOffQuantity1 = Tools.toInt(sData.Substring(53, 9).Trim());
			sCallOffDate2 = sData.Substring(62, 6).Trim();
			iCallOffQuantity2 = Tools.toInt(sData.Substring(68, 9).Trim());
			sCallOffDate3 = sData.Substring(77, 6).Trim();
			iCallOffQuantity3 = Tools.toInt(sData.Substring(83, 9).Trim());
			sCallOffDate4 = sData.Substring(92, 6).Trim();
			iCallOffQuantity4 = Tools.toInt(sData.Substring(98, 9).Trim());
			sCallOffDate5 = sData.Substring(107, 6).Trim();
			iCallOffQuantity5 = Tools.toInt(sData.Substring(113, 9).Trim());
		}
	}
}
