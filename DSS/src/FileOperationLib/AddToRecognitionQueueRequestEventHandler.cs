namespace DSS.FileOperationLib
{
	/// <summary>
	/// AddToRecognitionQueueRequestイベントのハンドラ
	/// </summary>
	public delegate void AddToRecognitionQueueRequestEventHandler(
		object sender, AddToRecognitionQueueRequestEventArgs e);
}
