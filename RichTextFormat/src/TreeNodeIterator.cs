using System.Collections.Generic;

namespace RichTextFormat
{
	/// <summary>
	/// Walks the start node, its later siblings and all their descendants in document order.
	/// </summary>
	public class TreeNodeIterator
	{
		RichTextTreeNode _nodeStart;
		RichTextTreeNode _nodeCurr;
		int _nVisit;
		bool _bStarted;
		bool _bSkipChildren;
		// Visit counts of the groups above the current node.
		Stack<int> _parentVisits = new Stack<int>();

		public TreeNodeIterator( RichTextTreeNode nodeStart)
		{
			_nodeStart = nodeStart;
		}

		/// <summary>
		/// Returns the next visit, or null when the walk is over.
		/// </summary>
		public TreeNodeVisitInfo Next()
		{
			if( !_bStarted)
			{
				_bStarted = true;
				return Visit( _nodeStart, 1);
			}
			if( _nodeCurr == null)
			{
				return null;
			}
			if( _bSkipChildren)
			{
				_bSkipChildren = false;
				return Visit( _nodeCurr, _nodeCurr.Children.Count + 1);
			}
			if( _nodeCurr.NodeType == RichTextNodeType.Group && _nVisit <= _nodeCurr.Children.Count)
			{
				_parentVisits.Push( _nVisit);
				return Visit( _nodeCurr.Children.GetAt( _nVisit - 1), 1);
			}
			if( _parentVisits.Count > 0)
			{
				return Visit( _nodeCurr.Parent, _parentVisits.Pop() + 1);
			}
			return Visit( _nodeCurr.NextSibling, 1);
		}

		/// <summary>
		/// Makes the next step the final visit of the current group, past its children.
		/// </summary>
		public void SkipChildren()
		{
			_bSkipChildren = _nodeCurr != null && _nodeCurr.NodeType == RichTextNodeType.Group && _nVisit <= _nodeCurr.Children.Count;
		}

		TreeNodeVisitInfo Visit( RichTextTreeNode node, int nVisit)
		{
			_nodeCurr = node;
			_nVisit = nVisit;
			return node == null ? null : new TreeNodeVisitInfo( node, nVisit);
		}
	}
}
