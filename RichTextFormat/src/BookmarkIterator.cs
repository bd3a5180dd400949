namespace RichTextFormat
{
	/// <summary>
	/// Returns the bookmark groups ({\*\bkmkstart label} and {\*\bkmkend label}) in document order,
	/// each with the length of the document text before it.
	/// </summary>
	public class BookmarkIterator
	{
		TreeNodeIterator _treeIter;
		int _nPosition;

		public BookmarkIterator( RichTextTreeNode nodeStart)
		{
			_treeIter = new TreeNodeIterator( nodeStart);
		}

		/// <summary>
		/// Returns the next bookmark, or null when there is none.
		/// </summary>
		public RichTextBookmark Next()
		{
			TreeNodeVisitInfo visit = _treeIter.Next();
			while( visit != null)
			{
				RichTextTreeNode node = visit.TreeNode;
				if( visit.VisitCount == 1)
				{
					if( RichTextUtilility.IsBookmarkStartNode( node) || RichTextUtilility.IsBookmarkEndNode( node))
					{
						_treeIter.SkipChildren();
						_treeIter.Next();
						return new RichTextBookmark( node, node.Children.GetAt( 2).NodeText.Trim(), _nPosition);
					}
					if( node.Children.Count > 0 && RichTextUtilility.TextTokenGet_CanIgnoreGroup( node))
					{
						_treeIter.SkipChildren();
					}
					else if( node.EvaluatedNodeType == RichTextNodeType.Text && !RichTextUtilility.TextTokenGet_CanIgnoreTextNode( node))
					{
						_nPosition += node.EvaluatedNodeText.Length;
					}
				}
				visit = _treeIter.Next();
			}
			return null;
		}
	}
}
