/*
 * Reads two 22-character text columns and a 7-character quantity from one fixed-width line and
 * keeps the parent link iId512; the line must be at least 56 characters long.
 */
namespace VDA4905_2HTML
{
	class VDA4905_517
	{
		public int iId;

		public int iId512;

		public int iElement;

		public int iVersion;

		public string sPackageTypeCustomer;

		public string sPackageTypeSupplier;

		public int iFillQty;

		public VDA4905_517(string sData, int iId, int iId512)
		{
			this.iId = iId;
			this.iId512 = iId512;
			iElement = Tools.toInt(sData.Substring(0, 3));
			iVersion = Tools.toInt(sData.Substring(3, 2));
			sPackageTypeCustomer = sData.Substring(5, 22).Trim();
			sPackageTypeSupplier = sData.Substring(27, 22).Trim();
			iFillQty = Tools.toInt(sData.Substring(49, 7).Trim());
		}
	}
}
