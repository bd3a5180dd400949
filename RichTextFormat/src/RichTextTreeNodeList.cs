/*
 * Keeps a node's children in order and sets each child's Parent to the owning node; Add detaches a
 * node from its earlier parent first, so a node sits in at most one list.
 */
using System.Collections.Generic;

namespace RichTextFormat
{
	/// <summary>
	/// The ordered children of a node.
	/// </summary>
	public class RichTextTreeNodeList
	{
		RichTextTreeNode _owner;
		List<RichTextTreeNode> _nodes = new List<RichTextTreeNode>();

		public RichTextTreeNodeList( RichTextTreeNode owner)
		{
			_owner = owner;
		}

		public int Count
		{
			get
			{
				return _nodes.Count;
			}
		}

		public RichTextTreeNode First
		{
			get
			{
				return GetAt( 0);
			}
		}

		/// <summary>
		/// Returns null for an index outside the list.
		/// </summary>
		public RichTextTreeNode GetAt( int nIndex)
		{
			// An index outside the list gives null, so the last child's NextSibling is null.
			return ( nIndex >= 0 && nIndex < _nodes.Count) ? _nodes[ nIndex] : null;
		}

		public int IndexOf( RichTextTreeNode node)
		{
			return _nodes.IndexOf( node);
		}

		public void Add( RichTextTreeNode node)
		{
			// Adding a node that is already in this list moves it to the end instead of adding it
			// twice.
			node.LeaveParent();
			node.Parent = _owner;
			_nodes.Add( node);
		}

		internal void Remove( RichTextTreeNode node)
		{
			if( _nodes.Remove( node))
			{
				node.Parent = null;
			}
		}
	}
}
