/*
 * Declares data types nested in MobComm for menus, form item types, devices, server commands and
 * chat, plus a message list that can look up, update and group messages. MessageCollection changes
 * messages in place when updates arrive by server id (chdbid) or local id. GetAllConversations
 * folds the list into Conversation objects keyed by group or by the other party, and
 * SetCurrentUserid or SetCurrentGroup flag which messages the Current* views return. Conversation
 * reads and writes hidden flags through CurrentMessages.cre and saves them through AppSettings.
 * MessageCollection guards its list with the SyncRoot lock in some methods and with a
 * wait-reset-set event gate in others.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using Cybebex;
using System.Collections.Generic;
using Android.Content;
using GartaTec;


namespace TeltaLix
{
	public partial class MobComm
	{
		/// <summary>
		/// String names for form item kinds, kept as const so they can be used in switch cases and
		/// compared with the type names carried by form data.
		/// </summary>
		public class FormItemTypes {
			public const string TEXT_INPUT
			= "Input";
			public const string DATE_INPUT
			= "Date";
			public const string TIME_INPUT
			= "Time";
			public const string TVDATE_INPUT
			= "TvDate";
			public const string TVTIME_INPUT
			= "TvTime";

			public const string CONTACT_NUMBER_INPUT
			= "ContactNumber";

			public const string ITEMLIST
			= "ItemList";

			public const string PASSWORD
			= "Password";

			public const string STATUSDATA
			= "Statusdata";

			public const string PHONESTATE
			= "PhoneState";

			public const string CHECKBOX
			= "CheckBox";
			public const string DEBUG
			= "Debug";
			public const string NUMBER
			= "Number";
			public const string GROUPNUMBER
			= "GroupNumber";
			public const string FILE
			= "file";
			public const string PHONENUMBER
			= "PhoneNumber";
			public const string EXTENSION
			= "Extension";
			public const string EXTENSIONNUMBER
			= "ExtensionNumber";
			public const string TEXT_INPUTMT
			= "InputMenuText";

			public const string MYFUNCTIONS
			= "MyFunctions";

			public const string GPSPRECISION
			= "GpsPrecision";
			public const string CAMERA
			= "Camera";
			public const string SOUND
			= "Sound";
			public const string SECONDTILEBEAHVIOUR
			= "SecondTileBeahviour";

			public const string DIALINGTYPES
			= "Dialingtypes";

			public const string TABORDER
			= "Taborder";

			public const string CHATTEXT
			= "ChatText";

			public const string MULTIITEMLIST
			= "MultiItemList";
			public const string MULTIITEMLISTEXCLUSIVE
			= "MultiItemListExclusive";


		}
		/// <summary>
		/// Plain field holder for one device's dialing, presence, forwarding and DND state. The
		/// strings that have initializers start as empty text ("OFF" for DndState), so they need no
		/// null check until something sets them to null.
		/// </summary>
		public class Device
		{
			public  string Dialingnumber = "";
			public  string Dialingname = "";

			public  bool dialing;
			public  int dial;
			public  int dialdirection;
			public  bool presence;
			public  int precensesubtype;
			public  string presencetext = "";
			public  string presencepara  = "";
			public  int presencetype  = 1;
			public  bool doforward;
			public  string forward;


			public  string ForwardInt;
			public  string ForwardExt;
			public  string ForwardSubtype;
			public  string ForwardIntSubtype;
			public  string ForwardExtSubtype;

			public  bool group;
			public  string Name;
			public  string Department;
			public  string deviceid = "";
			public  string deviceshortname = "";
			public  string groupsspecific = "";
			public  string DndState = "OFF";
			public  int dialstatus;

			public  TeltaLix.MobComm.UserStatus us;
		}


		/// <summary>
		/// Field-only record for one server command row; it has no logic.
		/// </summary>
		public class ServerCommand
		{
			public int     id;
			public string  cmd;
			public string  sdesc;
			public string  confparams;
			public int     formparams;
			public int     serverversion;
			public int     fullversion;
			public string  comment;
			public string  varname;
			public int     touseinstatus;

		}

		public class mConfvars
		{

			public int id;
			public string name;
			public string phpvar;
			public int serverconf;
			public string descr;
			public int javaconf;
			public int fullappconf;
			public int j2medbid;
			public string javadatatype;
			public int customerdep;
			public int  cformitemid;

		}

		/// <summary>
		/// Field-only menu row. Public fields are serialized by XmlSerializer except pbxsupport.
		/// </summary>
		public class MenuItem
		{
			public int id;
			public int rootid;
			public string name;
			public int varlangid;
			public string value;
			public int mainmenu;
			public int root;
			public int servercmdid;
			public string iconname;
			public string undermenyid;
			public int smartcard;
			public string pbxspecific;
			public string posspecific;
			public int ctiprespdataid;
			public int mlinkgroup;
			public int langconfid;
			public int menuadmin;
			public int serverconfid;
			public int phonestatid;
			public int barafulmex;
			public int paranotify;
			public int newversion;
			public int motherstat;
			public string iphonepbxeclude;
			public int fwtype;
			public int fwsubtype;
			public int statusconfvarid;
			public string statusconfval;
			public int databackupid;
			public int maxversion;

			/// <summary>
			/// Excluded from XML serialization, so it stays null after deserializing until code
			/// fills it.
			/// </summary>
			[XmlIgnore]
			public 	List<Pbx> pbxsupport;

		}

		public class MenuElementsLinkGroup
		{
			public int  id;
			public int linkgroupnumber;
			public string linkdesc;
		}
		/// <summary>
		/// List-control entry that pairs display Text with an arbitrary Value and Tag.
		/// </summary>
		public class ComboboxItem
		{
			public string Text { get; set; }
			public object Value { get; set; }

			public string xvalue;

			public object Tag;

			/// <summary>
			/// List controls that display items through ToString show Text; a null Text gives null
			/// here.
			/// </summary>
			public override string ToString()
			{
				return Text;
			}

		}

		/// <summary>
		/// Fixed integer codes 1 to 4 for extra status kinds.
		/// </summary>
		public class ExtraData
		{
			public const int spstat = 1;
			public const int hidnrstat = 2;
			public const int btstat = 3;
			public const int twinstat = 4;
		}

		public class Item
		{
			public string Name;
			public string Value;

			public Item(string name, string value)
			{
				Name = name;
				Value = value;
			}

			/// <summary>
			/// Display text is Name only; Value stays hidden from list controls.
			/// </summary>
			public override string ToString()
			{
				return Name;
			}
		}
		/// <summary>
		/// One chat thread, either with a user (userids) or with a group (groupid). It holds the
		/// chdbids of its messages; the messages themselves are kept elsewhere.
		/// </summary>
		public class Conversation
		{
			public bool _hidden;
			/// <summary>
			/// Unread messages override the stored flag, so a hidden conversation with
			/// messagecountunread 2 reports hidden = false and shows up again.
			/// </summary>
			public bool hidden {get{ 
					bool ret = _hidden;
					if (ret && messagecountunread>0) {
						ret = false;
					}
					return ret; }
			}
			public string userids;
			public int groupid ; 
			public int messagecountunread;
			/// <summary>
			/// Counts ids on each read rather than caching the count. When
			/// ConfClass.hidehiddenmessages is on, ids that CurrentMessages.cre marks hidden are
			/// skipped, so 5 ids with 2 hidden give 3. A null list gives 0.
			/// </summary>
			public int messagecount
			{
				get {
					int ret = 0;
					if (messageschdbid!=null) {
						foreach (int messid in messageschdbid) {
							if (ConfClass.hidehiddenmessages && CurrentMessages.cre.isHidden (messid)) {
								Logging.WriteLogEntry ("hidden");
							} else {
								ret++;
							}
						}
					}
					return ret;
				}

			}
			public string desc;
			public string conversationid;

			public List<int> messageschdbid;
			public List<DateTime> messageschdbiddates;
			/// <summary>
			/// Sums messageswaiting over each status whose userid or MainUserId equals userids as a
			/// whole string. For example, two matching statuses reporting "2" and "1" give 3. A
			/// null users list gives 0.
			/// </summary>
			public int NumberMessagesWaiting(UserStatuses users)
			{
				int ret = 0;
				if(users != null)
				{
					foreach (UserStatus us in users) {
						if (us.userid.Equals (userids)
							|| us.MainUserId.Equals (userids)) {
							ret += us.messageswaiting.ToInt ();
						}
					}
				}
				return ret;
			}

			/// <summary>
			/// Hidden when the hide action (SetAllMessagesInConversationHidden) hid its messages.
			/// </summary>
			public void UpdateHidden()
			{
				// TrueForAll returns true for an empty list, so a conversation with no ids counts
				// as hidden. A null list or a null store gives false.
				_hidden = messageschdbid != null && CurrentMessages.cre != null && messageschdbid.TrueForAll (CurrentMessages.cre.isHidden);
			}

			/// <summary>
			/// Sets the flag on every message id, on this object and on the matching conversation
			/// in CurrentMessages.convs found by key. It then saves both stores, so the change
			/// lasts after restart.
			/// </summary>
			public void SetAllMessagesInConversationHidden(string key, bool hide)
			{
				Logging.WriteLogEntry ("SetAllMessagesInConversationHidden");
					
				if (messageschdbid != null && CurrentMessages.cre != null) {
					foreach (int chdbid  in messageschdbid) {
						CurrentMessages.cre.SetHidden (chdbid, hide);
					}
				}
				_hidden = hide;
				CurrentMessages.convs.SetMessagesInConversationHidden(key, hide);

				AppSettings.SaveConversations (CurrentMessages.convs);
				AppSettings.SaveMessages (CurrentMessages.cre);

				Logging.WriteLogEntry ("SetAllMessagesInConversationHidden End");
			}

			/// <summary>
			/// A null or empty id list returns the current time, so the thread sorts as newest.
			/// Otherwise the date comes from the stored dates or from message timestamps.
			/// </summary>
			public DateTime GetLatestChatDate()
			{
				if (messageschdbid != null && messageschdbid.Count > 0) {
					return CurrentMessages.cre.GetLatestChatDate (messageschdbid, messageschdbiddates);
				} else {
					return DateTime.Now;
				}
			}


		}
		/// <summary>
		/// Gives the list the XML root name "ArrayOfConversations" when it is serialized.
		/// </summary>
		[XmlRoot("ArrayOfConversations")]
		public class ArrayOfConversations : List<Conversation>
		{
		}




		/// <summary>
		/// Container for the three parts a message from the back-end can carry.
		/// </summary>
		public class cybebexheader
		{
			public ArrayOfUserStatus ArrayOfUserStatus;
			public ServerClientCommand ServerClientCommand;
			public UserStatus UserStatus;
		}

		[XmlType(AnonymousType = true)]
		[XmlRootAttribute("messages")]
		public partial class MessageCollection :List<MobComm.Message>
		{
			/// <summary>
			/// Compares against the first element, which holds the lowest id once Sorta has run.
			/// For example, a first chdbid of 10 gives true for mess.chdbid 10 or 8 and false for
			/// 11. An empty list or a null mess gives false.
			/// </summary>
			public bool isEarlier(Message mess)
			{
				if (mess == null) {
					return false;
				}

				bool ret = false;

				lock (SyncRoot) {
					if (base.Count > 0) {
						if (base[0].chdbid < mess.chdbid) {
							ret = false;
						} else {
							ret = true;
						}
					}
				}
				return ret;
			}
			/// <summary>
			/// Appends only unseen chdbids and returns true just then. A known chdbid replaces the
			/// stored entry and returns false. Order is restored only when sort is true.
			/// </summary>
			public bool AddSorted(Message mess, bool sort = false)
			{
				if (mess == null) {
					return false;
				}

				bool ret = false;

				if (!ContainsKey (mess.chdbid)) {
					lock (SyncRoot) {
						base.Add (mess);
						ret = true;
					}
				} else {
					UpdateMess (mess);
				}

				if (sort) {
					Sorta ();
				}

				return ret;

			}

			/// <summary>
			/// Linear scan under the lock, so each call costs O(n).
			/// </summary>
			public bool ContainsKey(int chdbid)
			{
				bool ret = false;
				lock (SyncRoot) {
					foreach (Message message in this) {
						if (message.chdbid == chdbid) {
							ret = true;
							break;
						}
					}
				}
				return ret;
			}

			/// <summary>
			/// Ascending by chdbid, so index 0 holds the oldest server id.
			/// </summary>
			public void Sorta()
			{
				lock (SyncRoot) {
					base.Sort ((x, y) => x.chdbid.CompareTo (y.chdbid));
				}
			}

			/// <summary>
			/// Works on a ToList snapshot, so other threads may change the list while it counts.
			/// Both ref outputs are always overwritten: for example, 4 messages from userid with 1
			/// unread give unread 1 and total 4, and an empty list gives 0 and 0.
			/// </summary>
			public void GetReadUnreadFromUser(string userid, ref int unread, ref int total)
			{
				int u = 0;
				int t = 0;
				if (base.Count > 0) {
					foreach (Message message in this.ToList()) {
						if (message.chuseridfrom.Equals (userid)) {
							if (message.chisread == 0) {
								u++;
							}
							t++;
						}
					}
				}
				unread = u;
				total = t;
			}

			/// <summary>
			/// The lock covers only the index read. An index out of range throws, as the List
			/// indexer does.
			/// </summary>
			public Message GetItem(int index)
			{
				lock (SyncRoot) {
					return base [index];
				}
			}

			public int GetCount()
			{
				lock (SyncRoot) {
					return this.Count();
				}
			}

			/// <summary>
			/// Returns the first match by chdbid, or null when there is none. It takes neither the
			/// lock nor the event.
			/// </summary>
			public Message GetMessageByDbid(int dbid)
			{
				foreach (Message m in this) {
					if (m.chdbid == dbid) {
						return m;
					}
				}
				return null;
			}


			/// <summary>
			/// mess must not be null. Only the first entry with the same chdbid changes.
			/// </summary>
			public void SetHidden(Message mess, bool hidden)
			{
				lock (SyncRoot) {
					foreach (Message m in this) {
						if (m.chdbid == mess.chdbid) {
							m.hidden = hidden;
							break;
						}
					}
				}
			}

			public void SetHidden(int dbid, bool hidden)
			{
				lock (SyncRoot) {
					foreach (Message m in this) {
						if (m.chdbid == dbid) {
							m.hidden = hidden;
							break;
						}
					}
				}
			}

			/// <summary>
			/// Swaps the whole stored object for the new one at the same index, so the position is
			/// kept while other references to the old object go stale.
			/// </summary>
			private void UpdateMess(Message mess)
			{
				int index = 0;

				bool gotmess = false;

				lock (SyncRoot) {
					foreach (Message message in this) {
						if (message.chdbid == mess.chdbid) {
							gotmess = true;
							break;
						}
						index++;
					}
					if (gotmess) {
						base [index] = mess;
					}
				}
			}

			/// <summary>
			/// Waits up to waittime for the event and resets it so other gated callers wait. The
			/// event is set again on both exit paths. Returns the changed message or null.
			/// </summary>
			public Message UpdatePinned(int dbid, int pinned)
			{
				mre_MessageCollection.WaitOne (waittime);
				mre_MessageCollection.Reset ();

				foreach (Message mess in this) {
					if (mess.chdbid == dbid) {
						mess.pinned = pinned;
						mre_MessageCollection.Set ();
						return mess;
					}
				}

				mre_MessageCollection.Set ();

				return null;

			}

			/// <summary>
			/// Changes only the first message with this chdbid; an unknown id does nothing.
			/// </summary>
			public void UpdateDistStatus(int dbid, int status)
			{
				mre_MessageCollection.WaitOne (waittime);
				mre_MessageCollection.Reset ();

				foreach (Message mess in this) {
					if (mess.chdbid == dbid) {
						mess.diststatus = status;
						break;
					}
				}

				mre_MessageCollection.Set ();

			}

			/// <summary>
			/// Matches by localid and then gives the message its server chdbid, so later lookups by
			/// dbid can find it. No break is taken, so every entry with that localid is changed and
			/// the last one is returned. Blank messerr clears disterr. A null localattachment keeps
			/// the stored bytes.
			/// </summary>
			public Message UpdateDistStatus(int localid, int dbid, int attachmentid, int status, string text, string messerr, byte[] localattachment=null)
			{
				mre_MessageCollection.WaitOne (waittime);
				mre_MessageCollection.Reset ();

				Message ret = null;

				foreach (Message mess in this) {
					if (mess.localid == localid) {
						mess.diststatus = status;
						mess.attachmentid = attachmentid;
						mess.chdbid = dbid;
						mess.chText = text;
						if (!string.IsNullOrWhiteSpace (messerr)) {
							mess.disterr = messerr;
						} else {
							mess.disterr = null;
						}
						if (localattachment!=null) {
							mess.localattachment = localattachment;
						}
						ret = mess;
					}
				}

				mre_MessageCollection.Set ();
				return ret;
			}

			/// <summary>
			/// Same change as UpdateDistStatus(dbid, status), but returns the changed message, or
			/// null when the id is absent.
			/// </summary>
			public Message SetDistStatus(int dbid, int status)
			{
				mre_MessageCollection.WaitOne (waittime);
				mre_MessageCollection.Reset ();

				foreach (Message mess in this) {
					if (mess.chdbid == dbid) {
						mess.diststatus = status;
						mre_MessageCollection.Set ();
						return mess;
					}
				}

				mre_MessageCollection.Set ();
				return null;
			}

			/// <summary>
			/// Removes only the first entry with this chdbid.
			/// </summary>
			public void DeleteMessage(int dbid)
			{
				mre_MessageCollection.WaitOne (waittime);
				mre_MessageCollection.Reset ();

				for (int i = 0; i < base.Count; i++) {
					if (base [i].chdbid == dbid) {
						base.RemoveAt (i);
						break;
					}
				}

				mre_MessageCollection.Set ();
			}

			/// <summary>
			/// A null data keeps the stored attachment and attachmentsize. The path is written
			/// either way, null included. Returns whether the id was found.
			/// </summary>
			public bool SetByteDataForDbid(int dbid, byte[] data, string path)
			{
				mre_MessageCollection.WaitOne (waittime);
				mre_MessageCollection.Reset ();

				foreach (Message mess in this) {
					if (mess.chdbid == dbid) {
						if (data != null) {
							mess.localattachment = data;
							mess.attachmentsize = data.Length;
						}
						mess.localfilepath = path;

						mre_MessageCollection.Set ();
						return true;
					}
				}
				mre_MessageCollection.Set ();
				return false;
			}

			public bool SetByteDataForDbid(int dbid, string path)
			{
				mre_MessageCollection.WaitOne (waittime);
				mre_MessageCollection.Reset ();

				foreach (Message mess in this) {
					if (mess.chdbid == dbid) {
						mess.localfilepath = path;
						mre_MessageCollection.Set ();
						return true;
					}
				}
				mre_MessageCollection.Set ();
				return false;
			}

			/// <summary>
			/// Null gives false; otherwise the answer is whatever ConfClass.IsMyUserid says.
			/// </summary>
			public static bool MyUserid(string userid)
			{
				if(userid == null)
				{
					return false;
				}
				if(ConfClass.IsMyUserid(userid) == true)
				{
					return true;
				}
				return false;
			}

			/// <summary>
			/// Groups messages into conversations keyed by group id, or by the other party's main
			/// user id. If the sender is this user, the key comes from the recipient (chuserid);
			/// otherwise it comes from the sender. For example, a message from "u7" to this user
			/// goes under GetMainUserid("u7"), and this user's reply to "u7" goes under the same
			/// key. A conversation's unread count is what the back-end reports waiting from its other
			/// party. Hidden messages are left out only when hidehiddenmessages is on. An exception
			/// is logged and ends the loop, and the conversations built up to that point are still
			/// returned.
			/// </summary>
			public ConversationCollection GetAllConversations(string myuseridmain, string myuserid, List<MessageGroup> messagegroups, UserStatuses colleguesstatus)
			{
				ConversationCollection convs = new ConversationCollection();

				mre_MessageCollection.WaitOne (waittime);
				mre_MessageCollection.Reset ();

				try
				{
					foreach (Message mess in this)
					{
						if (!(ConfClass.hidehiddenmessages && mess.hidden)) {

							String userOrgroupid = "";

							// Group messages are keyed by group id as text. A direct message is
							// keyed by the sender unless one of this user's ids occurs inside
							// chuseridfrom; in that case it is keyed by the recipient. Contains is
							// a substring test.
							if (mess.groupid != 0) {
								userOrgroupid = mess.groupid.ToString ();
							} else if (!mess.chuseridfrom.Contains (myuseridmain) && !mess.chuseridfrom.Contains (myuserid)) {
								userOrgroupid = StatusDataHandler.colleguesstatus.GetMainUserid (mess.chuseridfrom);
							} else {
								userOrgroupid = StatusDataHandler.colleguesstatus.GetMainUserid (mess.chuserid);
							}

							if (convs.ContainsKey (userOrgroupid)) {
								if (convs [userOrgroupid].messageschdbid == null) {
									convs [userOrgroupid].messageschdbid = new List<int> ();
								}


								convs [userOrgroupid].messageschdbid.Add (mess.chdbid);
								// Names from third parties are appended to the description, for
								// example "Anna" becomes "Anna,Bo". The substring test keeps names
								// from repeating.
								if (mess.chnamefrom != null && (!MyUserid (mess.chuseridfrom) && !MyUserid (mess.chuserid))) {
									if (!convs [userOrgroupid].desc.Contains (mess.chnamefrom)) {
										convs [userOrgroupid].desc += "," + mess.chnamefrom;
									}
								}
							} else {
								Conversation conv = new Conversation ();

								conv.conversationid = userOrgroupid;

								if (mess.groupid != 0) {
									// Used when messagegroups is null or holds no entry with this
									// groupid.
									string groupname = "Unknown Group";
									if(messagegroups!=null)
									{
										foreach(MessageGroup messgroup in messagegroups)
										{
											if (messgroup.groupid == mess.groupid) {
												groupname = messgroup.GroupName;
												break;
											}
										}
									}

									conv.groupid = userOrgroupid.ToInt ();
									conv.desc = groupname;
									if (conv.messageschdbid == null) {
										conv.messageschdbid = new List<int> ();
									}
									conv.messageschdbid.Add (mess.chdbid);
								} else {
									// Names beginning with "@" are swapped for the user's status
									// name. The message object is changed too, so the resolved
									// name stays on it.
									if (mess.chnameto.StartsWith ("@")
										&& StatusDataHandler.colleguesstatus != null) {
										mess.chnameto = StatusDataHandler.colleguesstatus.GetUserStatusName (mess.chnameto);
									}

									if (mess.chnamefrom.StartsWith ("@")
										&& StatusDataHandler.colleguesstatus != null) {
										mess.chnamefrom = StatusDataHandler.colleguesstatus.GetUserStatusName (mess.chnamefrom);
									}

									// The description is the other party's name: the recipient for
									// own messages, the sender otherwise.
									if (mess.Me) {
										conv.desc = mess.chnameto;
									} else {
										conv.desc = mess.chnamefrom;
									}
									conv.userids = userOrgroupid;
									if (conv.messageschdbid == null) {
										conv.messageschdbid = new List<int> ();
									}
									conv.messageschdbid.Add (mess.chdbid);
								}
								conv.messagecountunread = conv.NumberMessagesWaiting (colleguesstatus);
								// At this point the id list holds only this message's id, so the
								// flag reflects that message alone.
								conv.UpdateHidden ();
								convs.Add (userOrgroupid, conv);
							}
						}
					}
				}
				catch (Exception ex) 
				{
					Logging.WriteLogEntry (ex, "Messagecollection exception");
				}
				mre_MessageCollection.Set ();
				return convs;
			}

			/// <summary>
			/// Marks as visible only the direct messages (groupid 0) exchanged with the given user, in
			/// either direction and under either of its ids. CurrentMessages and the sorted views then
			/// return just that chat. An empty or null userid leaves the flags unchanged.
			/// </summary>
			public void SetCurrentUserid(string myuserid, string mymainuserid, string userid, string mainuserid)
			{
				Logging.WriteLogEntry ("ConversationCollection SetCurrentUserid");

				if (userid==null || userid.Equals ("")) {
					return;
				}
				// Takes the SyncRoot lock and the event gate, so both lock-based and gated callers
				// wait.
				lock (SyncRoot) {
					mre_MessageCollection.WaitOne (waittime);

					mre_MessageCollection.Reset ();
					foreach (Message mess in this) {
						if (mess.groupid == 0 && (mess.chuseridfrom.Equals (userid) || mess.chuseridfrom.Equals (mainuserid)
							|| ((mess.chuseridfrom.Equals (myuserid)||mess.chuseridfrom.Equals(mymainuserid))
								&& (mess.chuserid.Equals (userid) || mess.chuserid.Equals (mainuserid))))) {
							mess.visible = true;
						} else {
							mess.visible = false;
						}
					}
					mre_MessageCollection.Set ();
				}
			}

			/// <summary>
			/// Only messages with this groupid stay visible. Passing 0 shows every direct message.
			/// </summary>
			public void SetCurrentGroup(int groupid)
			{
				mre_MessageCollection.WaitOne (waittime);

				mre_MessageCollection.Reset ();
				foreach (Message mess in this) {
					if (mess.groupid == groupid) {
						mess.visible = true;
					} else {
						mess.visible = false;
					}
				}
				mre_MessageCollection.Set ();
			}

			/// <summary>
			/// Builds a new collection on each read, holding the messages whose visible flag is
			/// set, in list order.
			/// </summary>
			public MessageCollection CurrentMessages
			{
				get{
					MessageCollection mob = new MessageCollection();
					mre_MessageCollection.WaitOne (waittime);

					mre_MessageCollection.Reset ();
					foreach(Message mess in this)
					{
						if (mess.visible) {
							mob.Add (mess);
						}
					}
					mre_MessageCollection.Set ();
					return mob;
				}
			}

			/// <summary>
			/// Copies the list under the lock and then filters the copy. The visible messages it
			/// keeps skip hidden ones only when hidehiddenmessages is on, and they keep list order.
			/// The result matches CurrentSortedMessages.
			/// </summary>
			public MessageCollection CurrentSortedMessagesWeb
			{
				get{

					Logging.WriteLogEntry ("CurrentSortedMessagesWeb");
					MessageCollection mob = new MessageCollection();
					mre_MessageCollection.WaitOne (waittime);

					mre_MessageCollection.Reset ();

					List<Message> mesl = null;
					lock (SyncRoot) {
						if (base.Count > 0) {
							mesl = this.ToList ();
						}
					}

					if (mesl != null) {
						int count = mesl.Count;
						for (int i = 0; i < count; i++) {
							Message mess = mesl [i];
							if (mess.visible) {
								if (!ConfClass.hidehiddenmessages || !mess.hidden) {
									mob.Add (mess);
								}
							}
						}
						mesl.Clear ();
						mesl = null;
					}
					mre_MessageCollection.Set ();
					return mob;

				}
			}

			/// <summary>
			/// The filter and result are the same as CurrentSortedMessagesWeb, without the
			/// lock-free loop over the live list.
			/// </summary>
			public MessageCollection CurrentSortedMessages
			{
				get{
					Logging.WriteLogEntry ("CurrentSortedMessages");
					MessageCollection mob = new MessageCollection();
					mre_MessageCollection.WaitOne (waittime);

					mre_MessageCollection.Reset ();

					List<Message> mesl = null;
					lock (SyncRoot) {
						if (base.Count > 0) {
							mesl = this.ToList ();
						}
					}

					if (mesl != null) {
						int count = mesl.Count;
						for (int i = 0; i < count; i++) {
							Message mess = mesl [i];
							if (mess.visible) {
								if (!ConfClass.hidehiddenmessages || !mess.hidden) {
									mob.Add (mess);
								}
							}
						}
						mesl.Clear ();
						mesl = null;
					}

					mre_MessageCollection.Set ();
					return mob;
				}
			}

			/// <summary>
			/// Returns the lowest chdbid exchanged with any of the comma-separated ids, or 0 when
			/// none match. For example, messages 7 and 3 from "u1" give 3. Tokens are skipped only
			/// when blank after Trim; others are compared as written, spaces included.
			/// </summary>
			public int GetFirstIdForUserid(string myuserid, string useridin)
			{
				int ret = 0;
				if (useridin == null || useridin.Equals ("")) {
					return ret;
				}
				string[] userids = new string[1];

				if (useridin.Contains (",")) {
					userids = useridin.Split (new char[]{ ',' });
				} else {
					userids [0] = useridin;
				}
				foreach (string userid in userids) {
					if(!userid.Trim().Equals(""))
					{
						mre_MessageCollection.WaitOne (waittime);
						mre_MessageCollection.Reset ();
						foreach (Message mess in this) {
							if (mess.chuseridfrom.Equals (userid)
								|| (mess.chuseridfrom.Equals (myuserid)
									&& mess.chuserid.Equals (userid))) {
								// 0 stands for "nothing found yet", so the first match seeds the
								// minimum.
								if (ret == 0) {
									ret = mess.chdbid;
								} else {
									ret = Math.Min (ret, mess.chdbid);
								}
							}
						}
						mre_MessageCollection.Set ();
					}
				}

				return ret;
			}

			/// <summary>
			/// An unknown id reports false, the same as a visible message.
			/// </summary>
			public bool isHidden(int dbid)
			{
				bool ret = false;
				lock (SyncRoot) {
					foreach (Message mess in this) {
						if (mess.chdbid == dbid) {
							ret = mess.hidden;
							break;
						}
					}
				}
				return ret;
			}

			/// <summary>
			/// Returns true only when a message with this id was found and changed.
			/// </summary>
			public bool setHidden(int dbid, bool hide)
			{
				mre_MessageCollection.WaitOne (waittime);
				mre_MessageCollection.Reset ();

				for (int i = 0; i < base.Count; i++) {
					if (base [i].chdbid == dbid) {
						base [i].hidden = hide;
						mre_MessageCollection.Set ();

						return true;
					}
				}

				mre_MessageCollection.Set ();
				return false;
			}

			/// <summary>
			/// Ids not in the list are ignored, so the result is true even when nothing changed.
			/// </summary>
			public bool setHidden(List<int> chdbids, bool hide)
			{
				mre_MessageCollection.WaitOne (waittime);
				mre_MessageCollection.Reset ();

				foreach (int chdbid in chdbids) {
					for (int i = 0; i < base.Count; i++) {
						if (base [i].chdbid == chdbid) {
							base [i].hidden = hide;
							break;
						}
					}
				}
				mre_MessageCollection.Set ();


				return true;
			}

			/// <summary>
			/// Largest chdbid in the list; an empty list gives 0.
			/// </summary>
			public int GetLatestDbid()
			{
				Logging.WriteLogEntry ("ConversationCollection GetLatestDbid");

				int ret = 0;

				mre_MessageCollection.WaitOne (waittime);

				mre_MessageCollection.Reset ();

				foreach (Message mess in this)
				{
					if (ret == 0) {
						ret = mess.chdbid;
					} else {
						ret = Math.Max (ret, mess.chdbid);
					}
				}
				mre_MessageCollection.Set ();

				Logging.WriteLogEntry ("ConversationCollection GetLatestDbid end");

				return ret;
			}

			/// <summary>
			/// Starts at DateTime.MinValue, so any date wins the first comparison. A negative
			/// difference means the candidate is later. The stored dates are used when given;
			/// otherwise the timestamps of messages whose chdbid is in dbids. With no match the
			/// result stays MinValue.
			/// </summary>
			public DateTime GetLatestChatDate(List<int> dbids, List<DateTime> messageschdbiddates)
			{
				DateTime ret = new DateTime ();

				if (messageschdbiddates != null && messageschdbiddates.Count>0) {
					foreach (DateTime dat in messageschdbiddates) {
						TimeSpan ts = ret.Subtract (dat);
						if (ts.Ticks < 0) {
							ret = dat;
						}
					}
				} else {
					mre_MessageCollection.WaitOne (waittime);
					mre_MessageCollection.Reset ();
					foreach (Message mess in this) {
						if (dbids.Contains (mess.chdbid)) {
							TimeSpan ts = ret.Subtract (mess.chTimestamp);
							if (ts.Ticks < 0) {
								ret = mess.chTimestamp;
							}
						}
					}
					mre_MessageCollection.Set ();
				}
				return ret;
			}

			/// <summary>
			/// Returns the largest chdbid, not the largest localid. It starts at 0, so an empty
			/// list, or one where every id is below 0, gives 0.
			/// </summary>
			public int GetLatestLocalid()
			{
				int ret = 0;

				mre_MessageCollection.WaitOne (waittime);
				mre_MessageCollection.Reset ();

				foreach (Message mess in this)
				{
					ret = Math.Max (ret, mess.chdbid);
				}
				mre_MessageCollection.Set ();
				return ret;
			}






		}

	}
}
