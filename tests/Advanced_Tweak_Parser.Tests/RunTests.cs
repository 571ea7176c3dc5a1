using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Advanced_Tweak_Parser.Tests
{
    /// <summary>
    /// Runs the built tool under mono as a user does, against an install folder made from the
    /// stand-in game and a registry key that points at it.
    /// </summary>
    public class RunTests
    {
        private static readonly string Built = AppDomain.CurrentDomain.BaseDirectory;
        private readonly string Install;
        private readonly string Registry;

        public RunTests()
        {
            // xUnit builds a new instance per test, so each test gets its own random folder and no
            // test sees another's edits.
            string Temp = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Install = Path.Combine(Temp, "install");
            Registry = Path.Combine(Temp, "registry");
            Directory.CreateDirectory(Path.Combine(Install, "data"));
            File.Copy(Path.Combine(Built, "Worms 4 Mayhem.exe"), Path.Combine(Install, "Worms 4 Mayhem.exe"));
            File.Copy(Path.Combine(Built, "data", "weapons.xml"), Path.Combine(Install, "data", "weapons.xml"));
            File.WriteAllText(Path.Combine(Install, "x.xml"), "<x/>");
            // Mono's file-backed registry reads this folder layout under MONO_REGISTRY_PATH;
            // InstallDir points the tool at the temp install.
            string Key = Path.Combine(Registry, "LocalMachine", "software", "codemasters", "worms 4 mayhem");
            Directory.CreateDirectory(Key);
            File.WriteAllText(Path.Combine(Key, "values.xml"),
                "<values><value name=\"InstallDir\" type=\"string\">" + Install + "</value></values>");
        }

        private string Run(string scriptFile, string locale = "C")
        {
            ProcessStartInfo Info = new ProcessStartInfo("mono", "\"" + Path.Combine(Built, "Advanced_Tweak_Parser.exe") + "\" \"" + scriptFile + "\"")
            {
                WorkingDirectory = Install,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            // Lets mono resolve backslash separators and mismatched case in script paths.
            Info.EnvironmentVariables["MONO_IOMAP"] = "all";
            Info.EnvironmentVariables["MONO_REGISTRY_PATH"] = Registry;
            // Sets the process culture, so the de_DE case shows "1.25" still parses and prints
            // with a dot.
            Info.EnvironmentVariables["LC_ALL"] = locale;
            using (Process Tool = Process.Start(Info))
            {
                // Any console read gets one empty line and then end of input instead of blocking.
                Tool.StandardInput.WriteLine();
                Tool.StandardInput.Close();
                // Reading to the end before waiting stops a full output pipe from stalling both
                // processes.
                string Output = Tool.StandardOutput.ReadToEnd();
                Assert.True(Tool.WaitForExit(60000));
                return Output;
            }
        }

        [Theory]
        [InlineData("C")]
        [InlineData("de_DE.UTF-8")] // A comma is this culture's decimal separator.
        public void ExampleEditsTheDataTheGameLoadsThenPutsItBack(string locale)
        {
            string DataFile = Path.Combine(Install, "data", "weapons.xml");
            string Original = File.ReadAllText(DataFile);

            string Output = Run(Path.Combine(Built, "Mod.atwk"), locale);

            // The last edit is followed by "children Grenade", and the game still sees every edit.
            Assert.Contains("Game stand-in", Output);
            Assert.Contains("<Damage>65</Damage>", Output);
            Assert.Contains("<Radius>5</Radius>", Output);
            Assert.Contains("<Damage>32</Damage>", Output);
            Assert.Contains("<Radius>1.25</Radius>", Output);
            Assert.Contains("<Value>4</Value>", Output);
            Assert.Contains("<Grenade>\n    Damage = 32\n    Radius = 1.25\n", Output);
            Assert.Contains("    Bazooka.Damage = 65\n", Output);
            Assert.Equal(Original, File.ReadAllText(DataFile));
            Assert.True(File.Exists(DataFile + ".atwkxml"));
        }

        [Fact]
        public void OpeningAFileAgainKeepsTheOriginalForTheRestore()
        {
            string DataFile = Path.Combine(Install, "data", "weapons.xml");
            string Original = File.ReadAllText(DataFile);
            // The script sits outside the install.
            string ScriptFile = Path.Combine(Install, "..", "Twice.atwk");
            File.WriteAllText(ScriptFile, "file weapons.xml\nedit Bazooka\nDamage = 60\nfile weapons.xml\nedit Grenade\nDamage = 1\n");

            Assert.Contains("<Damage>1</Damage>", Run(ScriptFile));
            Assert.Equal(Original, File.ReadAllText(DataFile));
        }

        [Theory]
        [InlineData("file ..\\x.xml", "")]
        [InlineData("file missing.xml", "")]
        [InlineData("author = me", "unexpected token \"author = me\"")]
        public void FailingScriptEndsTheRunWithoutTheGame(string script, string message)
        {
            string ScriptFile = Path.Combine(Install, "..", "Bad.atwk");
            File.WriteAllText(ScriptFile, script + "\n");

            string Output = Run(ScriptFile);

            // An empty message matches any output; only the parse failure pins its text.
            Assert.Contains(message, Output);
            Assert.DoesNotContain("Game stand-in", Output);
            Assert.False(File.Exists(Path.Combine(Install, "x.xml.atwkxml")));
        }
    }
}
