/*
 * Isolated-storage file stream whose second constructor opens the path inside the store held in an
 * MIsolatedStorageFile's field f.
 */
using System.IO;
using System.IO.IsolatedStorage;


namespace Cybebex
{
	public class MIsolatedStorageFileStream : IsolatedStorageFileStream
	{
		public MIsolatedStorageFileStream(string path, FileMode fm) : base(path, fm)
		{
		}

		public MIsolatedStorageFileStream(string path, FileMode fm, MIsolatedStorageFile f) : base(path, fm, f.f)
		{
		}

	}
}
