/*
 * Static pass-throughs to System.Environment for special folder paths, setting a variable and the
 * newline string.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;

namespace Cybebex
{
	public class MSEnvironment
	{
		public static string GetFolderPath(System.Environment.SpecialFolder sf)
		{
			return System.Environment.GetFolderPath(sf);
		}

        /// <summary>
        /// The two-argument form changes the variable for the current process only; a null value
        /// removes it.
        /// </summary>
        public static void SetEnvironmentVariable(string s, string val)
        {
            System.Environment.SetEnvironmentVariable(s, val);
        }

        public static string NewLine
        {
            get
            {
                return System.Environment.NewLine;
            }
        }
    }
}
