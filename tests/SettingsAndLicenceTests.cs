/*
 * Tests INIFileUtil writes and reads against a temporary INI file, and the AppPaths licence
 * checks. xUnit builds a new instance for each test, so each one gets its own iniPath, and Dispose
 * deletes that file afterwards.
 */
using System;
using System.IO;
using AppCore;
using Resources;
using Xunit;

namespace Hotspot.Tests
{
    public class SettingsAndLicenceTests : IDisposable
    {
        private readonly string iniPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".ini");

        public void Dispose()
        {
            // File.Delete does not throw when the file was never created.
            File.Delete(iniPath);
        }

        [Fact]
        public void SavedFolderAndPrinterComeBackWithTheOtherLinesKept()
        {
            // The target section already holds extra=2, so the first write goes below it, at the
            // fifth line, before any later section.
            File.WriteAllLines(iniPath, new[] { "[Other]", "keep=1", "", "[" + StringResources.GetString(226) + "]", "extra=2" });
            INIFileUtil writer = new INIFileUtil(iniPath);
            writer.IniWriteValue(StringResources.GetString(226), StringResources.GetString(286), @"D:\old");
            // The second write finds the key in the same section and replaces its line.
            writer.IniWriteValue(StringResources.GetString(226), StringResources.GetString(286), @"D:\Photos");
            writer.IniWriteValue(StringResources.GetString(226), StringResources.GetString(316), "Printer A");
            // An absent section is appended at the end of the file with its key beneath it.
            writer.IniWriteValue("License", "use", "32-30");

            INIFileUtil reader = new INIFileUtil(iniPath);
            reader.getConfigIni();

            Assert.Equal(@"D:\Photos", reader.ImageSave);
            Assert.Equal("Printer A", reader.PrintSet);
            string text = File.ReadAllText(iniPath);
            Assert.Contains("keep=1", text);
            Assert.Contains("extra=2", text);
            Assert.Contains("[License]", text);
            // A single line holding a drive path proves the old value was replaced, not added
            // beside it.
            Assert.Single(File.ReadAllLines(iniPath), line => line.Contains("D:"));
        }

        [Fact]
        public void AbsentKeysReadAsNullForConfigAndEmptyForLicence()
        {
            // An empty file has no section, so config keys stay null while licence keys fall back
            // to empty strings.
            File.Create(iniPath).Close();
            INIFileUtil ini = new INIFileUtil(iniPath);
            ini.getConfigIni();
            ini.getLicenseIni();

            Assert.Null(ini.PrintSet);
            Assert.Equal("", ini.licenses);
            Assert.Equal("", ini.timestamp);
        }

        [Fact]
        public void StoredLicenceAndTimestampComeBack()
        {
            // No file exists yet; the first write creates it with the section and key.
            INIFileUtil writer = new INIFileUtil(iniPath);
            writer.IniWriteValue(StringResources.GetString(226), StringResources.GetString(266), "some licence");
            writer.IniWriteValue(StringResources.GetString(226), StringResources.GetString(244), "2026-12-13");

            INIFileUtil reader = new INIFileUtil(iniPath);
            reader.getLicenseIni();

            Assert.Equal("some licence", reader.licenses);
            Assert.Equal("2026-12-13", reader.timestamp);
        }

        [Fact]
        public void MachineCodeIsStableAndWrongCodesAreRefused()
        {
            AppPaths paths = AppPaths.GetInstance();
            string machineCode = paths.GetMachineCode();
            // Hyphenated hex of a string's bytes, a shape unlike the four eight-digit groups a
            // real code has.
            string trialText = BitConverter.ToString(System.Text.Encoding.Default.GetBytes("2026-12-13"));

            Assert.Equal(machineCode, paths.GetMachineCode());
            // The machine code itself is refused, since the valid code is a further hash of it.
            Assert.False(paths.VerifyRegCode(machineCode));
            Assert.False(paths.VerifyRegCode(""));
            Assert.False(paths.VerifyRegCode(trialText));
            Assert.False(paths.IsValidLicense(machineCode));
            Assert.False(paths.IsValidLicense(""));
            Assert.False(paths.IsValidLicense(trialText));
        }
    }
}
