/*
 * Splits one fixed-width line at set character offsets into public fields, turning number and date
 * columns into int and DateTime through Tools and trimming text columns. The line needs at least
 * 45 characters, or Substring throws ArgumentOutOfRangeException.
 */
using System;

namespace VDA4905_2HTML
{
	class VDA4905_511
	{
		public int iId;

		public int iElement;

		public int iVersion;

		public string sCustomerNumber;

		public string sSupplierNumber;

		public int iTransmissionNumberOld;

		public int iTransmissionNumberNew;

		public DateTime dtTransmissionDate;

		public DateTime dtDateZeroSetting;

		public VDA4905_511(string sData, int iId)
		{
			this.iId = iId;
			iElement = Tools.toInt(sData.Substring(0, 3));
			iVersion = Tools.toInt(sData.Substring(3, 2));
			sCustomerNumber = sData.Substring(5, 9).Trim();
			sSupplierNumber = sData.Substring(14, 9).Trim();
			iTransmissionNumberOld = Tools.toInt(sData.Substring(23, 5).Trim());
			iTransmissionNumberNew = Tools.toInt(sData.Substring(28, 5).Trim());
			// A date that fails the check leaves its field at DateTime.MinValue, the struct
			// default.
			if (Tools.CheckDateValid(sData.Substring(33, 6).Trim()))
			{
				dtTransmissionDate = Tools.toDate(sData.Substring(33, 6).Trim());
			}
			if (Tools.CheckDateValid(sData.Substring(39, 6).Trim()))
			{
				dtDateZeroSetting = Tools.toDate(sData.Substring(39, 6).Trim());
			}
		}
	}
}
