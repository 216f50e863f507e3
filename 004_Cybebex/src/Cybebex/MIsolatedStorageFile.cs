/*
 * Wraps the per-user, per-application isolated store opened in the constructor and forwards file
 * and directory calls to it through the public field f. CreateFile and OpenFile pass the wrapper
 * itself to MIsolatedStorageFileStream, whose constructor reads f, so their streams live in this
 * same store.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;

namespace Cybebex
{
	public class MIsolatedStorageFile : IDisposable
	{
        public IsolatedStorageFile f;

		public MIsolatedStorageFile()
		{
			f = IsolatedStorageFile.GetUserStoreForApplication();
		}

        /// <summary>
        /// A null or empty pattern becomes "*", so GetFileNames() lists every file at the store
        /// root.
        /// </summary>
        public string[] GetFileNames(string searchpattern = "")
        {
            return f.GetFileNames(string.IsNullOrEmpty(searchpattern) ? "*" : searchpattern);
        }

		public bool FileExists(string path)
		{
			return f.FileExists(path);
		}

		public void Dispose ()
		{
			f.Dispose ();
		}

        /// <summary>
        /// Reached through a using block or an IDisposable reference: the store is closed first,
        /// then this.Dispose() binds to the public Dispose above and disposes it.
        /// </summary>
        void IDisposable.Dispose()
        {
            Close();
            this.Dispose();
        }

        public void Close()
        {
            if (f != null)
                f.Close();
        }


		public void DeleteFile(string path)
		{
			f.DeleteFile(path);
		}

		public void CreateDirectory(string path)
		{
			f.CreateDirectory(path);
		}

		public bool DirectoryExists(string path)
		{
			return f.DirectoryExists(path);
		}


		/// <summary>
		/// Opens inside the wrapped store in f, the store the other members use.
		/// </summary>
		public MIsolatedStorageFileStream CreateFile(string path)
		{
            MIsolatedStorageFileStream ifs = new MIsolatedStorageFileStream(path, FileMode.Create, this);


			return ifs;
		}

		/// <summary>
		/// The default FileMode.Open means a missing path throws instead of creating a file.
		/// </summary>
		public MIsolatedStorageFileStream OpenFile(string path, FileMode fm = FileMode.Open)
		{
            MIsolatedStorageFileStream ifs = new MIsolatedStorageFileStream(path, fm, this);


			return ifs;
		}

		public static MIsolatedStorageFile GetUserStoreForApplication()
		{
			return new MIsolatedStorageFile();
		}

	}
}
