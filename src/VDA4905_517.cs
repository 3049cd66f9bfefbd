namespace VDA4905_2HTML
{
	class VDA4905_517
	{
		public int iId;

		public int i512Id;

		public int iElement;

		public int iVersion;

		public string sPackageTypeCustomer;

		public string sPackagetypeSupplier;

		public int iFillQty;

		/// <summary>
		/// Record 517 holds packaging data. The fill quantity is 7 characters wide and ends at
		/// offset 56.
		/// </summary>
		public VDA4905_517(string sData, int iId, int i512Id)
		{
			this.iId = iId;
			this.i512Id = i512Id;
			iElement = Tools.toInt(sData.Substring(0, 3));
			iVersion = Tools.toInt(sData.Substring(3, 2));
			sPackageTypeCustomer = sData.Substring(5, 22).Trim();
			sPackagetypeSupplier = sData.Substring(27, 22).Trim();
			iFillQty = Tools.toInt(sData.Substring(49, 7).Trim());
		}
	}
}
