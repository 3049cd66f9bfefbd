/*
 * Splits one fixed-width line into three trimmed 40-character text blocks at offsets 5, 45 and 85,
 * so the line needs at least 125 characters.
 */
namespace VDA4905_2HTML
{
	class VDA4905_518
	{
		public int iId;

		public int iId512;

		public int iElement;

		public int iVersion;

		public string sTxt1;

		public string sTxt2;

		public string sTxt3;

		public VDA4905_518(string sData, int iId, int iId512)
		{
			this.iId = iId;
			this.iId512 = iId512;
			iElement = Tools.toInt(sData.Substring(0, 3));
			iVersion = Tools.toInt(sData.Substring(3, 2));
			sTxt1 = sData.Substring(5, 40).Trim();
			sTxt2 = sData.Substring(45, 40).Trim();
			sTxt3 = sData.Substring(85, 40).Trim();
		}
	}
}
