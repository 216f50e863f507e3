/*
 * Static pass-through layer over System.IO.File: every method except GetBytes forwards its
 * arguments to the matching File call and returns its result unchanged, so File's exceptions reach
 * the caller. GetBytes instead reads a whole file into an array and reports any failure as null
 * rather than throwing.
 */
using System;
using System.IO;

namespace Cybebex
{
	public static class MFile
	{
		public static Stream OpenRead(string p)
		{
			return File.OpenRead(p);
		}

		public static void WriteAllText(string p, string t)
		{
			File.WriteAllText(p, t);
		}

		public static void WriteAllLines(string p, string[] t)
		{
			File.WriteAllLines(p, t);
		}
	
		public static string ReadAllText(string p)
		{
			return File.ReadAllText(p);
		}

        public static byte[] ReadAllBytes(string p)
        {
            return File.ReadAllBytes(p);
        }

        public static void WriteAllBytes(string path, byte[] bytes)
        {
            File.WriteAllBytes(path, bytes);
        }

		public static bool Exists(string path)
		{
			return File.Exists(path);
		}

		public static void Delete(string f)
		{
			File.Delete(f);	
		}

		public static StreamWriter AppendText(string s)
		{
			return System.IO.File.AppendText(s);
		}

		public static void Move(string source, string dest)
		{
			File.Move(source, dest);
		}

		public static Stream Create(string source)
		{
			return File.Create(source);
		}

        //Convert File to byte array.
        public static byte[] GetBytes(string path)
        {
            // Any exception, such as a missing file or denied access, is caught and turned into
            // null, so callers must test for null instead of catching.
            try
            {
                byte[] fileBytes;
                FileStream fileStream = null;

                // Use FileStream object to read the file into a byte array.
                fileStream = File.OpenRead(path);
                // The array is sized from the stream length, so a 10-byte file gives a 10-element
                // array, which the single Read below fills.
                fileBytes = new byte[fileStream.Length];

                // Close and clean up the FileStream object.
                fileStream.Read(fileBytes, 0, Convert.ToInt32(fileStream.Length));
                fileStream.Close();
                return fileBytes;
            }
            catch (Exception) // Error
            {
                return null;
            }
        }
    }
}
