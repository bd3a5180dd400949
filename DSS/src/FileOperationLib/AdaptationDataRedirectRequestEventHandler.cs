namespace DSS.FileOperationLib
{
	/// <summary>
	/// AdaptationDataRedirectRequestイベントのハンドラ
	/// </summary>
	public delegate void AdaptationDataRedirectRequestEventHandler(object sender, AdaptationDataRedirectRequestEventArgs e);
}
