// Stands in for the device's StorageCard class, which lists the storage cards plugged into a
// Windows CE handheld and tells the free space on one. On this machine the cards are the
// sub-folders of the folder that the environment variable PPC_STORAGECARDS names; with the
// variable unset, or naming a missing or empty folder, there is no card.
using System;
using System.IO;

namespace PELSANIA.TorreVan.PPC.PPCApp
{
    public class StorageCard
    {
        public const string STORAGECARDS_VARIABLE = "PPC_STORAGECARDS";

        public class DiskFreeSpace
        {
            public long FreeBytesAvailable;
        }

        /// <summary>
        /// Full paths of the cards, or null when there is none.
        /// </summary>
        public string[] GetStorageCardFullName()
        {
            string strCardsFolder = Environment.GetEnvironmentVariable(STORAGECARDS_VARIABLE);
            if (strCardsFolder == null || strCardsFolder.Trim().Length == 0)
                return null;
            strCardsFolder = Path.GetFullPath(strCardsFolder.Trim());
            if (!Directory.Exists(strCardsFolder))
                return null;
            string[] arrCards = Directory.GetDirectories(strCardsFolder);
            if (arrCards.Length == 0)
                return null;
            Array.Sort(arrCards, StringComparer.Ordinal);
            return arrCards;
        }

        /// <summary>
        /// Free bytes on the disk that holds strPath: the mounted drive whose root is the longest
        /// start of the path. A blank path is main memory, the disk that holds the program, as
        /// the device takes it (Settings passes the card path of "Main Memory", which is "").
        /// </summary>
        public static DiskFreeSpace GetDiskFreeSpace(string strPath)
        {
            string strFullPath = Path.GetFullPath(strPath.Length == 0 ? AppDomain.CurrentDomain.BaseDirectory : strPath);
            DriveInfo objDrive = null;
            foreach (DriveInfo objCandidate in DriveInfo.GetDrives())
            {
                string strRoot = objCandidate.RootDirectory.FullName;
                if (strFullPath.StartsWith(strRoot, StringComparison.OrdinalIgnoreCase)
                    && (objDrive == null || strRoot.Length > objDrive.RootDirectory.FullName.Length))
                    objDrive = objCandidate;
            }
            if (objDrive == null)
                objDrive = new DriveInfo(Path.GetPathRoot(strFullPath));
            DiskFreeSpace objSpace = new DiskFreeSpace();
            objSpace.FreeBytesAvailable = objDrive.AvailableFreeSpace;
            return objSpace;
        }
    }
}
