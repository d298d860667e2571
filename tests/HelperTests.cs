/*
 * Unit tests for four helpers: a registry round trip under the current user, the copy rectangles
 * that Calculations.ComputeCopyCoords gives in each cropping mode, the listing of batch folders by
 * DirectoryHelper, and the notifications raised by MainViewModel's ChangeStuCommand. Each test
 * that touches the registry or the disk removes what it made in a finally block.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using FileHelpers;
using Hotspot.HotFolderMonitor;
using Hotspot.ViewModel;
using Microsoft.Win32;
using RegistryHelpers;
using Xunit;

namespace Hotspot.Tests
{
    public class HelperTests
    {
        [Fact]
        public void RegistryValueWrittenIsFoundAndReadBack()
        {
            // A fresh GUID per run means no value from an earlier run can be found.
            string subkey = @"Software\HotspotTests\" + Guid.NewGuid().ToString("N");
            RegistryHelper helper = new RegistryHelper();
            try
            {
                // Before any write the subkey is absent, so the helper must give false and null
                // rather than throw.
                Assert.False(helper.isRegedit(Registry.CurrentUser, subkey, "mytool"));
                Assert.Null(helper.GetRegeditValue(Registry.CurrentUser, subkey, "mytool"));

                // SetRegeditValue creates the missing subkey on the way.
                helper.SetRegeditValue(Registry.CurrentUser, subkey, "mytool", "32-30");

                Assert.True(helper.isRegedit(Registry.CurrentUser, subkey, "mytool"));
                Assert.Equal("32-30", helper.GetRegeditValue(Registry.CurrentUser, subkey, "mytool"));
                // A subkey that exists but lacks the named value still counts as not registered.
                Assert.False(helper.isRegedit(Registry.CurrentUser, subkey, "other"));
            }
            finally
            {
                // Removes the whole shared test root; false stops it throwing when the tree is
                // already gone.
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\HotspotTests", false);
            }
        }

        [Fact]
        public void CopyCoordinatesInEachModeForWideAndTallImages()
        {
            // For the wide image in Scale mode, scale = min(100/400, 100/200) = 0.25, giving
            // 100x50 placed at y = 20 + (100 - 50)/2 = 45; the tall one gives 50x100 at x = 35.
            RectangleF target = new RectangleF(10, 20, 100, 100);
            SizeF wide = new SizeF(400, 200);
            SizeF tall = new SizeF(200, 400);

            Calculations.CopyCoordinates scale = Calculations.ComputeCopyCoords(target, wide, CroppingModes.Scale);
            Assert.Equal(new RectangleF(0, 0, 400, 200), scale.Source);
            Assert.Equal(new RectangleF(10, 45, 100, 50), scale.Destination);
            Assert.Equal(new RectangleF(35, 20, 50, 100), Calculations.ComputeCopyCoords(target, tall, CroppingModes.Scale).Destination);

            // Stretch leaves the full image as the source and the whole target as the destination.
            Calculations.CopyCoordinates stretch = Calculations.ComputeCopyCoords(target, tall, CroppingModes.Stretch);
            Assert.Equal(new RectangleF(0, 0, 200, 400), stretch.Source);
            Assert.Equal(target, stretch.Destination);

            // For the tall image, fill = max(0.5, 0.25) = 0.5, so the source is 200x200 starting
            // (400 - 200)/2 = 100 down; the wide image is cut 100 from the left instead.
            Calculations.CopyCoordinates center = Calculations.ComputeCopyCoords(target, tall, CroppingModes.CropCenter);
            Assert.Equal(new RectangleF(0, 100, 200, 200), center.Source);
            Assert.Equal(target, center.Destination);
            Assert.Equal(new RectangleF(100, 0, 200, 200), Calculations.ComputeCopyCoords(target, wide, CroppingModes.CropCenter).Source);

            // CropTop only pins the top edge, so a wide image is still cut equally from left and
            // right.
            Calculations.CopyCoordinates top = Calculations.ComputeCopyCoords(target, tall, CroppingModes.CropTop);
            Assert.Equal(new RectangleF(0, 0, 200, 200), top.Source);
            Assert.Equal(target, top.Destination);
            Assert.Equal(new RectangleF(100, 0, 200, 200), Calculations.ComputeCopyCoords(target, wide, CroppingModes.CropTop).Source);
        }

        [Fact]
        public void DateFolderListsItsBatchesAndAMissingOneGivesNull()
        {
            // The unique parent lets the finally block delete everything with one call.
            string dateFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "2026-12-13");
            Directory.CreateDirectory(Path.Combine(dateFolder, "batch1"));
            Directory.CreateDirectory(Path.Combine(dateFolder, "batch2"));
            // The plain file checks that only folders are listed.
            File.WriteAllText(Path.Combine(dateFolder, "note.txt"), "");
            try
            {
                List<string> batches = DirectoryHelper.GetSubDirectories(dateFolder);
                // Sorting keeps the assertion from depending on the order of the listing.
                batches.Sort();
                Assert.Equal(new[] { Path.Combine(dateFolder, "batch1"), Path.Combine(dateFolder, "batch2") }, batches);
                // A missing folder gives null, not an empty list.
                Assert.Null(DirectoryHelper.GetSubDirectories(Path.Combine(dateFolder, "missing")));
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(dateFolder), true);
            }
        }

        [Fact]
        public void ChangeStuCommandChangesTheStudentAndNotifies()
        {
            MainViewModel main = new ViewModelLocator().Main;
            List<string> changed = new List<string>();
            PropertyChangedEventHandler handler = (sender, e) => changed.Add(e.PropertyName);
            main.PropertyChanged += handler;

            main.ChangeStuCommand.Execute(null);
            // The handler is removed so the list holds exactly what the command raised, in order.
            main.PropertyChanged -= handler;

            Assert.Equal("Edited.", main.StuName);
            Assert.Equal(100, main.StuAge);
            Assert.Equal(new[] { "StuName", "StuAge" }, changed);
        }
    }
}
