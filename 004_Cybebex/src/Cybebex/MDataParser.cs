/*
 * Turns a compact marker string into form fields and joins them into a key=value query string, and
 * keeps shared caches of XmlSerializer instances. GetPostEncoded fills a fresh PostSubmitter
 * through AddFormData, which walks the string one character at a time and writes into
 * post.PostItems. GetPostEncoded then joins the items with EncodeAndAddItem. AddFormData calls
 * UpdatePostvar to append to a field name that already exists instead of adding it twice. The
 * serializer factory's two dictionaries are static, shared by all callers and guarded by one lock.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Cybebex
{
    public static class CachingXmlSerializerFactory
    {
        /// <summary>
        /// Serializers built with a root attribute go in Cache and those built from the type alone
        /// go in Cache2, so the two overloads never share entries. The Cache key is the type's full
        /// name plus the root element name, e.g. "Ns.Order:Order".
        /// </summary>
        static readonly Dictionary<string, System.Xml.Serialization.XmlSerializer> Cache = new Dictionary<string, System.Xml.Serialization.XmlSerializer>();
		static readonly Dictionary<string, System.Xml.Serialization.XmlSerializer> Cache2 = new Dictionary<string, System.Xml.Serialization.XmlSerializer>();
		static readonly object SyncRoot = new object();
		public static System.Xml.Serialization.XmlSerializer Create(Type type, XmlRootAttribute root)
        {
            if (type == null)
                throw new ArgumentNullException("type");
            if (root == null)
                throw new ArgumentNullException("root");

            var key = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}:{1}", type, root.ElementName);

            // The lock makes the check and the Add one step, so two threads asking for the same
            // new key cannot both Add it, which would throw for a duplicate key.
            lock (CachingXmlSerializerFactory.SyncRoot)
            {
                if (!CachingXmlSerializerFactory.Cache.ContainsKey(key))
                    CachingXmlSerializerFactory.Cache.Add(key,
                        new System.Xml.Serialization.XmlSerializer(type, root));
            }

            return CachingXmlSerializerFactory.Cache[key];
        }

        public static System.Xml.Serialization.XmlSerializer Create<T>(XmlRootAttribute root)
        {
            return Create(typeof(T), root);
        }

        public static System.Xml.Serialization.XmlSerializer Create<T>()
        {
            return Create(typeof(T));
        }
        public static System.Xml.Serialization.XmlSerializer Create<T>(string defaultNamespace)
        {
            return Create(typeof(T), defaultNamespace);
        }
		public static System.Xml.Serialization.XmlSerializer Create(Type type)
		{
			var key = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", type);

			lock (CachingXmlSerializerFactory.SyncRoot)
			{
				if (!CachingXmlSerializerFactory.Cache2.ContainsKey(key))
					CachingXmlSerializerFactory.Cache2.Add(key,
						new System.Xml.Serialization.XmlSerializer(type));
			}

			return CachingXmlSerializerFactory.Cache2[key];
		}
		/// <summary>
		/// Unlike the other overloads, this one builds a new serializer on every call and stores
		/// nothing.
		/// </summary>
		public static System.Xml.Serialization.XmlSerializer Create(Type type, string defaultNamespace)
		{
			return new System.Xml.Serialization.XmlSerializer(type, defaultNamespace);
		}
	}
    public class CybebexParser
    {

        /// <summary>
        /// Each '*' starts a field name and ':' switches from name to value. '#', a later '*' or
        /// the end of the string stores the field. '%' and '{' start a configuration key or a
        /// StringRes key, ended by ';', and the looked-up text becomes the value of the current
        /// name. Text after '_' is collected and dropped. Every other character goes to each buffer
        /// whose flag is on.
        /// </summary>
        public static void AddFormData(string data, PostSubmitter post)
        {
            string varname = "";
            string unused = "";
            string strname = "";
            string postname = "";
            string postvalue = "";
            bool flgreplaceconfvar = false;
            bool flgreplaceunused = false;
            bool flgreplacestrings = false;
            bool flgpostname = false;
            bool flgpostvalue = false;
            // Trace for "*a:1#*b:%K;": '*' opens name a, ':' and '1' fill value 1, and '#' stores
            // a=1. The next '*' clears both buffers and b is read. ':' opens a value, '%' closes
            // it and K goes to varname. ';' then stores b with ConfClass.GetConfString("K").
            for (int index = 0, len = data.Length; index < len; ++index)
            {
                char xproba = data[index];

                switch (xproba)
                {

                    case '%':

                        flgreplaceconfvar = true;
                        flgpostvalue = false;
                        break;
                    // A '*' that arrives while a value is still open stores that field through
                    // PostItems.Add, without the merge that '#' does for an existing name.
                    case '*':
                        if (flgpostvalue)
                        {
                            post.PostItems.Add(postname, postvalue);
                        }
                        postname = "";
                        postvalue = "";
                        flgpostvalue = false;
                        flgpostname = true;
                        break;
                    case '_':
                        flgreplaceunused = true;
                        flgpostvalue = false;
                        break;
                    case '{':

                        flgreplacestrings = true;
                        flgpostvalue = false;
                        break;

                    // postname is not cleared here, so a lookup after ';' still targets the last
                    // field name; only the three lookup buffers are reset.
                    case ';':
                        if (flgreplaceconfvar)
                        {
                            // A repeated name merges instead of adding: an existing "x" and a
                            // config value "y" become "x.y".
                            if (post.PostItems.ContainsKey(postname))
                            {
                                UpdatePostvar(post.PostItems, postname, ConfClass.GetConfString(varname), ".");
                            }
                            else
                            {
                                post.PostItems.Add(postname, ConfClass.GetConfString(varname));
                            }
                            flgreplaceconfvar = false;
                        }
                        if (flgreplacestrings)
                        {
                            // StringRes entries always go through Add, without the merge used for
                            // config values.
                            post.PostItems.Add(postname, StringRes.strings[strname]);
                            flgreplacestrings = false;
                        }
                        if (flgreplaceunused)
                        {
                            flgreplaceunused = false;
                        }

                        varname = "";
                        unused = "";
                        strname = "";
                        break;
                    // '#' stores the current value but leaves postname and postvalue set; the next
                    // '*' clears them.
                    case '#':
                        if (post.PostItems.ContainsKey(postname))
                        {
                            UpdatePostvar(post.PostItems, postname, postvalue, ".");
                        }
                        else
                        {
                            post.PostItems.Add(postname, postvalue);
                        }
                        flgpostvalue = false;
                        break;
                    case ':':
                        flgpostname = false;
                        flgpostvalue = true;
                        break;
                    default:
                        {
                            // '%', '_' and '{' do not clear flgpostname, so lookup text written
                            // before any ':' also lands in the field name, e.g. "*x%K;" gives the
                            // name "xK".
                            if (flgreplaceconfvar)
                            {
                                varname += data[index];
                            }
                            if (flgreplaceunused)
                            {
                                unused += data[index];
                            }
                            if (flgreplacestrings)
                            {
                                strname += data[index];
                            }
                            if (flgpostname)
                            {
                                postname += data[index];
                            }

                            if (flgpostvalue)
                            {
                                postvalue += data[index];
                            }
                            break;
                        }
                }


            }
            // A value still open when the string ends is stored, so "*a:1" on its own gives a=1.
            if (flgpostvalue == true)
            {
                post.PostItems.Add(postname, postvalue);
            }
        }
        /// <summary>
        /// Returns "" when the string yields no fields. Items a→1 and b→2 give "a=1&amp;b=2", in
        /// the dictionary's key order, with keys and values appended unchanged.
        /// </summary>
        public static string GetPostEncoded(string indata)
        {
            PostSubmitter post = new PostSubmitter();

            AddFormData(indata, post);

            var contentData = new StringBuilder();

            foreach (var key in post.PostItems.Keys)
            {
                EncodeAndAddItem(ref contentData, key, post.PostItems[key]);
            }
            string rt = contentData.ToString();
			post = null;

            return rt;
        }

        /// <summary>
        /// Expects postvarname to be present, since the dictionary indexer throws
        /// KeyNotFoundException otherwise; AddFormData checks ContainsKey first. A blank or
        /// whitespace-only old value is replaced, so "  " plus "7" gives "7", while "3" plus "7"
        /// with "." gives "3.7".
        /// </summary>
        public static bool UpdatePostvar(Dictionary<string, string> postitem, string postvarname, string confvalue, string separator)
        {
            bool rt = false;
            string newpostvarvalue = "";
			string postvarvalue = postitem[postvarname];

                if (postvarvalue.Trim().Length > 0)
                {
                    newpostvarvalue = postvarvalue + separator + confvalue;
                }
                else
                {
                    newpostvarvalue = confvalue;
                }

            postitem[postvarname] = newpostvarvalue;



            return rt;
        }
        /// <summary>
        /// baseRequest is passed by ref so a null builder can be replaced with a new one that the
        /// caller then sees. '&amp;' is written only before the second and later pairs.
        /// </summary>
        public static void EncodeAndAddItem(ref StringBuilder baseRequest, string key, string dataItem)
        {
			
            if (baseRequest == null)
            {
                baseRequest = new StringBuilder();
            }
            if (baseRequest.Length != 0)
            {
                baseRequest.Append("&");
            }

            baseRequest.Append(key);
            baseRequest.Append("=");
            baseRequest.Append(dataItem);
        }
    }
}
