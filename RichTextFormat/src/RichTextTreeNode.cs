namespace RichTextFormat
{
	/// <summary>
	/// One node of the RTF tree: a group "{...}", a control word or symbol with its parameter and
	/// delimiting space, or a run of text.
	/// </summary>
	public class RichTextTreeNode
	{
		protected string _strNodeText;
		protected string _strNodeEvalText;
		RichTextNodeType _nodeType;
		RichTextTreeNode _parent;
		RichTextTreeNodeList _children;

		public RichTextTreeNode( RichTextNodeType nodeType, string strNodeText)
		{
			_nodeType = nodeType;
			_strNodeText = strNodeText;
			_children = new RichTextTreeNodeList( this);
			// Escaped characters and dashes evaluate to the character they stand for.
			if( nodeType == RichTextNodeType.Control && RichTextUtilility.IsUnicodeChar( strNodeText.Trim()))
			{
				_strNodeEvalText = RichTextUtilility.GetUnicodeValue( strNodeText.Trim()).ToString();
			}
			else if( nodeType == RichTextNodeType.Control && RichTextUtilility.IsWideChar( strNodeText))
			{
				_strNodeEvalText = RichTextUtilility.SplCharFromRtfTag( strNodeText.Trim());
			}
			else if( nodeType == RichTextNodeType.Control && RichTextUtilility.IsSpecialCharControlWord( strNodeText))
			{
				_strNodeEvalText = RichTextUtilility.ConvertSpecialCharControlWordToText( strNodeText.Trim());
			}
			else if( nodeType == RichTextNodeType.Control && strNodeText.Length == 2 && RichTextUtilility.IsRtfSplChar( strNodeText[ 1]))
			{
				_strNodeEvalText = strNodeText.Substring( 1);
			}
			else
			{
				_strNodeEvalText = strNodeText;
			}
		}

		public string NodeText
		{
			get
			{
				return _strNodeText;
			}
		}

		public virtual string EvaluatedNodeText
		{
			get
			{
				return _strNodeEvalText;
			}
			set
			{
				_strNodeEvalText = value;
			}
		}

		public RichTextNodeType NodeType
		{
			get
			{
				return _nodeType;
			}
		}

		/// <summary>
		/// The type as document text sees it: an escaped character or a dash counts as Text, and
		/// text in a group that document text skips (such as a bookmark's label) counts as Control.
		/// </summary>
		public RichTextNodeType EvaluatedNodeType
		{
			get
			{
				if( _nodeType == RichTextNodeType.Text && _parent != null && RichTextUtilility.TextTokenGet_CanIgnoreGroup( _parent))
				{
					return RichTextNodeType.Control;
				}
				if( _nodeType == RichTextNodeType.SpecialCharacter || ( _nodeType == RichTextNodeType.Control && _strNodeEvalText != _strNodeText))
				{
					return RichTextNodeType.Text;
				}
				return _nodeType;
			}
		}

		public RichTextTreeNode Parent
		{
			get
			{
				return _parent;
			}
			internal set
			{
				_parent = value;
			}
		}

		public RichTextTreeNodeList Children
		{
			get
			{
				return _children;
			}
		}

		public RichTextTreeNode NextSibling
		{
			get
			{
				return _parent == null ? null : _parent.Children.GetAt( _parent.Children.IndexOf( this) + 1);
			}
		}

		public RichTextTreeNode PreviousSibling
		{
			get
			{
				return _parent == null ? null : _parent.Children.GetAt( _parent.Children.IndexOf( this) - 1);
			}
		}

		/// <summary>
		/// Detaches this node (and its subtree) from its parent.
		/// </summary>
		public void LeaveParent()
		{
			if( _parent != null)
			{
				_parent.Children.Remove( this);
			}
		}
	}
}
