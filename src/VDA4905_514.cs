/*
 * Parses one fixed-width line holding call-off slots 6 to 13, numbered on from slots 1 to 5 in
 * VDA4905_513, and keeps the parent link passed in as iId512. Dates stay as trimmed text and are
 * not validated; only the quantities are converted.
 */
using System;

namespace VDA4905_2HTML
{
	class VDA4905_514
	{
		public int iId;

		public int iId512;

		public int iElement;

		public int iVersion;

		public string sCallOffDate6;

		public int iCallOffQuantity6;

		public string sCallOffDate7;

		public int iCallOffQuantity7;

		public string sCallOffDate8;

		public int iCallOffQuantity8;

		public string sCallOffDate9;

		public int iCallOffQuantity9;

		public string sCallOffDate10;

		public int iCallOffQuantity10;

		public string sCallOffDate11;

		public int iCallOffQuantity11;

		public string sCallOffDate12;

		public int iCallOffQuantity12;

		public string sCallOffDate13;

		public int iCallOffQuantity13;

		public VDA4905_514(string sData, int iId, int iId512)
		{
			this.iId = iId;
			this.iId512 = iId512;
			iElement = Tools.toInt(sData.Substring(0, 3));
			iVersion = Tools.toInt(sData.Substring(3, 2));
			// Slots repeat every 15 characters, a 6-character date and then a 9-character
			// quantity, starting at offset 5: slot n starts at 5 + 15 × (n − 6), so slot 13 starts
			// at 110 and the line must hold at least 125 characters.
			sCallOffDate6 = sData.Substring(5, 6).Trim();
			iCallOffQuantity6 = Tools.toInt(sData.Substring(11, 9).Trim());
			sCallOffDate7 = sData.Substring(20, 6).Trim();
			iCallOffQuantity7 = Tools.toInt(sData.Substring(26, 9).Trim());
			sCallOffDate8 = sData.Substring(35, 6).Trim();
			iCallOffQuantity8 = Tools.toInt(sData.Substring(41, 9).Trim());
			sCallOffDate9 = sData.Substring(50, 6).Trim();
			iCallOffQuantity9 = Tools.toInt(sData.Substring(56, 9).Trim());
			sCallOffDate10 = sData.Substring(65, 6).Trim();
			iCallOffQuantity10 = Tools.toInt(sData.Substring(71, 9).Trim());
			sCallOffDate11 = sData.Substring(80, 6).Trim();
			iCallOffQuantity11 = Tools.toInt(sData.Substring(86, 9).Trim());
			sCallOffDate12 = sData.Substring(95, 6).Trim();
			iCallOffQuantity12 = Tools.toInt(sData.Substring(101, 9).Trim());
			sCallOffDate13 = sData.Substring(110, 6).Trim();
			iCallOffQuantity13 = Tools.toInt(sData.Substring(116, 9).Trim());
		}
	}
}
