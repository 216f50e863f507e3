using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using TeltaLix;
using GartaTec;
using static TeltaLix.MobComm;

namespace Cybebex
{
	/// <summary>
	/// The app's stored data, in the device's isolated storage:
	/// conf/settings.xml is the settings file of the downloaded configuration (unpacked there with
	/// conf/menu.xml and conf/values*/strings.xml); settings/settings.xml holds the settings as the
	/// app keeps them. Both are &lt;config&gt; documents of &lt;confvalue name="" value=""/&gt;
	/// elements (mconfig). The other files in settings/ hold the app's data as XML;
	/// attachments are files in the attachment directory.
	/// </summary>
	public static class AppSettings
	{
		public const string ConfigSettingsFile = "conf/settings.xml";
		const string SettingsDir = "settings";
		const string SettingsFile = "settings/settings.xml";
		const string MessagesFile = "settings/messages.xml";
		const string ConversationsFile = "settings/conversations.xml";
		const string StatusesFile = "settings/statuses.xml";
		const string MyStatusFile = "settings/mystatus.xml";
		const string LocalCallLogFile = "settings/calllog.xml";
		const string MissedCallsFile = "settings/missedcalls.xml";
		const string PTTSessionsFile = "settings/pttsessions.xml";
		const string MapGeoDataFile = "settings/mapgeodata.json";
		const string ResellerPicFile = "settings/resellerpic";

		/// <summary>
		/// The configuration values by name.
		/// </summary>
		public static Dictionary<string, string> Settings;
		/// <summary>
		/// The values in use before a configuration update; ReloadAppSettings keeps the user's
		/// own ones (ConfClass.AlwaysOverWrite) and those the new configuration lacks.
		/// </summary>
		public static Dictionary<string, string> oldSettings;
		public static int Osversion = MobComm.Osversion.Android;

		/// <summary>
		/// Held while files of the store are replaced (the configuration is unpacked).
		/// </summary>
		public static ManualResetEvent isostorage_mre = new ManualResetEvent(true);
		/// <summary>
		/// Held while the settings are written.
		/// </summary>
		public static ManualResetEvent settingssave_mre = new ManualResetEvent(true);

		static MIsolatedStorageFile _isoStorage;
		static readonly object sync = new object();

		public static MIsolatedStorageFile isoStorage {
			get {
				lock (sync) {
					if (_isoStorage == null)
						_isoStorage = MIsolatedStorageFile.GetUserStoreForApplication();
					return _isoStorage;
				}
			}
		}

		#region settings

		public static void VerifySettingsDir(int osversion)
		{
			if (!isoStorage.DirectoryExists(SettingsDir))
				isoStorage.CreateDirectory(SettingsDir);
		}

		/// <summary>
		/// Reads the settings: those of the downloaded configuration, or the stored ones when no
		/// configuration is unpacked. With keep (the settings in use before), the user's own
		/// values and the values the configuration lacks are kept. The result is stored.
		/// </summary>
		public static bool ReloadAppSettings(int osversion, ref string errmsg, Dictionary<string, string> keep)
		{
			Dictionary<string, string> read = ReadSettingsFile(ConfigSettingsFile, ref errmsg) ?? ReadSettingsFile(SettingsFile, ref errmsg);
			if (read == null) {
				if (string.IsNullOrEmpty(errmsg))
					errmsg = "No settings found";
				return false;
			}
			if (keep != null) {
				foreach (var kv in keep) {
					if (!read.ContainsKey(kv.Key) || ConfClass.AlwaysOverWrite(kv.Key))
						read[kv.Key] = kv.Value;
				}
			}
			Settings = read;
			oldSettings = null;
			StoreSettings(osversion, true);
			return true;
		}

		/// <summary>
		/// Loads the stored settings, when there are any. Returns whether there were.
		/// </summary>
		public static bool LoadStoredSettings()
		{
			var read = ReadStoredSettings();
			if (read == null)
				return false;
			Settings = read;
			return true;
		}

		/// <summary>
		/// The stored settings, or null; the settings in use stay as they are.
		/// </summary>
		public static Dictionary<string, string> ReadStoredSettings()
		{
			string errmsg = string.Empty;
			return ReadSettingsFile(SettingsFile, ref errmsg);
		}

		public static void StoreSettings(int osversion, bool force)
		{
			if (Settings == null)
				return;
			settingssave_mre.WaitOne();
			settingssave_mre.Reset();
			try {
				VerifySettingsDir(osversion);
				var conf = new mconfig();
				var values = new List<configConfvalue>();
				lock (Settings) {
					foreach (var kv in Settings)
						values.Add(new configConfvalue { name = kv.Key, value = kv.Value });
				}
				conf.confvalue = values.ToArray();
				Write(SettingsFile, conf);
			} catch (Exception ex) {
				Logging.WriteLogEntry(ex, "AppSettings.StoreSettings");
			} finally {
				settingssave_mre.Set();
			}
		}

		/// <summary>
		/// Sets one setting and, when save is set, stores the settings.
		/// </summary>
		public static void StoreSetting<T>(string name, T value, ref string errmsg, bool save, bool force)
		{
			try {
				if (Settings == null && !LoadStoredSettings())
					Settings = new Dictionary<string, string>();
				lock (Settings)
					Settings[name] = Convert.ToString(value);
				if (save)
					StoreSettings(Osversion, force);
			} catch (Exception ex) {
				errmsg = ex.Message;
			}
		}

		public static void StoreSettingStringForce(string name, string value, ref string errmsg)
		{
			StoreSetting<string>(name, value, ref errmsg, true, true);
		}

		static Dictionary<string, string> ReadSettingsFile(string file, ref string errmsg)
		{
			try {
				var conf = Read<mconfig>(file);
				if (conf == null)
					return null;
				var dict = new Dictionary<string, string>();
				if (conf.confvalue != null) {
					foreach (var cv in conf.confvalue) {
						if (!string.IsNullOrEmpty(cv.name))
							dict[cv.name] = cv.value ?? "";
					}
				}
				return dict;
			} catch (Exception ex) {
				errmsg = file + ": " + ex.Message;
				return null;
			}
		}

		#endregion

		#region data files

		public static MessageCollection LoadMessages()
		{
			return Load<MessageCollection>(MessagesFile) ?? new MessageCollection();
		}

		public static void SaveMessages(MessageCollection messages)
		{
			if (messages == null)
				return;
			var copy = new MessageCollection();
			copy.AddRange(messages.ToArray());
			Save(MessagesFile, copy);
		}

		public static void DeleteMessages()
		{
			Delete(MessagesFile);
		}

		/// <summary>
		/// The conversations are stored as a list; their keys are their conversation ids.
		/// </summary>
		public static void SaveConversations(ConversationCollection conversations)
		{
			if (conversations != null)
				Save(ConversationsFile, conversations.Values);
		}

		public static void DeleteConversations()
		{
			Delete(ConversationsFile);
		}

		public static UserStatuses LoadStatuses()
		{
			var list = Load<List<UserStatus>>(StatusesFile);
			var statuses = new UserStatuses();
			if (list != null) {
				foreach (var us in list)
					statuses.Add(us, false);
			}
			return statuses;
		}

		public static void SaveStatuses(UserStatuses statuses)
		{
			if (statuses != null)
				Save(StatusesFile, statuses.ToList());
		}

		public static void DeleteColleguesData()
		{
			Delete(StatusesFile);
		}

		public static UserStatus LoadMyStatus()
		{
			return Load<UserStatus>(MyStatusFile);
		}

		public static void SaveMyStatus(UserStatus us)
		{
			if (us != null)
				Save(MyStatusFile, us);
		}

		public static void DeleteMyStatus()
		{
			Delete(MyStatusFile);
		}

		public static ArrayOfCallogItems LoadLocalCallLog()
		{
			return Load<ArrayOfCallogItems>(LocalCallLogFile) ?? new ArrayOfCallogItems();
		}

		public static void SaveLocalCallLog(ArrayOfCallogItems items)
		{
			if (items != null)
				Save(LocalCallLogFile, items);
		}

		public static void DeleteLocalCallLog()
		{
			Delete(LocalCallLogFile);
		}

		public static ArrayOfCallogItems LoadMissedCalls()
		{
			return Load<ArrayOfCallogItems>(MissedCallsFile);
		}

		public static void SaveMissedCalls(ArrayOfCallogItems items, ref string errmsg)
		{
			try {
				if (items == null)
					Delete(MissedCallsFile);
				else
					Write(MissedCallsFile, items);
			} catch (Exception ex) {
				errmsg = ex.Message;
			}
		}

		public static LatestPTTStores LoadPTTSessions()
		{
			return Load<LatestPTTStores>(PTTSessionsFile) ?? new LatestPTTStores();
		}

		public static void SavePTTSessions(LatestPTTStores sessions)
		{
			if (sessions != null)
				Save(PTTSessionsFile, sessions);
		}

		/// <summary>
		/// Map geo data is kept as JSON with its type, whatever type the map helper keeps.
		/// </summary>
		public static dynamic LoadMapGeoData()
		{
			try {
				if (!isoStorage.FileExists(MapGeoDataFile))
					return null;
				using (var reader = new StreamReader(isoStorage.OpenFile(MapGeoDataFile, FileMode.Open)))
					return Newtonsoft.Json.JsonConvert.DeserializeObject(reader.ReadToEnd(), JsonTyped);
			} catch (Exception ex) {
				Logging.WriteLogEntry(ex, "AppSettings.LoadMapGeoData");
				return null;
			}
		}

		public static void SaveMapGeoData(object data)
		{
			if (data == null)
				return;
			try {
				VerifySettingsDir(Osversion);
				using (var writer = new StreamWriter(isoStorage.CreateFile(MapGeoDataFile)))
					writer.Write(Newtonsoft.Json.JsonConvert.SerializeObject(data, JsonTyped));
			} catch (Exception ex) {
				Logging.WriteLogEntry(ex, "AppSettings.SaveMapGeoData");
			}
		}

		public static void DeleteMapGeoData()
		{
			Delete(MapGeoDataFile);
		}

		static readonly Newtonsoft.Json.JsonSerializerSettings JsonTyped = new Newtonsoft.Json.JsonSerializerSettings {
			TypeNameHandling = Newtonsoft.Json.TypeNameHandling.All
		};

		#endregion

		#region attachments and pictures

		/// <summary>
		/// The full path of an attachment: a bare file name lies in the attachment directory.
		/// </summary>
		public static string GetAttachmentUrl(string filename, ref string errmsg)
		{
			if (string.IsNullOrWhiteSpace(filename)) {
				errmsg = "No attachment";
				return string.Empty;
			}
			if (Path.IsPathRooted(filename))
				return filename;
			return Path.Combine(AttachmentDirectory(), filename);
		}

		public static bool AttachmentExists(string filename)
		{
			string errmsg = string.Empty;
			string path = GetAttachmentUrl(filename, ref errmsg);
			return path.Length > 0 && File.Exists(path);
		}

		public static bool GetAttachment(ref byte[] data, string filename, ref string errmsg)
		{
			try {
				string path = GetAttachmentUrl(filename, ref errmsg);
				if (path.Length == 0 || !File.Exists(path)) {
					errmsg = "Attachment not found";
					return false;
				}
				data = File.ReadAllBytes(path);
				return true;
			} catch (Exception ex) {
				errmsg = ex.Message;
				return false;
			}
		}

		/// <summary>
		/// Writes the attachment and gives back its full path in filename.
		/// </summary>
		public static bool SaveToAttachmentDirectory(byte[] data, ref string filename, ref string errmsg)
		{
			try {
				string path = GetAttachmentUrl(filename, ref errmsg);
				if (path.Length == 0 || data == null)
					return false;
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				File.WriteAllBytes(path, data);
				filename = path;
				return true;
			} catch (Exception ex) {
				errmsg = ex.Message;
				return false;
			}
		}

		public static void DeleteAttachmentUrl(string path, ref string errmsg)
		{
			try {
				if (!string.IsNullOrWhiteSpace(path) && File.Exists(path))
					File.Delete(path);
			} catch (Exception ex) {
				errmsg = ex.Message;
			}
		}

		/// <summary>
		/// The reseller picture named in the configuration (a file in conf/), or else the one the
		/// server sent last.
		/// </summary>
		public static bool GetResellerPicConfig(ref byte[] data, string picname, ref string errmsg)
		{
			try {
				foreach (string file in new[] { "conf/" + picname, ResellerPicFile }) {
					if (!string.IsNullOrWhiteSpace(picname) && isoStorage.FileExists(file)) {
						using (var stream = isoStorage.OpenFile(file, FileMode.Open))
						using (var ms = new MemoryStream()) {
							stream.CopyTo(ms);
							data = ms.ToArray();
						}
						return true;
					}
				}
				errmsg = "No reseller picture";
			} catch (Exception ex) {
				errmsg = ex.Message;
			}
			return false;
		}

		public static void SaveResellerPic(byte[] data, ref string errmsg)
		{
			try {
				VerifySettingsDir(Osversion);
				if (data == null) {
					Delete(ResellerPicFile);
					return;
				}
				using (var stream = isoStorage.CreateFile(ResellerPicFile))
					stream.Write(data, 0, data.Length);
			} catch (Exception ex) {
				errmsg = ex.Message;
			}
		}

		static string AttachmentDirectory()
		{
			return AttachmentHelper.attachmentDirectory ?? Path.GetFullPath("attachments");
		}

		#endregion

		#region files

		static T Load<T>(string file) where T : class
		{
			try {
				return Read<T>(file);
			} catch (Exception ex) {
				Logging.WriteLogEntry(ex, "AppSettings.Load " + file);
				return null;
			}
		}

		static T Read<T>(string file) where T : class
		{
			isostorage_mre.WaitOne(10000);
			if (!isoStorage.FileExists(file))
				return null;
			using (var stream = isoStorage.OpenFile(file, FileMode.Open))
				return (T)CachingXmlSerializerFactory.Create(typeof(T)).Deserialize(stream);
		}

		static void Save<T>(string file, T data)
		{
			try {
				Write(file, data);
			} catch (Exception ex) {
				Logging.WriteLogEntry(ex, "AppSettings.Save " + file);
			}
		}

		static void Write<T>(string file, T data)
		{
			VerifySettingsDir(Osversion);
			lock (sync) {
				using (var stream = isoStorage.CreateFile(file))
					CachingXmlSerializerFactory.Create(typeof(T)).Serialize(stream, data);
			}
		}

		static void Delete(string file)
		{
			try {
				if (isoStorage.FileExists(file))
					isoStorage.DeleteFile(file);
			} catch (Exception ex) {
				Logging.WriteLogEntry(ex, "AppSettings.Delete " + file);
			}
		}

		#endregion
	}
}
