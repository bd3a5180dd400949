using DSS.WorkflowLib;
using DSS.GUIResourceLib;
using Xunit;

namespace DorviRel.Tests.Glossary
{
    public class GlossaryTests
    {
        [Fact]
        public void EnglishGivesTrayMenuTextsAndKeepsThemWhenALanguageHasNoData()
        {
            // A French login language gives its glossary as Program and LoginProc read it.
            Assert.True(CommonMethods.GlossaryInitializeResult(DSS.GUIResourceLib.Glossary.Initialize("app", HideForm.ConvertGlossaryLangID("fr"))));
            Assert.Equal("&Quitter", DSS.GUIResourceLib.Glossary.GetString(StringResourceIds.IDS_MENU_EXIT));

            Assert.True(CommonMethods.GlossaryInitializeResult(DSS.GUIResourceLib.Glossary.Initialize("app", CommonData.DefaultLanguage)));
            Assert.Equal("E&xit", DSS.GUIResourceLib.Glossary.GetString(StringResourceIds.IDS_MENU_EXIT));
            Assert.Equal("Exit", DSS.GUIResourceLib.Glossary.GetStringTrimAccesskey(StringResourceIds.IDS_MENU_EXIT));
            Assert.Equal(string.Empty, DSS.GUIResourceLib.Glossary.GetString(StringResourceIds.IDS_ALL));

            // Program keeps its earlier language when Initialize fails, and so do the texts.
            Assert.False(CommonMethods.GlossaryInitializeResult(DSS.GUIResourceLib.Glossary.Initialize("app", "XXX")));
            Assert.Equal("E&xit", DSS.GUIResourceLib.Glossary.GetString(StringResourceIds.IDS_MENU_EXIT));
        }
    }
}
