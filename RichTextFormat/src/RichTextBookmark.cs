namespace RichTextFormat
{
	/// <summary>
	/// A bookmark start or end group, its label and the document text position where it sits.
	/// </summary>
	public class RichTextBookmark
	{
		RichTextTreeNode _actualNode;
		string _strLabel;
		int _nPosition;

		public RichTextBookmark( RichTextTreeNode actualNode, string strLabel, int nPosition)
		{
			_actualNode = actualNode;
			_strLabel = strLabel;
			_nPosition = nPosition;
		}

		public RichTextTreeNode ActualNode
		{
			get
			{
				return _actualNode;
			}
		}

		public string Label
		{
			get
			{
				return _strLabel;
			}
		}

		public int Position
		{
			get
			{
				return _nPosition;
			}
		}
	}
}
