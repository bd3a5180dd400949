/*
 * Checks how CommandHelper reads the program's argument array: the second entry is either a
 * "dorvetro-desktopapp:" command with query parameters or a plain path, and a lone exe name means
 * no options.
 */
using CloudCommLib;
using CloudCommLib.Model;
using CloudCommLib.Utility;
using Xunit;

namespace DorviRel.Tests.CloudCommLib
{
    public class CommandHelperTests
    {
        [Fact]
        public void LoginCommandLineGivesTokensAndLanguage()
        {
            var args = new[] { "DorviRel.exe", "dorvetro-desktopapp:login?accessToken=a1&refreshToken=r1&language=en" };

            Assert.Equal(CommandType.LoginInfo, CommandHelper.GetCommandType(args));
            var login = Assert.IsType<LoginInfo>(CommandHelper.AnalyzeCloudCommand(args));
            Assert.Equal("a1", login.AccessToken);
            Assert.Equal("r1", login.RefreshToken);
            Assert.Equal("en", login.Language);
        }

        [Fact]
        public void LoginWithoutRefreshTokenIsRejected()
        {
            var args = new[] { "DorviRel.exe", "dorvetro-desktopapp:login?accessToken=a1&language=en" };

            // A login without refreshToken parses to null rather than to a partly filled
            // LoginInfo.
            Assert.Null(CommandHelper.AnalyzeCloudCommand(args));
        }

        [Fact]
        public void UnknownCommandAndPlainPathAreTold()
        {
            Assert.Equal(CommandType.Unknown, CommandHelper.GetCommandType(new[] { "x.exe", "dorvetro-desktopapp:other?a=1" }));
            // Any non-command argument, here a path, counts as local playback, whatever its
            // extension.
            Assert.Equal(CommandType.PlaybackLocal, CommandHelper.GetCommandType(new[] { "x.exe", "/tmp/a.dss" }));
            Assert.Equal(CommandType.NonOptions, CommandHelper.GetCommandType(new[] { "x.exe" }));
        }

        [Fact]
        public void PlaybackCommandGivesAudioId()
        {
            var args = new[] { "x.exe", "dorvetro-desktopapp:playback?audioId=42" };

            var playback = Assert.IsType<PlaybackInfo>(CommandHelper.AnalyzeCloudCommand(args));
            Assert.Equal("42", playback.AudioId);
        }
    }
}
