using System;
using System.Threading;
using DSS.WorkflowLib;
using Xunit;

namespace DorviRel.Tests.Program
{
    /// <summary>
    /// The single-instance hand-over that Program.Main does: the first copy holds the mutex and
    /// listens on the shared memory, a second copy gets no authorization and writes its command line.
    /// </summary>
    public class SingleInstanceTests
    {
        [Fact]
        public void SecondCopyHandsItsCommandLineToTheFirst()
        {
            string mutexName = "DorviRelTestMutex" + Guid.NewGuid().ToString("N");
            using (var first = ExecuteAuthorize.GetAuthorize(mutexName))
            using (var firstShare = new PlaybackControlShareData())
            {
                Assert.NotNull(first);
                string received = null;
                var arrived = new ManualResetEventSlim();
                firstShare.ReceiveCommand += (s, e) => { received = firstShare.CommandLine; arrived.Set(); };

                Assert.Null(ExecuteAuthorize.GetAuthorize(mutexName));
                using (var secondShare = new PlaybackControlShareData())
                {
                    secondShare.CommandLine = "DorviRel.exe\ndorvetro-desktopapp:playback?audioId=7";
                }

                Assert.True(arrived.Wait(TimeSpan.FromSeconds(5)));
                Assert.Equal("DorviRel.exe\ndorvetro-desktopapp:playback?audioId=7", received);
            }
        }
    }
}
