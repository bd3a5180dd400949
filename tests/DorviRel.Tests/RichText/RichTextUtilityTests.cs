using System.Collections.Generic;
using System.Text;
using RichTextFormat;
using Xunit;

namespace DorviRel.Tests.RichText
{
    /// <summary>
    /// 007's RTF utilities on the RTF tree: text written with ConvertSpecialSymbolsToRTF reads back as
    /// written, and RemoveEmptyBookmarks drops a bookmark pair with no text between them.
    /// </summary>
    public class RichTextUtilityTests
    {
        [Fact]
        public void SpecialSymbolsReadBackAndEmptyBookmarksGo()
        {
            const string text = "Café — {ok} Euro € C:\\";
            RichTextDocument document = new RichTextDocument(@"{\rtf1\ansi {\*\bkmkstart empty}{\*\bkmkend empty}{\*\bkmkstart note}"
                + RichTextUtilility.ConvertSpecialSymbolsToRTF(text, Encoding.Default) + @"{\*\bkmkend note}}");
            Assert.Equal(text, document.GetText());

            RichTextUtilility.RemoveEmptyBookmarks(document);
            List<string> bookmarks = new List<string>();
            BookmarkIterator iterator = new BookmarkIterator(document.RootNode);
            for (RichTextBookmark bookmark = iterator.Next(); bookmark != null; bookmark = iterator.Next())
            {
                bookmarks.Add(bookmark.Label + "@" + bookmark.Position);
            }
            Assert.Equal(new[] { "note@0", "note@" + text.Length }, bookmarks);
        }
    }
}
