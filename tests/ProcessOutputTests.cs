/*
 * Checks that UpdateManager's ExecuteCmdScript and ExecuteCommand both return the standard output
 * of a command that first writes 200000 bytes to standard error. The two run at once against a
 * scripted interpreter placed first on PATH, and a 20-second limit turns a hang into a failure.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Hotspot.Updating;
using Resources;
using Xunit;

namespace Hotspot.Tests
{
    public class ProcessOutputTests
    {
        [Fact]
        public async Task ScriptAndCommandOutputIsReadWhileMuchErrorOutputIsWritten()
        {
            // The command interpreter that the string table names is a shell script here: it runs
            // each line it is sent and ends at the exit line.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string interpreter = Path.Combine(folder, StringResources.GetString(1348));
            File.WriteAllText(interpreter, "#!/bin/sh\nwhile read -r line; do [ \"$line\" = " +
                StringResources.GetString(1386) + " ] && exit; eval \"$line\"; done\n");
            // The script must be executable to be started by name.
            Process.Start("chmod", "+x " + interpreter).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            // Prepending the folder makes this interpreter the one found first; the old PATH is
            // put back afterwards.
            Environment.SetEnvironmentVariable("PATH", folder + Path.PathSeparator + path);
            try
            {
                // The marker is echoed only after the error output, so it is read only if the
                // child is not left stalled on a full standard error pipe.
                const string noisy = "head -c 200000 /dev/zero >&2; echo hosted";
                Task<string> script = Task.Run(() => UpdateManager.GetInstance().ExecuteCmdScript(noisy));
                Task<string> command = Task.Run(() => UpdateManager.GetInstance().ExecuteCommand(noisy));

                Task<string[]> both = Task.WhenAll(script, command);
                // Waiting against a delay makes a hung call fail the test instead of blocking it.
                Assert.Same(both, await Task.WhenAny(both, Task.Delay(TimeSpan.FromSeconds(20))));
                Assert.All(await both, output => Assert.Contains("hosted", output));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
                Directory.Delete(folder, true);
            }
        }
    }
}
