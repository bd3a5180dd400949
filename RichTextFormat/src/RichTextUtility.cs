using System;
using System.Text;
using System.Globalization;
using System.IO;
using RichTextFormat.Log;


namespace RichTextFormat
{
	/// <summary>
	/// Wraps another node as a special-character node. The constructor stores the hex-decoded
	/// character in _strNodeEvalText, but the overridden EvaluatedNodeText reads and writes the
	/// inner node's value instead.
	/// </summary>
	class sSpecialCharNode : RichTextTreeNode
	{
		RichTextTreeNode _nodeInner;
		public sSpecialCharNode(RichTextTreeNode nodeInner)
			: base(RichTextNodeType.SpecialCharacter, "")
		{
			_nodeInner = nodeInner;
			_strNodeText = nodeInner.NodeText;
			// Expects text of the form \'hh. Any other text makes int.Parse throw out of the
			// constructor.
			_strNodeEvalText = RichTextFormat.RichTextUtilility.SplCharFromRtfTag( nodeInner.NodeText);
		}

		public override string EvaluatedNodeText
		{
			get
			{
				return _nodeInner.EvaluatedNodeText;
			}
			set
			{
				_nodeInner.EvaluatedNodeText = value;
			}
		}	
	}

	public class RichTextUtilility
	{
		public const int LangId_Japanese = 1041;

		public const int LangId_USEnglish = 1033;
		public const int LangId_UKEnglish = 2057;
		public const int LangId_AusEnglish = 3081;

		public static bool IsSpecialCharControlWord(string strText)
		{
			return RtfTags.IsSpecialCharControlWord( strText);
		}

		/// <summary>
		/// Only exact matches are converted, so "\\endash " with a trailing space, or any other
		/// tag, returns an empty string.
		/// </summary>
		public static string ConvertSpecialCharControlWordToText(string strTag )
		{
			string strOut = "";
			if( strTag == "\\endash")
			{
				strOut = "–"; // &#8211 endash
			}
			else if( strTag == "\\emdash")
			{
				strOut = "—";// &#8212 emdash;
			}
			return strOut;
		}

		/// <summary>
		/// Matching is by prefix, so a longer control word that starts with \lang, such as one with
		/// extra letters after it, also counts.
		/// </summary>
		public static bool IsLangSwitch( RichTextTreeNode nodeToTest)
		{
			if( nodeToTest.NodeType == RichTextNodeType.Control && 
				nodeToTest.NodeText.Trim().StartsWith( "\\lang"))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Every "\lang" is removed and the rest is parsed. "\lang1033 " gives 1033 because
		/// int.Parse accepts surrounding whitespace, while leftover letters make it fail, which is
		/// logged and gives 0.
		/// </summary>
		public static int ReadLangId( RichTextTreeNode nodeLang)
		{
			int nLangID = 0;

			try
			{
				nLangID = int.Parse( nodeLang.NodeText.Replace( "\\lang", ""));
			}
			catch( Exception e)
			{
				VRLog.Output(  VRLog.LogType.Error, "RichTextUtilility", "ReadLangId", string.Empty, e);
			}
			return nLangID;
		}

		public static bool IsLangEnglish( int nLangId)
		{
			return nLangId == LangId_UKEnglish 
				|| nLangId == LangId_USEnglish
				|| nLangId == LangId_AusEnglish;
		}

		/// <summary>
		/// The trimmed text must be exactly four characters, as in \'hh, so "\'e9 " qualifies but a
		/// longer control word containing \' does not.
		/// </summary>
		public static bool IsWideChar( string strRtfCtlWord)
		{
			bool bStatusWideChar = false;
			if( strRtfCtlWord.Trim().Length == 4) // \'hh
			{
				if( strRtfCtlWord.Contains( "\\'"))
				{
					bStatusWideChar = true;
				}
			}
			return bStatusWideChar;
		}

		public static bool IsNumber( string strText)
		{
			int nVal = 0;
			return int.TryParse( strText, out nVal);
		}

		public static bool IsUnicodeChar( string strNodeText)
		{
			if( strNodeText.StartsWith( "\\u"))
			{
				if( strNodeText.Length >= 5)
				{
					if( IsNumber( strNodeText.Substring( 2)))
					{
						return true;
					}
				}
			}
			return false;
		}

		public static char GetUnicodeValue( string strNodeText)
		{
			strNodeText = strNodeText.Replace( "\\u", "");
			return (char)Convert.ToInt32( strNodeText);
		}

		/// <summary>
		/// Whitespace after the tag is kept and appended to the result. For example, "\'e9 " trims
		/// to "\'e9", drops \' to leave "e9", parses that as hex 0xE9 (233), and returns that code
		/// unit followed by " ". The hex value becomes the character code directly, with no code
		/// page applied.
		/// </summary>
		public static string SplCharFromRtfTag( string strNodeText)
		{
			string strGood;
			string strSpace = "";
			strGood = strNodeText.Trim();
			if( strNodeText.Length > strGood.Length)
			{
				strSpace = strNodeText.Substring( strGood.Length);
			}

			strGood = strGood.Replace( "\\'", "");
			
			return (((char)int.Parse( strGood, NumberStyles.HexNumber)).ToString() + strSpace);
		}

		/// <summary>
		/// These three characters are RTF syntax and need a backslash before them to appear as
		/// text.
		/// </summary>
		public static bool IsRtfSplChar( char ch)
		{
			if(  ch == '\\' || ch == '{' || ch == '}')
			{
				return true;
			}
			return false;
		}


		/// <summary>
		/// True when this node and its next sibling both look like \'hh escapes: the current
		/// trimmed text is four characters with an apostrophe, and the next is at least four with
		/// one. A missing next sibling counts as empty text, so it gives false.
		/// </summary>
		public static bool IsWideCharNode( RichTextTreeNode nodeToCheck)
		{
			bool bStatus = false;
			string strNodeCurr = nodeToCheck.NodeText.Trim();
			string strNodeNext;

			if( nodeToCheck.NextSibling != null)
			{
				strNodeNext = nodeToCheck.NextSibling.NodeText.Trim();
			}
			else
			{
				strNodeNext = "";
			}


			// \\' and \\' Check if it is wide text.
			if( strNodeCurr.Length == 4 
				&& strNodeCurr.Contains( "'")
				&& strNodeNext.Length >= 4  
				&& strNodeNext.Contains( "'"))
			{
				bStatus = true;
			}
			return bStatus;
		}

		/// <summary>
		/// Returns false for every node; the argument is not examined.
		/// </summary>
		public static bool IsSplCharNode( RichTextTreeNode nodeToCheck)
		{
			return false;
		}
		
		/// <summary>
		/// A null node counts as ignorable, and any non-text node does not. A text node is
		/// ignorable when the control word just before it is one that RtfTags.IsValue accepts.
		/// </summary>
		public static bool TextTokenGet_CanIgnoreTextNode( RichTextTreeNode nodeToCheck)
		{
			if(nodeToCheck == null)
			{
				return true;
			}

			if(nodeToCheck.NodeType != RichTextNodeType.Text)
			{
				return false;
			}

			if(
				nodeToCheck.PreviousSibling != null &&
				nodeToCheck.PreviousSibling.NodeType == RichTextNodeType.Control &&
				RtfTags.IsValue(nodeToCheck.PreviousSibling.NodeText.Trim())
				)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Only groups are considered. A group is skipped when its first child is a symbol or
		/// destination, or when its second child is a destination, according to RtfTags.
		/// </summary>
		public static bool TextTokenGet_CanIgnoreGroup( RichTextTreeNode treeNode)
		{
			if(treeNode.NodeType != RichTextNodeType.Group)
			{
				return false;
			}
			
			if(treeNode.Children.First != null)
			{
				if(RtfTags.IsSymbol(treeNode.Children.First.NodeText))
				{
					return true;
				}
				
				if(RtfTags.IsDestination(treeNode.Children.First.NodeText))
				{
					return true;
				}
			}
			
			if(
				treeNode.Children.First.NextSibling != null &&
				RtfTags.IsDestination(treeNode.Children.First.NextSibling.NodeText)
				)
			{
				return true;
			}

			return false;
		}
	
		/// <summary>
		/// The dash characters become control words with a trailing space as delimiter. For
		/// example, "a\tb" becomes "a\\tab b", and "\n" becomes \par followed by the environment
		/// newline.
		/// </summary>
		public static string ConvertWhiteSpacesToRTF( string strText)
		{
			return strText.Replace( "—", "\\emdash ").
				Replace( "–", "\\endash ").	// en dash
				Replace( "\n", "\\par" + System.Environment.NewLine).
				Replace( "\t", "\\tab ");
		}

		/// <summary>
		/// Covers codes 0x80 through 0xFF, the range written as \'hh escapes.
		/// </summary>
		public static bool IsSpecialCharAscii( char ch)
		{
			if( ch > 0x7f && ch <= 255)
			{
				return true;
			}
			return false;
		}

		public static bool IsUnicodeChar( char ch)
		{
			if( ch > 255)
			{
				return true;
			}
			return false;
		}

		public static string ConvertSpecialSymbolsToRTF( string strText, Encoding oEncoding)
		{
			string strOut = "";
			if( oEncoding == null)
			{
				return ConvertSpecialSymbolsToRTF( strText);
			}

			if( Encoding.Unicode.GetBytes( strText) == null)
			{
				return strText;
			}
			else
			{
				char ch;
				for( int nChar = 0; nChar < strText.Length; nChar ++)
				{
					ch = Convert.ToChar( strText[ nChar]);
					if( IsSpecialCharAscii( ch))
					{
						strOut = strOut + "\\'" + string.Format( "{0:x}", Convert.ToInt32( ch));
					}
					else if( IsUnicodeChar( ch))
					{
						strOut = strOut + "{\\uc1\\u" + Convert.ToInt32( ch).ToString() + "?}";
					}
					else  if( IsRtfSplChar( ch))
					{
						strOut = strOut + "\\" + ch;
					}
					else
					{
						strOut = strOut + ch.ToString();
					}
				}
			}
			return strOut;
		}

		/// <summary>
		/// Unlike the encoding overload, characters above 255 are copied unchanged. Any exception,
		/// including a null input failing on Length, is logged and the input itself is returned.
		/// </summary>
		public static string ConvertSpecialSymbolsToRTF( string strText)
		{
			string strOut = "";
			char ch;
			try
			{
				string strToConvert = strText;
				for( int nChar = 0; nChar < strToConvert.Length; nChar ++)
				{
					ch = strToConvert[ nChar];
					if( IsSpecialCharAscii( ch))
					{
						strOut = strOut + "\\'" + string.Format( "{0:x}", Convert.ToInt32( ch));
					}
					else if( IsRtfSplChar( ch))
					{
						strOut = strOut + "\\" + ch;
					}
					else
					{
						strOut = strOut + ch.ToString();
					}
				}
			}
			catch(Exception oEx)
			{
				strOut = strText;
				VRLog.Output( VRLog.LogType.Error, "RichTextUtility", "ConvertSpecialSymbolsToRTF", string.Empty, oEx);
			}
			return strOut;
		}

		/// <summary>
		/// Same stripping as ReadLangId but uses Convert.ToInt32. A failure is logged and returns
		/// 0.
		/// </summary>
		public static int ParseLangId( string strNodeText)
		{
			int nId = 0;
			strNodeText = strNodeText.Replace( "\\lang", "");
			try
			{
				nId = Convert.ToInt32( strNodeText);
			}
			catch(Exception oEx)
			{
				VRLog.Output( VRLog.LogType.Error, "RichTextUtility", "ParseLangId", string.Empty, oEx);
			}
			return nId;
		}

		/// <summary>
		/// Matches a group shaped like {\*\bkmkstart name}. The Count &gt; 1 test makes sure a
		/// second child exists before its text is read.
		/// </summary>
		public static bool IsBookmarkStartNode( RichTextTreeNode nodeToCheck)
		{
			if( nodeToCheck.Children.Count > 1 &&
				nodeToCheck.Children.First.NodeText == @"\*" &&
				nodeToCheck.Children.First.NextSibling.NodeText.Trim() == @"\bkmkstart")
			{
				return true;
			}
			return false;
		}

		public static bool IsBookmarkEndNode( RichTextTreeNode nodeToCheck)
		{
			if( nodeToCheck.Children.Count > 1 &&
				nodeToCheck.Children.First.NodeText == @"\*" &&
				nodeToCheck.Children.First.NextSibling.NodeText.Trim() == @"\bkmkend")
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Reads the whole file and takes the digits between "ansicpg" (7 characters, hence + 7)
		/// and the next backslash. For example, "\ansicpg1252\deff0" gives
		/// Encoding.GetEncoding(1252). Any failure is logged and null is returned. The finally
		/// block closes the reader only when the success path has not already closed it and set tr
		/// to null.
		/// </summary>
		public static Encoding GetEncodingFromRTFFile( string sRTFPath)
		{
			Encoding eding1252 = null;
			TextReader tr = null;
			try
			{
				tr = new StreamReader( sRTFPath);
				string strRtfFileContent = tr.ReadToEnd();
				int nPos = strRtfFileContent.IndexOf( "ansicpg") + 7;
				int nPos2 = strRtfFileContent.IndexOf('\\', nPos);
				eding1252 = Encoding.GetEncoding( Convert.ToInt32( strRtfFileContent.Substring( nPos, nPos2 - nPos)));
				tr.Close();
				tr = null;
			}
			catch( Exception oEx)
			{
				VRLog.Output( VRLog.LogType.Error, "RichTextUtility", "GetEncodingFromRTFFile", string.Empty, oEx);
			}
			finally
			{
				if( tr != null)
				{
					tr.Close();
				}			
			}
			return eding1252;
		}

		/// <summary>
		/// Depth-first search that stops at the first node, itself or any descendant, whose
		/// evaluated type is Text. A node with no children that is not Text gives false.
		/// </summary>
		public static bool HasDocumentText( RichTextTreeNode nodeToCheck)
		{
			bool bTextExists = false;
			
			if(nodeToCheck.EvaluatedNodeType == RichTextNodeType.Text)
			{
				return true;
			}
			
			for( int nNode = 0; nNode < nodeToCheck.Children.Count; nNode ++)
			{
				bTextExists = HasDocumentText( nodeToCheck.Children.GetAt( nNode));
				if( bTextExists)
				{
					break;
				}
			}
			
			return bTextExists;	
		}

		/// <summary>
		/// The iterator is read two entries per step, with the first entry of each pair giving the
		/// bookmark node and label. While the document has text, bookmarks labelled "vrsection" are
		/// kept. When the whole document's text is empty, they are removed like any other.
		/// </summary>
		public static void RemoveEmptyBookmarks( RichTextDocument rtfDoc)
		{
			RichTextFormat.BookmarkIterator oBookmarkIter = new RichTextFormat.BookmarkIterator( rtfDoc.RootNode);
			RichTextFormat.RichTextBookmark oBmEnds;
			RichTextFormat.RichTextBookmark oBmStarts = null;
			RichTextFormat.RichTextTreeNode nodeStart;
			RichTextFormat.RichTextTreeNode nodeEnd;
			RichTextFormat.RichTextTreeNode nodeIter;
			string strLabel;
			bool bCanRemove;
			bool bDocumentEmpty = (rtfDoc.GetText().Length == 0);

			bool bNamedRangeExists = true;

			oBmEnds = oBookmarkIter.Next();
			if( oBmEnds != null)
			{
				oBmStarts = oBookmarkIter.Next();
			}
			while( oBmEnds != null && oBmStarts != null)
			{
				
				nodeStart = oBmEnds.ActualNode;
				strLabel = oBmEnds.Label;

				oBmEnds = oBookmarkIter.Next();
				oBmStarts = oBookmarkIter.Next();
				bNamedRangeExists = true;
				if( !bDocumentEmpty )
				{
					bNamedRangeExists = strLabel != "vrsection";					
				}

				// When no further pair follows, the last bookmark goes through RemoveBookmark,
				// which checks every later sibling instead of a bounded range.
				if((oBmEnds == null  ||  oBmStarts == null) )
				{
					if(bNamedRangeExists )
					{
						RemoveBookmark( nodeStart);
					}
					break;					
				}

 				if( bNamedRangeExists )
				{
					nodeEnd = oBmEnds.ActualNode;
					// The walk relies on nodeEnd being a later sibling of nodeStart under the same
					// parent.
					nodeIter = nodeStart.NextSibling;
					bCanRemove = true;
					while( nodeIter != nodeEnd)
					{
						if( RichTextUtilility.HasDocumentText( nodeIter))
						{
							bCanRemove = false;						
						}
						nodeIter = nodeIter.NextSibling;
					}
					
					if(bCanRemove )
					{
						// Detaches nodeStart and each sibling up to, but not including, the next
						// bookmark's node.
						nodeIter = nodeStart;
						while( nodeIter != nodeEnd)
						{
							RichTextTreeNode oNextNode = nodeIter;
							nodeIter = nodeIter.NextSibling;
							oNextNode.LeaveParent();
						}
					}
				}
			}
		}

		/// <summary>
		/// Text in nodeHolder itself is not checked, only in its later siblings. If none of them
		/// has text, nodeHolder and every sibling after it are detached.
		/// </summary>
		static void RemoveBookmark( RichTextTreeNode nodeHolder)
		{
			try
			{
				RichTextTreeNode nodeIter = nodeHolder.NextSibling;
				bool bRemoveBookmark = true;
				while( nodeIter != null)
				{
					if( RichTextUtilility.HasDocumentText(nodeIter))
					{
						bRemoveBookmark = false;
					}
					nodeIter = nodeIter.NextSibling;
				}
				if( bRemoveBookmark == true)
				{
					nodeIter = nodeHolder;
					while( nodeIter != null)
					{
						// The next sibling is read before LeaveParent so the walk does not depend
						// on the detached node's links.
						RichTextTreeNode nodeNext = nodeIter;
						nodeIter = nodeIter.NextSibling;
						nodeNext.LeaveParent();
					}
				}
			}
			catch( Exception oEx)
			{
				VRLog.Output( VRLog.LogType.Error, "RichTextUtilility", "RemoveBookmark", string.Empty, oEx);
			}
		}

		/// <summary>
		/// Assumes the {\*\bkmkstart label} layout: the third child holds the label, returned
		/// untrimmed.
		/// </summary>
		static string GetBookmarkLabel( RichTextTreeNode node)
		{
			return node.Children.First.NextSibling.NextSibling.NodeText;
		}

		/// <summary>
		/// Both outputs are always overwritten. The first "vrsection" bookmark's Position becomes
		/// nStart and the second's becomes nEnd, and each stays -1 when not found. The iterator
		/// starts at the root's first child and, like RemoveEmptyBookmarks, takes two entries per
		/// bookmark.
		/// </summary>
		public static void GetVRSectionTextRange(RichTextDocument document, ref int nStart, ref int nEnd)
		{
			RichTextBookmark bmStart = null;
			bool bFiristVrSectionFound = false;
			int nStartPos = -1;
			int nEndPos = -1;
			BookmarkIterator theBkIter = new BookmarkIterator( document.RootNode.Children.First);
			try
			{
				bmStart = theBkIter.Next();
				theBkIter.Next(); // skip the label
				while( bmStart != null)
				{
					if( bmStart.Label == "vrsection")
					{
						if( bFiristVrSectionFound == false)
						{
							bFiristVrSectionFound = true;
							nStartPos = bmStart.Position;
						}
						else
						{
							nEndPos = bmStart.Position;
							break;
						}
					}
					bmStart = theBkIter.Next();
					theBkIter.Next();
				
					if( bmStart != null)
					{
						RichTextTreeNode nodeParent = bmStart.ActualNode.Parent;
					}
				}
			}
			catch( Exception oEx)
			{
				VRLog.Output( VRLog.LogType.Error, "RichTextDocument", "GetVRSectionTextRange", string.Empty, oEx);
			}

			nStart = nStartPos;
			nEnd = nEndPos;
		}

		/// <summary>
		/// Output starts after the first bkmkend group labelled "vrsection" and stops at the next
		/// bkmkstart group with that label. A matching bkmkstart seen before the start has its
		/// children skipped and produces nothing.
		/// </summary>
		public static string GetVRSectionRTF( RichTextDocument document, Encoding oEncoding)
		{
			string strResult = "";

			bool bFirstVrSecFound = false;

			try
			{
				TreeNodeIterator treeNodeIter = new TreeNodeIterator( document.RootNode);
				TreeNodeVisitInfo currNode = treeNodeIter.Next();
				while(  currNode != null)
				{
					if( currNode.TreeNode.NodeType == RichTextNodeType.Group)
					{
						if( IsBookmarkEndNode( currNode.TreeNode))
						{
							if( GetBookmarkLabel( currNode.TreeNode) == "vrsection")
							{
								if( bFirstVrSecFound == false)
								{
									// After SkipChildren, the two Next calls step past this
									// bookmark group so its content is not copied.
									RichTextTreeNode oBookmarkNode = currNode.TreeNode;
									bFirstVrSecFound = true;
									treeNodeIter.SkipChildren();
									currNode = treeNodeIter.Next();	// move to the controlword.
									currNode = treeNodeIter.Next();	// next node.
								}
							}
						}
						else if( IsBookmarkStartNode( currNode.TreeNode))
						{
							if( GetBookmarkLabel( currNode.TreeNode) == "vrsection")
							{
								if( bFirstVrSecFound)
								{
									break;
								}
								treeNodeIter.SkipChildren();
							}
						}
						// The iterator revisits a group between its children. The first visit
						// writes "{", and the visit numbered Children.Count + 1 writes "}". For
						// example, a group with three children writes its closing brace on visit
						// 4.
						if( currNode.VisitCount == 1)
						{
							if( bFirstVrSecFound)
							{
								strResult = strResult + "{";
							}
						}
						else if( currNode.TreeNode.Children.Count == (currNode.VisitCount - 1))
						{
							if( bFirstVrSecFound)
							{
								strResult = strResult + "}";
							}
						}
					}
					string strNodeText = "";
					if( bFirstVrSecFound)
					{
						if( currNode.TreeNode.NodeType == RichTextNodeType.Control)
						{
							if( IsUnicodeChar( currNode.TreeNode.NodeText))
							{
								strNodeText = GetUnicodeValue( currNode.TreeNode.NodeText).ToString();
							}
							else if( IsWideChar( currNode.TreeNode.NodeText))
							{
								strNodeText = SplCharFromRtfTag( currNode.TreeNode.NodeText.Trim()).ToString();
							}
							else
							{
								strNodeText = ConvertWhiteSpacesToRTF( currNode.TreeNode.NodeText);
							}
						}
						else if( currNode.TreeNode.NodeType == RichTextNodeType.Text)
						{
							// May be special chars present in the text which were identified while unwrapping the RTF
							strNodeText = ConvertSpecialSymbolsToRTF( currNode.TreeNode.EvaluatedNodeText, oEncoding);
						}
						strResult = strResult + strNodeText;
					}
					currNode = treeNodeIter.Next();
				}
			}
			catch(Exception oEx)
			{
				VRLog.Output( VRLog.LogType.Error, "RichTextDocumentTokens", "ReadTokens", string.Empty, oEx);
			}
			return strResult;
		}
	}
}
