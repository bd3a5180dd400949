namespace RichTextFormat
{
	/// <summary>
	/// One step of a TreeNodeIterator walk: the node and how often it has been visited. A group
	/// is visited once before its children and once after each child.
	/// </summary>
	public class TreeNodeVisitInfo
	{
		RichTextTreeNode _treeNode;
		int _nVisitCount;

		public TreeNodeVisitInfo( RichTextTreeNode treeNode, int nVisitCount)
		{
			_treeNode = treeNode;
			_nVisitCount = nVisitCount;
		}

		public RichTextTreeNode TreeNode
		{
			get
			{
				return _treeNode;
			}
		}

		public int VisitCount
		{
			get
			{
				return _nVisitCount;
			}
		}
	}
}
