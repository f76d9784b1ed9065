/*
 * Tests the command-line tool end to end: each fact starts the built program through the dotnet
 * host and checks the combined text it prints, with Run waiting for exit first.
 */
using System;
using System.Diagnostics;
using Xunit;

namespace mx_pciereset_ctl.Tests
{
    public class ProgramTests
    {
        // Runs the built program as a user does, on the stand-in driver built beside it.
        private static string Run(string args)
        {
            // The DLL is named by relative path, so the working directory must be the test output
            // folder that holds it.
            ProcessStartInfo start = new ProcessStartInfo("dotnet", "brinofen-pciereset-ctl.dll " + args)
            {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            using (Process process = Process.Start(start))
            {
                // Standard output comes first and standard error follows, joined into one string.
                string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void ResetsSlotWithDelay()
        {
            // Trim drops the trailing newline so the whole line can be compared exactly.
            Assert.Equal("PCIE slot 1 reset status: 1", Run("-i 1 -t 200").Trim());
        }

        [Fact]
        public void SlotTheBoardLacksGivesFailureLine()
        {
            Assert.Equal("Failed to reset PCIE slot 9 power status.", Run("-i 9").Trim());
        }

        [Fact]
        public void MissingIndexGivesErrorAndUsage()
        {
            // Empty arguments leave out the required slot index.
            string output = Run("");
            Assert.Contains("Required option 'i' is missing.", output);
            Assert.Contains("brinofen-pciereset-ctl -i 1 -t 200", output);
        }
    }
}
