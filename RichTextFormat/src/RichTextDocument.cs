using System.Collections.Generic;
using System.Text;

namespace RichTextFormat
{
	/// <summary>
	/// An RTF document parsed into a tree. The root is a group whose children are the top-level
	/// groups and tokens of the text.
	/// </summary>
	public class RichTextDocument
	{
		RichTextTreeNode _rootNode = new RichTextTreeNode( RichTextNodeType.Group, "");

		/// <summary>
		/// Parses the RTF text. A control word keeps its parameter and the space that ends it,
		/// e.g. "\\fs24 ", so that its NodeText can be trimmed and compared. The "\\ucN" fallback
		/// characters after "\\uN" (1 by default, for the group) are kept as controls, not text.
		/// </summary>
		public RichTextDocument( string strRtf)
		{
			RichTextTreeNode nodeGroup = _rootNode;
			StringBuilder sbText = new StringBuilder();
			int nPos = 0;
			int nUc = 1;
			int nFallback = 0;
			Stack<int> ucStack = new Stack<int>();
			while( nPos < strRtf.Length)
			{
				char ch = strRtf[ nPos];
				if( ch == '{' || ch == '}' || ch == '\\' || ch == '\r' || ch == '\n')
				{
					if( sbText.Length > 0)
					{
						nodeGroup.Children.Add( new RichTextTreeNode( RichTextNodeType.Text, sbText.ToString()));
						sbText.Length = 0;
					}
				}
				if( ch == '{')
				{
					ucStack.Push( nUc);
					nFallback = 0;
					RichTextTreeNode nodeNew = new RichTextTreeNode( RichTextNodeType.Group, "");
					nodeGroup.Children.Add( nodeNew);
					nodeGroup = nodeNew;
					nPos ++;
				}
				else if( ch == '}')
				{
					nodeGroup = nodeGroup.Parent ?? _rootNode;
					nUc = ucStack.Count > 0 ? ucStack.Pop() : 1;
					nFallback = 0;
					nPos ++;
				}
				else if( ch == '\r' || ch == '\n')
				{
					nPos ++;
				}
				else if( ch == '\\')
				{
					int nEnd = ControlEnd( strRtf, nPos);
					RichTextTreeNode nodeNew = new RichTextTreeNode( RichTextNodeType.Control, strRtf.Substring( nPos, nEnd - nPos));
					string strWord = nodeNew.NodeText.Trim();
					if( nFallback > 0)
					{
						// A control in the fallback counts as one character and stands for nothing.
						nodeNew.EvaluatedNodeText = nodeNew.NodeText;
						nFallback --;
					}
					else if( strWord.StartsWith( "\\uc") && RichTextUtilility.IsNumber( strWord.Substring( 3)))
					{
						nUc = int.Parse( strWord.Substring( 3));
					}
					else if( RichTextUtilility.IsUnicodeChar( strWord))
					{
						nFallback = nUc;
					}
					nodeGroup.Children.Add( nodeNew);
					nPos = nEnd;
				}
				else if( nFallback > 0)
				{
					nodeGroup.Children.Add( new RichTextTreeNode( RichTextNodeType.Control, ch.ToString()));
					nFallback --;
					nPos ++;
				}
				else
				{
					sbText.Append( ch);
					nPos ++;
				}
			}
			if( sbText.Length > 0)
			{
				nodeGroup.Children.Add( new RichTextTreeNode( RichTextNodeType.Text, sbText.ToString()));
			}
		}

		public RichTextTreeNode RootNode
		{
			get
			{
				return _rootNode;
			}
		}

		/// <summary>
		/// The document text: text and escaped characters outside destination groups and numeric
		/// arguments.
		/// </summary>
		public string GetText()
		{
			StringBuilder sbText = new StringBuilder();
			TreeNodeIterator treeIter = new TreeNodeIterator( _rootNode);
			TreeNodeVisitInfo visit = treeIter.Next();
			while( visit != null)
			{
				RichTextTreeNode node = visit.TreeNode;
				if( visit.VisitCount == 1)
				{
					if( node.Children.Count > 0 && RichTextUtilility.TextTokenGet_CanIgnoreGroup( node))
					{
						treeIter.SkipChildren();
					}
					else if( node.EvaluatedNodeType == RichTextNodeType.Text && !RichTextUtilility.TextTokenGet_CanIgnoreTextNode( node))
					{
						sbText.Append( node.EvaluatedNodeText);
					}
				}
				visit = treeIter.Next();
			}
			return sbText.ToString();
		}

		/// <summary>
		/// End of the control word or symbol starting at nPos: "\\'hh", "\\" plus one non-letter,
		/// or letters, an optional signed number and one delimiting space.
		/// </summary>
		static int ControlEnd( string strRtf, int nPos)
		{
			int nEnd = nPos + 1;
			if( nEnd >= strRtf.Length)
			{
				return nEnd;
			}
			if( strRtf[ nEnd] == '\'')
			{
				return System.Math.Min( nEnd + 3, strRtf.Length);
			}
			if( !char.IsLetter( strRtf[ nEnd]))
			{
				return nEnd + 1;
			}
			while( nEnd < strRtf.Length && char.IsLetter( strRtf[ nEnd]))
			{
				nEnd ++;
			}
			if( nEnd < strRtf.Length && strRtf[ nEnd] == '-')
			{
				nEnd ++;
			}
			while( nEnd < strRtf.Length && char.IsDigit( strRtf[ nEnd]))
			{
				nEnd ++;
			}
			if( nEnd < strRtf.Length && strRtf[ nEnd] == ' ')
			{
				nEnd ++;
			}
			return nEnd;
		}
	}
}
