/*
 * Reads eight seven-character counters from one fixed-width line through Tools.toInt; the line
 * needs at least 61 characters.
 */
namespace VDA4905_2HTML
{
	class VDA4905_519
	{
		public int iId;

		public int iElement;

		public int iVersion;

		public int iCount511;

		public int iCount512;

		public int iCount513;

		public int iCount514;

		public int iCount515;

		public int iCount517;

		public int iCount518;

		public int iCount519;

		public VDA4905_519(string sData, int iId)
		{
			this.iId = iId;
			iElement = Tools.toInt(sData.Substring(0, 3));
			iVersion = Tools.toInt(sData.Substring(3, 2));
			iCount511 = Tools.toInt(sData.Substring(5, 7));
			iCount512 = Tools.toInt(sData.Substring(12, 7));
			iCount513 = Tools.toInt(sData.Substring(19, 7));
			iCount514 = Tools.toInt(sData.Substring(26, 7));
			// The column at offset 33 fills iCount517 and the last one, at 54, fills iCount515, so
			// the field order differs from the column order.
			iCount517 = Tools.toInt(sData.Substring(33, 7));
			iCount518 = Tools.toInt(sData.Substring(40, 7));
			iCount519 = Tools.toInt(sData.Substring(47, 7));
			iCount515 = Tools.toInt(sData.Substring(54, 7));
		}
	}
}
