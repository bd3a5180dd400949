// DSS.FileOperationLib名前空間にDSSLicenseIDCheck列挙型を定義する
namespace DSS.FileOperationLib
{
	/// <summary>
	/// 確認項目の列挙型(DSSLicenseID用)
	/// </summary>
	public enum DSSLicenseIDCheck
	{
		/// <summary>
		/// None。値は0となります。
		/// </summary>
		None = 0,

		/// <summary>
		/// NoCheck。値は0となります。
		/// </summary>
		NoCheck = 0,

		/// <summary>
		/// AllowAllLicense。すべてのライセンスを受け入れます(確認しない)。値は0となります。
		/// </summary>
		AllowAllLicense = 0,
		/// <summary>
		/// MinozaOnly。値は1となります。
		/// </summary>
		MinozaOnly = 1
	}
}
