/*
 * Points the PPC_STORAGECARDS environment variable at a temp folder holding one card folder, then
 * checks card lookup by name and how UIUtil.Location and FileName resolve for main memory and for
 * a card. The variable and the Config storage fields are process-wide, so their old values are
 * saved here and put back in Dispose.
 */
using System;
using System.IO;
using PELSANIA.TorreVan.PPC.PPCApp;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Where the program keeps its data on this machine: the storage cards are the sub-folders of
    /// the folder PPC_STORAGECARDS names, and the data root is an absolute local path, in main
    /// memory or on the chosen card.
    /// </summary>
    public class PlatformTests : IDisposable
    {
        private readonly string strCards = Path.Combine(Path.GetTempPath(), "PlatformTests_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// May be null when the variable was unset; setting null back in Dispose removes the
        /// variable again.
        /// </summary>
        private readonly string strOldCards = Environment.GetEnvironmentVariable(StorageCard.STORAGECARDS_VARIABLE);
        private readonly string strOldLocation = Config.gvarStorageLocation;
        private readonly string strOldCardPath = Config.gvarStorageCardPath;

        public PlatformTests()
        {
            Directory.CreateDirectory(Path.Combine(strCards, "SD Card"));
            Environment.SetEnvironmentVariable(StorageCard.STORAGECARDS_VARIABLE, strCards);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(StorageCard.STORAGECARDS_VARIABLE, strOldCards);
            Config.gvarStorageLocation = strOldLocation;
            Config.gvarStorageCardPath = strOldCardPath;
            Directory.Delete(strCards, true);
        }

        [Fact]
        public void StorageCardIsFoundByItsFolderNameAndAnAbsentOneIsMissed()
        {
            // The lowercase name still finds the "SD Card" folder, so the lookup ignores case.
            Assert.True(UIUtil.StorageCardExists("sd card"));
            Assert.Equal(Path.Combine(strCards, "SD Card"), UIUtil.StorageCardPath("SD Card"));
            Assert.False(UIUtil.StorageCardExists("USB Disk"));
            Assert.Equal(string.Empty, UIUtil.StorageCardPath("USB Disk"));
        }

        [Fact]
        public void MainMemoryPathsAreAbsoluteUnderTheRootOfTheProgramsDisk()
        {
            Config.gvarStorageLocation = "Main Memory";
            string strProgramFolder = Path.GetDirectoryName(typeof(UIUtil).Assembly.Location);

            // For main memory the location is the root of the program's drive, which already ends
            // in a separator, so FileName simply appends the relative path; resources still come
            // from the program folder.
            Assert.Equal(Path.GetPathRoot(strProgramFolder), UIUtil.Location);
            Assert.Equal(UIUtil.Location + "ABSXML_EU", UIUtil.FileName("ABSXML_EU"));
            Assert.Equal(strProgramFolder, UIUtil.ResourceLocation);
        }

        [Fact]
        public void CardPathsAreUnderTheChosenCard()
        {
            Config.gvarStorageLocation = "SD Card";
            Config.gvarStorageCardPath = UIUtil.StorageCardPath(Config.gvarStorageLocation);

            // A card location is the card folder plus a trailing backslash, and FileName keeps the
            // backslashes of the relative path.
            Assert.Equal(Path.Combine(strCards, "SD Card") + "\\", UIUtil.Location);
            Assert.Equal(Path.Combine(strCards, "SD Card") + "\\ABSXML_EU\\Export", UIUtil.FileName("ABSXML_EU\\Export"));
        }
    }
}
