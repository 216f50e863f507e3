/*
 * Holds the fixed codes and names the MobComm class uses when exchanging commands with its server,
 * plus XML-serializable classes for configuration and reseller license data. The nested static
 * classes only declare constants: integer command codes for each direction of the web exchange,
 * dotted text command names, text thread-pause values and integer state codes for voicemail and
 * Wi-Fi. Because these are const, other assemblies that use them keep the old value until they are
 * rebuilt. The XML classes carry no logic. XmlSerializer fills them through their public
 * properties: mconfig holds a flat list of name/value pairs, and ArrayOfImeisReseller nests
 * installations and their license entries.
 */
using System.Linq;
using Android.Content.PM;
using Android.Net;
using Android.App;
using Android.OS;
using Android.Telephony;
using System.Net.Http;
using System.Xml.Serialization;
using Android.Content;
using Android.Util;
namespace TeltaLix{
public partial class MobComm
{
	/// <summary>
	/// Keys for per-user server settings are plain text, so a lookup with ordinary string equality
	/// is case-sensitive and the upper-case spelling must be kept exactly.
	/// </summary>
	public static class UserServerSettingsVariables
	{
	public const string CalendarShare = "SHARECALENDAR"; //for identifying variablename while setting/getting the Varialbevalue(example value can be true/false)    
	}

	/// <summary>
	/// Integer codes for commands sent to the web, running 1 to 10 with no gaps. The same integers
	/// mean different things in WebIncomingCommands: 2 is CALLFORWARD here but GPS there. A code
	/// must therefore be read against the class for its direction.
	/// </summary>
	public static class WebOutGoingCommands
	{
		 //Command to Web to change Presence for a User
		public const int SETPRESENCE = 1;
		 //Command to Web to turnon calls forwarding for users
		public const int CALLFORWARD= 2;
		//Command to Web to turnon Chat choice
		public const int CHAT= 3;
		//Commnad to Web to remove presence
		public const int REMOVEPRESENCE = 4;
		// Command to Web to remove callforwarding
		public const int REMOVECALLFORWARD = 5;
		//Command to Web to Set DND
		public const int DONTDISTURB = 6;
		//Loging to specific group from Mobile
		public const int SPECIFICGROUP = 7;
		//Loging to all groups from Mobile
		public const int ALLGROUPS = 8;
		//Sending Quick Messages from mobile to user
		public const int SENDMESSAGETOUSER = 9;
		//Sending Quick Messages from mobile to entire group
		public const int SENDMESSAGETOGROUP = 10;
		
	}


	/// <summary>
	/// Integer codes running 1 to 15, with 9 unused: SPECIFICGROUP is 8 and ALLGROUPS jumps to 10,
	/// so a value of 9 matches none of these names. New codes should not reuse an existing value,
	/// because C# rejects two equal case labels in one switch over these constants.
	/// </summary>
	public static class WebIncomingCommands
	{
		//Command from Mobile to update movement mode
		public const int ORIENTATIONMOVEMENT = 1;
		 //Command from Mobile to update Latitude and Longitude
		public const int GPS = 2;
		 //Command from Mobile to change user Presence
		public const int PRESENCE = 3;
		 //Command from Mobile to change user CallForwarding
		public const int CALLFORWARD= 4;
		//Command from Mobile to change user DND
		public const int DND= 5;
		//Command from Mobile to remove user presence
		public const int PRESENCEREMOVE = 6;
		// Command from Mobile to remove user call forwarding
		public const int REMOVECALLFORWARD = 7;
		//Command from Mobile to changeloging to specific group
		public const int SPECIFICGROUP = 8;
		//Command from Mobile to change loging to all groups
		public const int ALLGROUPS = 10;
		//Command from Mobile to update Battery Status
		public const int BATTERYSTATUS = 11;
		//Command from Mobile to change Phone Mode(silent/Vibrate/normal)
		public const int SOUNDPROFILE =12 ;
		//Command from Mobile to change the twinning Number
		public const int TWINNING =13 ;
		//Command from Mobile to change Network coverage
		public const int NETWORKCOV =14 ;
		//Command from Mobile to change wifi
		public const int WIFI=15 ;

	}

	/// <summary>
	/// Text command names, each constant holding its dotted name. C# identifiers can't contain
	/// dots, so each dot in a name becomes an underscore: pan_presence_remove holds
	/// "pan.presence.remove".
	/// </summary>
	public static class ServerIpCommands
	{
		/// <summary>
		/// The first group, from movementorientation to enddialing, are single words without dots,
		/// and each constant name equals its text exactly.
		/// </summary>
		public const string movementorientation = "movementorientation";
		public const string tile = "tile";
		public const string tilex = "tilex";
		public const string location = "location";
		public const string networkinfo = "networkinfo";
		public const string testmenu = "testmenu";
		public const string diversionpreset = "diversionpreset";
		public const string setchatmsgreceived = "setchatmsgreceived";
		public const string getchatmessages = "getchatmessages";
		public const string chatmessage = "chatmessage";
		public const string sendwp7toast = "sendwp7toast";
		public const string sendwp7toasttomygroup = "sendwp7toasttomygroup";
		public const string reportstatusserver = "reportstatusserver";
		public const string callthrough = "callthrough";
		public const string callthroughold = "callthroughold";
		public const string startdialing = "startdialing";
		public const string ringing = "ringing";
		public const string enddialing = "enddialing";
		/// <summary>
		/// The remaining names are dot-separated and grouped by leading segment: pan. here, then
		/// avipo.8020., 8020., mob.internal. and pbx. A final mob.internal. entry, storesetting,
		/// follows the pbx. one.
		/// </summary>
		public const string pan_presence_remove = "pan.presence.remove";
		public const string pan_presence_willreturnsoon = "pan.presence.willreturnsoon";
		public const string pan_presence_gonehome = "pan.presence.gonehome";
		public const string pan_presence_atextension = "pan.presence.atextension";
		public const string pan_presence_backat = "pan.presence.backat";
		public const string pan_presence_outuntil = "pan.presence.outuntil";
		public const string pan_presence_inameeting = "pan.presence.inameeting";
		public const string pan_presence_systemattr1 = "pan.presence.systemattr1";
		public const string pan_presence_systemattr2 = "pan.presence.systemattr2";
		public const string pan_presence_personalattr = "pan.presence.personalattr";
		/// <summary>
		/// Call forwarding comes in three scopes, allcalls, extcalls and intcalls. Each scope has
		/// the same six actions (remove, dontdisturb, allcalls, busy, noanswer, busynoanswer),
		/// giving 18 constants. For example, pan.callforward.extcalls.busy is scope extcalls with
		/// action busy.
		/// </summary>
		public const string pan_callforward_allcalls_remove = "pan.callforward.allcalls.remove";
		public const string pan_callforward_allcalls_dontdisturb = "pan.callforward.allcalls.dontdisturb";
		public const string pan_callforward_allcalls_allcalls = "pan.callforward.allcalls.allcalls";
		public const string pan_callforward_allcalls_busy = "pan.callforward.allcalls.busy";
		public const string pan_callforward_allcalls_noanswer = "pan.callforward.allcalls.noanswer";
		public const string pan_callforward_allcalls_busynoanswer = "pan.callforward.allcalls.busynoanswer";
		public const string pan_callforward_extcalls_remove = "pan.callforward.extcalls.remove";
		public const string pan_callforward_extcalls_dontdisturb = "pan.callforward.extcalls.dontdisturb";
		public const string pan_callforward_extcalls_allcalls = "pan.callforward.extcalls.allcalls";
		public const string pan_callforward_extcalls_busy = "pan.callforward.extcalls.busy";
		public const string pan_callforward_extcalls_noanswer = "pan.callforward.extcalls.noanswer";
		public const string pan_callforward_extcalls_busynoanswer = "pan.callforward.extcalls.busynoanswer";
		public const string pan_callforward_intcalls_remove = "pan.callforward.intcalls.remove";
		public const string pan_callforward_intcalls_dontdisturb = "pan.callforward.intcalls.dontdisturb";
		public const string pan_callforward_intcalls_allcalls = "pan.callforward.intcalls.allcalls";
		public const string pan_callforward_intcalls_busy = "pan.callforward.intcalls.busy";
		public const string pan_callforward_intcalls_noanswer = "pan.callforward.intcalls.noanswer";
		public const string pan_callforward_intcalls_busynoanswer = "pan.callforward.intcalls.busynoanswer";
		public const string pan_groups_loginallgroups = "pan.groups.loginallgroups";
		public const string pan_groups_logoutallgroups = "pan.groups.logoutallgroups";
		public const string pan_groups_loginspecificgroup = "pan.groups.loginspecificgroup";
		public const string pan_groups_logoutspecificgroup = "pan.groups.logoutspecificgroup";
		public const string avipo_8020_presence_removeall = "avipo.8020.presence.removeall";
		public const string avipo_8020_presence_lunch = "avipo.8020.presence.lunch";
		public const string avipo_8020_presence_aterkommer = "avipo.8020.presence.aterkommer";
		public const string avipo_8020_presence_tillfalligtute = "avipo.8020.presence.tillfalligtute";
		public const string avipo_8020_presence_gattfordagen = "avipo.8020.presence.gattfordagen";
		public const string avipo_8020_presence_mote = "avipo.8020.presence.mote";
		public const string avipo_8020_presence_tjansteresa = "avipo.8020.presence.tjansteresa";
		public const string avipo_8020_presence_kundbesok = "avipo.8020.presence.kundbesok";
		public const string avipo_8020_presence_harbesok = "avipo.8020.presence.harbesok";
		public const string avipo_8020_presence_sjuk = "avipo.8020.presence.sjuk";
		public const string avipo_8020_presence_vardavbarn = "avipo.8020.presence.vardavbarn";
		public const string avipo_8020_presence_foraldraledigt = "avipo.8020.presence.foraldraledigt";
		public const string avipo_8020_presence_semester = "avipo.8020.presence.semester";
		public const string avipo_8020_presence_tjanstledig = "avipo.8020.presence.tjanstledig";
		public const string avipo_8020_iposhortcode_perform = "avipo.8020.iposhortcode.perform";
		public const string avipo_8020_iposhortcode_perform_gen = "avipo.8020.iposhortcode.perform_gen";
		/// <summary>
		/// A name that begins with a digit can't start an identifier, so these constants get an x
		/// prefix: x8020_listfasthanv holds "8020.listfasthanv".
		/// </summary>
		public const string x8020_listfasthanv = "8020.listfasthanv";
		public const string x8020_listpbxsc = "8020.listpbxsc";
		public const string x8020_runfasthanv = "8020.runfasthanv";
		/// <summary>
		/// This family spells the do-not-disturb action dnd where the pan. family spells it
		/// dontdisturb, so code that builds names from parts can't share one action word across
		/// both families. Its scopes are allcalls, internal and external, plus allcallsmobile. The
		/// plain allcallsmobile name has no action segment, unlike its remove counterpart.
		/// </summary>
		public const string mob_internal_callforward_allcalls_dnd = "mob.internal.callforward.allcalls.dnd";
		public const string mob_internal_callforward_allcalls_allcalls = "mob.internal.callforward.allcalls.allcalls";
		public const string mob_internal_callforward_allcalls_busy = "mob.internal.callforward.allcalls.busy";
		public const string mob_internal_callforward_allcalls_busynoanswer = "mob.internal.callforward.allcalls.busynoanswer";
		public const string mob_internal_callforward_allcalls_noanswer = "mob.internal.callforward.allcalls.noanswer";
		public const string mob_internal_callforward_allcalls_remove = "mob.internal.callforward.allcalls.remove";
		public const string mob_internal_callforward_allcallsmobile_remove = "mob.internal.callforward.allcallsmobile.remove";
		public const string mob_internal_callforward_allcallsmobile = "mob.internal.callforward.allcallsmobile";
		public const string mob_internal_callforward_internal_dnd = "mob.internal.callforward.internal.dnd";
		public const string mob_internal_callforward_internal_busy = "mob.internal.callforward.internal.busy";
		public const string mob_internal_callforward_internal_busynoanswer = "mob.internal.callforward.internal.busynoanswer";
		public const string mob_internal_callforward_internal_noanswer = "mob.internal.callforward.internal.noanswer";
		public const string mob_internal_callforward_internal_allcalls = "mob.internal.callforward.internal.allcalls";
		public const string mob_internal_callforward_internal_remove = "mob.internal.callforward.internal.remove";
		public const string mob_internal_callforward_external_allcalls = "mob.internal.callforward.external.allcalls";
		public const string mob_internal_callforward_external_noanswer = "mob.internal.callforward.external.noanswer";
		public const string mob_internal_callforward_external_busynoanswer = "mob.internal.callforward.external.busynoanswer";
		public const string mob_internal_callforward_external_busy = "mob.internal.callforward.external.busy";
		public const string mob_internal_callforward_external_remove = "mob.internal.callforward.external.remove";
		public const string mob_internal_callforward_external_dnd = "mob.internal.callforward.external.dnd";
		public const string mob_internal_groups_specific_login = "mob.internal.groups.specific.login";
		public const string mob_internal_groups_specific_logout = "mob.internal.groups.specific.logout";
		public const string mob_internal_groups_all_login = "mob.internal.groups.all.login";
		public const string mob_internal_groups_all_logout = "mob.internal.groups.all.logout";
		public const string mob_internal_removepresence = "mob.internal.removepresence";
		public const string mob_internal_presence = "mob.internal.presence";
		public const string pbx_utilities_dialfromdeskphone = "pbx.utilities.dialfromdeskphone";
		public const string mob_internal_storesetting = "mob.internal.storesetting";
	}

	/// <summary>
	/// Both values are strings although they read as numbers. Comparing them with an int needs a
	/// parse first: int.Parse(STOP) gives -1 and int.Parse(EXITEDSTATUSTHREAD) gives 5000.
	/// </summary>
	public static class StatuThreadPauses
	{
		public const string STOP = "-1";
		public const string EXITEDSTATUSTHREAD = "5000";
	}
	
	
	/// <summary>
	/// Three-state codes where 0 means Unavailable, separate from 1 On and 2 Off. An int field left
	/// at its default of zero therefore reads as Unavailable rather than Off.
	/// </summary>
	public static class VoicemailStats
	{
		public const int Unavailable = 0;
		public const int On = 1;
		public const int Off = 2;
	}

	/// <summary>
	/// Uses the same 0/1/2 codes as VoicemailStats. Both are plain ints, so the compiler won't
	/// catch a Wifi code passed where a voicemail code is meant.
	/// </summary>
	public static class Wifi
	{
		public const int Unavailable = 0;
		public const int On = 1;
		public const int Off = 2;
	}
}

	/// <summary>
	/// Maps a &lt;config&gt; root element whose repeated &lt;confvalue&gt; children fill the
	/// confvalue array. For &lt;config&gt;&lt;confvalue name="a" value="b"/&gt;&lt;/config&gt;, the
	/// array has one entry with name "a" and value "b". XmlElementAttribute on the array puts those
	/// children directly under &lt;config&gt; with no wrapping element.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[System.Xml.Serialization.XmlRootAttribute("config")]
	public class mconfig
	{
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("confvalue")]
		public configConfvalue[] confvalue
		{
			get
			{
				return this.confvalueField;
			}
			set
			{
				this.confvalueField = value;
			}
		}

		/// <summary>
		/// Backing store for confvalue. The property hands out and stores this same array
		/// reference, so edits to the returned array's items change this object.
		/// </summary>
		private configConfvalue[] confvalueField;
	}

	/// <summary>
	/// Both members are XML attributes rather than child elements, so &lt;confvalue name="a"
	/// value="b"/&gt; fills them. An attribute that is missing leaves its field null, and nothing
	/// here checks for null or empty text.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]

	public class configConfvalue
	{
		
		private string nameField;
		
		private string valueField;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string name
		{
			get
			{
				return this.nameField;
			}
			set
			{
				this.nameField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string value
		{
			get
			{
				return this.valueField;
			}
			set
			{
				this.valueField = value;
			}
		}
	}


	/// <summary>
	/// One reseller in a three-level tree: the reseller, its installations, and each installation's
	/// license entries. Properties without an XML attribute, such as resellername, map to a child
	/// element of the same name, e.g. &lt;resellername&gt;text&lt;/resellername&gt;.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	public class ArrayOfImeisReseller
	{
		
		private string resellernameField;
		
		/// <summary>
		/// XmlElementAttribute on installation makes each &lt;installation&gt; a direct child of
		/// the reseller element. Without it, the serializer would expect the items inside a single
		/// wrapping &lt;installation&gt; element instead.
		/// </summary>
		private ArrayOfImeisResellerInstallation[] installationField;
		
		/// <remarks/>
		public string resellername
		{
			get
			{
				return this.resellernameField;
			}
			set
			{
				this.resellernameField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("installation")]
		public ArrayOfImeisResellerInstallation[] installation
		{
			get
			{
				return this.installationField;
			}
			set
			{
				this.installationField = value;
			}
		}
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	public class ArrayOfImeisResellerInstallation
	{
		
		/// <summary>
		/// installationname is a child element holding text; it starts null until the serializer or
		/// a caller sets it.
		/// </summary>
		private string installationnameField;
		
		/// <summary>
		/// licenseinfo repeats flat in the same way as installation above. An installation with two
		/// &lt;licenseinfo&gt; siblings yields an array of length 2.
		/// </summary>
		private ArrayOfImeisResellerInstallationLicenseinfo[] licenseinfoField;
		
		/// <remarks/>
		public string installationname
		{
			get
			{
				return this.installationnameField;
			}
			set
			{
				this.installationnameField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("licenseinfo")]
		public ArrayOfImeisResellerInstallationLicenseinfo[] licenseinfo
		{
			get
			{
				return this.licenseinfoField;
			}
			set
			{
				this.licenseinfoField = value;
			}
		}
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	public class ArrayOfImeisResellerInstallationLicenseinfo
	{
		
		/// <summary>
		/// licensename and imei are child elements whose text is kept as strings, so leading zeros
		/// or separators in an imei stay as written rather than being lost to a numeric parse.
		/// </summary>
		private string licensenameField;
		
		private string imeiField;
		
		/// <remarks/>
		public string licensename
		{
			get
			{
				return this.licensenameField;
			}
			set
			{
				this.licensenameField = value;
			}
		}
		
		/// <remarks/>
		public string imei
		{
			get
			{
				return this.imeiField;
			}
			set
			{
				this.imeiField = value;
			}
		}
	}
}
