/*
 * Pairs a tree node with a text value, either the node's evaluated text read once at construction
 * or text the caller supplies; neither can change afterwards.
 */
namespace RichTextFormat
{
	public class RichTextTreeNodeState
	{
		string _strNodeText;
		RichTextTreeNode _nodeRef;
		public RichTextTreeNodeState( RichTextTreeNode node)
		{
			_nodeRef = node;
			_strNodeText = node.EvaluatedNodeText;
		}

		public RichTextTreeNodeState( RichTextTreeNode node, string strNodeText)
		{
			_strNodeText = strNodeText;
			_nodeRef = node;
		}

		public RichTextTreeNode Node
		{
			get
			{
				return _nodeRef;
			}
		}

		public string SavedNodeText
		{
			get
			{
				return _strNodeText;
			}
		}
	}
}
