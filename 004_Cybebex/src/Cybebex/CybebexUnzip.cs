using System;
using System.IO;
using System.IO.IsolatedStorage;

using Java.Util.Zip;

namespace Cybebex
{
    public static class CybebexUnzip
    {
        /// <summary>
        /// Returns false if extraction fails; failures are logged. Both storage locks are held for the whole
        /// extraction.
        /// </summary>
        public static bool UnZip(string outputDirectory, string file)
        {
            Logging.WriteLogEntry("CybebexUnzip UnZip", 0, true);

            // The locks are taken in this order and released after the catch. Other code holding
            // both must take them in the same order, or the two can deadlock.
            AppSettings.isostorage_mre.WaitOne();
            AppSettings.isostorage_mre.Reset();
            AppSettings.settingssave_mre.WaitOne();
            AppSettings.settingssave_mre.Reset();
            bool succeeded = true;
            try
            {
                using (MIsolatedStorageFile isoStore = MIsolatedStorageFile.GetUserStoreForApplication())
                {
                    using (ZipInputStream zipInputStream = new ZipInputStream(isoStore.OpenFile(file, FileMode.Open)))
                    {
                        ZipEntry zipEntry;
                        while ((zipEntry = zipInputStream.NextEntry) != null)
                        {
                            // Entries that are rooted, contain ':' or climb above the store are
                            // skipped.
                            if (!StaysInsideStore(zipEntry.Name))
                            {
                                Logging.WriteLogEntry("CybebexUnzip UnZip skipped entry " + zipEntry.Name, 0, true);
                                continue;
                            }
                            if (zipEntry.IsDirectory) isoStore.CreateDirectory(zipEntry.Name);
                            else
                            {
                                // Empty names pass the path check and are dropped here.
                                if (zipEntry.Name.Length > 0)
                                {
                                    using (MIsolatedStorageFileStream streamWriter = isoStore.CreateFile(zipEntry.Name))
                                    {
                                        int size = 2048;
                                        byte[] data = new byte[2048];
                                        // Read returns data from the current entry only and a
                                        // non-positive count at the end of the entry, which ends
                                        // this loop.
                                        while ((size = zipInputStream.Read(data, 0, data.Length)) > 0)
                                            streamWriter.Write(data, 0, size);
                                        data = null;
                                    }
                                }
                            }
                        }
                        if (zipEntry != null) zipEntry.Dispose();
                    }
                }
            }
            catch (Exception error)
            {
                Logging.WriteLogEntry(error, "CybebexUnzip.Unzip", 0, true);
                succeeded = false;
            }
            AppSettings.isostorage_mre.Set();
            AppSettings.settingssave_mre.Set();
            Logging.WriteLogEntry("CybebexUnzip UnZip done", 0, true);
            return succeeded;
        }

        /// <summary>
        /// Rejects the name as soon as ".." climbs above the start, splitting on both '/' and '\'.
        /// "a/../b" is accepted; "../x" and "a/../../b" are rejected.
        /// </summary>
        private static bool StaysInsideStore(string name)
        {
            if (string.IsNullOrEmpty(name)) return true;
            if (Path.IsPathRooted(name) || name.Contains(":")) return false;
            int depth = 0;
            foreach (string part in name.Split('/', '\\'))
            {
                if (part == "..")
                {
                    if (--depth < 0) return false;
                }
                else if (part.Length > 0 && part != ".")
                {
                    depth++;
                }
            }
            return true;
        }
    }
}
