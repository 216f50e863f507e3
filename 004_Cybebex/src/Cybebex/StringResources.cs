/*
 * Keeps the app's localized UI text in the shared StringRes.strings dictionary and answers lookups
 * from it. LoadCurrentResource builds the dictionary from a strings.xml file in isolated storage,
 * then calls LoadLocalStrings. LoadLocalStrings fetches texts from a web service when the
 * "registrationerror" key is absent, then fills any still-missing registration keys with English
 * defaults. LocalizedString reads the dictionary, while PhonebookString ignores it and picks a
 * hardcoded word by UI language.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Xml;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using IsolatedStorageFileStream = Cybebex.MIsolatedStorageFileStream;

namespace Cybebex {
	public static class StringResources {
		// Localizable resources

		public static string LocalizedString(string key, string value) {
			// A null key gives "?". If the dictionary is missing or lacks the key, the key itself
			// is returned, so untranslated entries show their key names.
			if (key != null) {
				if (StringRes.strings != null && StringRes.strings.ContainsKey (key))
					return StringRes.strings [key];
				return key;
			}
			return "?";
		}

		public static string PhonebookString {
			get {
				// The word comes from the UI culture's two-letter code alone. For example, "sv"
				// gives "Telefonboken", and any unlisted code, "en" included, gives "Phonebook".
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName) {
				case "da": return "Telefonbog";
				case "nl": return "Telefoonboek";
				case "fi": return "Puhelinluettelo";
				case "fr": return "Annuaire mobiles";
				case "de": return "Telefonbuch";
				case "no": return "Telefonboken";
				case "it": return "Elenco telefonico";
				case "es": return "Directorio telefónico";
				case "sv": return "Telefonboken";
				case "pt": return "Lista telefônica";
				case "ru": return "Телефонная книга";
				default: return "Phonebook";
				}
			}
		}

		public static bool LoadCurrentResource() {
			var locale = CultureInfo.CurrentUICulture;
			// For a "de" culture the path is conf/values-de/strings.xml. When that file does not
			// exist, the language-neutral base file is read instead.
			string uiString = "conf/values-" + locale.TwoLetterISOLanguageName + "/strings.xml";
			string baseString = "conf/values/strings.xml";
			if (!AppSettings.isoStorage.FileExists (uiString)) {
				uiString = baseString;
			}

			IsolatedStorageFileStream rs = AppSettings.isoStorage.OpenFile (uiString, FileMode.Open);
			var reader = XmlReader.Create (rs);
			IDictionary<string, string> d = new Dictionary<string, string> ();
			while (reader.Read()) {
				// The key is the element's first attribute, so attribute order matters. The value
				// is the inner XML, so any markup inside an entry stays in the text. When a key
				// repeats, the later element wins.
				if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals ("string")) {
					var sKey = reader.GetAttribute(0);
					string sValue;
					try {
						sValue = reader.ReadInnerXml();
					} catch (Exception) {
						sValue = "[Failed parsing " + sKey + "]";
					}
					if (!d.ContainsKey (sKey))
						d.Add (sKey, sValue);
					else
						d [sKey] = sValue;
				}
			}
			// The new dictionary replaces any earlier one before LoadLocalStrings runs. Server
			// texts and defaults are therefore merged on top of this file's values.
			StringRes.strings = d;
			LoadLocalStrings ();
			// The file stream stays open until after the merge and the network fetch, and is
			// closed only then.
			if (rs!=null)
				rs.Close();
			return true;
		} // End of LoadCurrentResource

		public static void LoadLocalStrings() {
			Logging.WriteLogEntry("Stringresources LoadLocalStrings", 0, true);
			// Creates an empty dictionary so this method also works when no strings file has been
			// loaded first.
			if (StringRes.strings == null)
				StringRes.strings = new Dictionary<string, string>();

			// "registrationerror" serves as the sign that server texts are already present. It is
			// also the last default added below, so once this method has run, later calls do not
			// query the server again for the same dictionary.
			if (!StringRes.strings.ContainsKey("registrationerror")) { 
				LoadTextsFromCybebex();
			}

			// Each default is added only when its key is missing, so values from the file or the
			// server take precedence. The defaults are English whatever the culture.
			if (!StringRes.strings.ContainsKey("genregister")) 
				StringRes.strings.Add("genregister", "genregister");

			if (!StringRes.strings.ContainsKey("genphonebook")) 
				StringRes.strings.Add("genphonebook", "Phonebook");

			if (!StringRes.strings.ContainsKey("registerinfo")) 
				StringRes.strings.Add("registerinfo", "Insert the code and password that you have received from your reseller/IT-Administrator");

			if (!StringRes.strings.ContainsKey("registerinfo2")) 
				StringRes.strings.Add("registerinfo2","Insert the installation id  that you have received from your reseller/IT-Administrator and your personal data");
			
			if (!StringRes.strings.ContainsKey("demodownload")) 
				StringRes.strings.Add("demodownload","Code");
			
			if (!StringRes.strings.ContainsKey("gencode")) 
				StringRes.strings.Add("gencode","Code");
			
			if (!StringRes.strings.ContainsKey("mexlockedpw")) 
				StringRes.strings.Add("mexlockedpw","Password");
			
			if (!StringRes.strings.ContainsKey("gendefaultcancel")) 
				StringRes.strings.Add("gendefaultcancel","Cancel");
			
			if (!StringRes.strings.ContainsKey("registerinstallid")) 
				StringRes.strings.Add("registerinstallid","Code");
			
			if (!StringRes.strings.ContainsKey("registeremail")) 
				StringRes.strings.Add("registeremail","Email");
			
			if (!StringRes.strings.ContainsKey("registermobilenumber")) 
				StringRes.strings.Add("registermobilenumber","Mobile nr.");
			
			if (!StringRes.strings.ContainsKey("registername")) 
				StringRes.strings.Add("registername","Name");
			
			if (!StringRes.strings.ContainsKey("registeropvm")) 
				StringRes.strings.Add("registeropvm","Voicemail");
			
			if (!StringRes.strings.ContainsKey("registertitle")) 
				StringRes.strings.Add("registertitle","Title");

			if (!StringRes.strings.ContainsKey("genverify")) 
				StringRes.strings.Add("genverify","Verify");

			if (!StringRes.strings.ContainsKey("verifycodedesc")) 
				StringRes.strings.Add("verifycodedesc","Input the code that you have recievied from your reseller to continue registration");

			if (!StringRes.strings.ContainsKey("invalidcodereg")) 
				StringRes.strings.Add("invalidcodereg","Invalid Code");

			if (!StringRes.strings.ContainsKey("registrationerror")) 
				StringRes.strings.Add("registrationerror","Registration error");
		} // End of LoadLocalStrings


		public static bool LoadTextsFromCybebex() {
			bool bOldFileOK = false;
			// A second request is made only when the first returns false, after an exception or
			// when no new key was added. The result of that second request is then returned.
			if (doLoadTextsFromCybebex ()==false) {
				bOldFileOK = doLoadTextsFromCybebex ( );
			}
			else {
				bOldFileOK = true;
			}
			return bOldFileOK;
		}

		public static bool doLoadTextsFromCybebex() {
			bool bOldFileOK = false;
			try {
				Logging.WriteLogEntry("Stringresources doLoadTextsFromCybebex", 0, true);

				var currentCultureInfo = CultureInfo.CurrentUICulture;
				string iso = currentCultureInfo.TwoLetterISOLanguageName;

				TeltaLix.MobComm.ArrayOfStringLang logins = new TeltaLix.MobComm.ArrayOfStringLang();
				// The request carries the UI language's two-letter code and asks for the initial
				// text set only.
				var sUrl = "https://www.texts-service.example/helpers/gettextfilesxml.php?iso=" + iso + "&onlyinitial=1";
				Logging.WriteLogEntry("Stringresources doLoadTextsFromCybebex sUrl " + sUrl, 0, true);

				var wrGETURL = WebRequest.Create (sUrl);
				Logging.WriteLogEntry("Stringresources wrGETURL.GetResponse " + sUrl, 0, true);

				var wr = wrGETURL.GetResponse ();
				Logging.WriteLogEntry("Stringresources wr.GetResponseStream " + sUrl, 0, true);

				var oResponseStream = wr.GetResponseStream ();
				Logging.WriteLogEntry("Stringresources new StreamReader " + sUrl, 0, true);

				var oStreamReader = new StreamReader (oResponseStream, Encoding.UTF8);
				Logging.WriteLogEntry("Stringresources reader.ReadToEnd() " + sUrl, 0, true);

				var xmlStr = oStreamReader.ReadToEnd ();
				Logging.WriteLogEntry("Stringresources XmlSerializer xs " + sUrl, 0, true);

				// The whole response body is read into a string first, then deserialized into the
				// ArrayOfStringLang type. The result is also kept in the shared
				// TeltaLix.MobComm.langs field.
				XmlSerializer xs = CachingXmlSerializerFactory.Create (logins.GetType ());
				StringReader stringReader = new StringReader (xmlStr);
				Logging.WriteLogEntry("Stringresources Deserialize  " + sUrl, 0, true);

				TeltaLix.MobComm.langs = (TeltaLix.MobComm.ArrayOfStringLang)xs.Deserialize (stringReader);
				// Entries without a StringKvp list are skipped.
				foreach (TeltaLix.MobComm.StringLang oStringLang in TeltaLix.MobComm.langs.StringLang) {
					if (oStringLang.StringKvp != null) {
						foreach (TeltaLix.MobComm.StringKvp oStringKvp in oStringLang.StringKvp) {
							// Server values overwrite existing entries, including those read from
							// strings.xml.
							if (StringRes.strings.ContainsKey(oStringKvp.name)) {
								StringRes.strings[oStringKvp.name] = oStringKvp.value;
							} else {
								// Only keys not already present set the success flag; overwriting
								// existing keys alone leaves the result false, which makes
								// LoadTextsFromCybebex request the texts a second time.
								StringRes.strings.Add(oStringKvp.name, oStringKvp.value);
								bOldFileOK = true;
							}
						}
					}
				} // End of foreach (StringLang oStringLang in TeltaLix.MobComm.langs.StringLang) {
				Logging.WriteLogEntry("Stringresources foreach done  " + sUrl, 0, true);

				// The reader, the response and its stream are closed only after every entry has
				// been merged.
				if (stringReader != null) {
					stringReader.Close ();
					stringReader.Dispose ();
					stringReader = null;
				}

				if (wr != null) {
					wr.Close ();
					wr.Dispose ();
				}
				
				if (oResponseStream != null) { 
					oResponseStream.Close ();
					oResponseStream.Dispose ();
				}
				
				if (oStreamReader!=null) {
					oStreamReader.Close();
					oStreamReader.Dispose();
				}
				if (wrGETURL != null) {
					wrGETURL = null;
				}
	            xmlStr = null;
				Logging.WriteLogEntry("Stringresources done", 0, true);
			} catch (WebException we) {
				Logging.WriteLogEntry(we, "LoadtextFromCybebex", 0, true);
			
				return false;
			} catch (Exception e) {
				Logging.WriteLogEntry(e, "LoadtextFromCybebex", 0, true);

				return false;
			}
			return bOldFileOK;
		} // End of LoadTextFromCybebex

	} // End of static class StringResources
}
