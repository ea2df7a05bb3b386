using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        // Waits for the window of the game whose process id comes first, and for its first
        // frames, then presses each key after it as a user would: held long enough for the
        // game's once-a-frame polling to see it.
        private const string PressKeys = @"
game=$1; shift
for i in $(seq 600); do
    W=$(xdotool search --all --onlyvisible --pid $game --name '^TelraNix Bastille$' | head -1)
    [ -n ""$W"" ] && break
    sleep 0.1
done
command -v xset >/dev/null && xset r off
sleep 2
for key in ""$@""; do xdotool windowfocus ""$W"" keydown $key sleep 0.2 keyup $key sleep 0.2; done
command -v xset >/dev/null && xset r on";

        [Fact]
        public void TheGameStartsAndQuitsFromTheTitleMenu()
        {
            DirectoryInfo appData = Directory.CreateTempSubdirectory();
            var info = new ProcessStartInfo("dotnet", "TelraNixBastille.dll")
            {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            // The game keeps its settings under the application-data folder, here a fresh one.
            info.Environment["XDG_CONFIG_HOME"] = appData.FullName;
            var log = new StringBuilder();
            using (Process game = Process.Start(info))
            {
                game.OutputDataReceived += (sender, e) => log.AppendLine(e.Data);
                game.ErrorDataReceived += (sender, e) => log.AppendLine(e.Data);
                game.BeginOutputReadLine();
                game.BeginErrorReadLine();
                try
                {
                    // Back skips the logo (or leaves the menu where it is), then Down, Down to
                    // Quit and OK.
                    using (Process keys = Process.Start("bash", new[] { "-c", PressKeys, "keys", game.Id.ToString(), "Escape", "Down", "Down", "Return" }))
                        keys.WaitForExit();
                    Assert.True(game.WaitForExit(30000), "The game did not quit.\n" + log);
                    Assert.True(game.ExitCode == 0, "Exit code " + game.ExitCode + ".\n" + log);
                }
                finally
                {
                    if (!game.HasExited)
                        game.Kill(true);
                    appData.Delete(true);
                }
            }
        }
    }
}
