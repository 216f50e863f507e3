/*
 * Defines map item types (number, name, icon) and placed items that carry a coordinate.
 * GeoItemTypes looks up a type number under its lock and returns the first match. Its fallbacks
 * differ: GetIcon falls back to "user", GetLangVar to "unknown", and GetItemName and GetItem to
 * null. DefaultForSessionType builds the built-in type lists for a session type.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using TeltaLix;

namespace TeltaLix
{   
	public class GeoItemType
	{
		public int Type;
		public string Name;
		public string Icon;

		public GeoItemType()
		{

		}
		public GeoItemType(int _Type, string _Name, string _Icon)
		{
			Type =_Type;
			Name =_Name;
			Icon = _Icon;
		}
	}

	public class GeoItemTypes : List<GeoItemType>
	{
		object Sync = new object ();

		public string GetIcon(int type)
		{
			// Fallback icon when no entry has this type number.
			string r = "user";
			lock (Sync) {
				foreach (var it in this) {

					if (it.Type == type)
						return it.Icon;

				}
			}
			return r;
		}

		public string GetLangVar(int type)
		{
			// Returns the same Name as GetItemName but substitutes "unknown" where GetItemName
			// returns null.
			string r = "unknown";
			lock (Sync) {
				foreach (var it in this) {
					if (it.Type == type)
						return it.Name;
				}
			}
			return r;
		}

		public string GetItemName(int type)
		{
			lock (Sync) {
				foreach (var it in this) {
					if (it.Type == type)
						return it.Name;
				}
			}
			return null;
		}

		public GeoItemType GetItem(int type)
		{
			lock (Sync) {
				foreach (var it in this) {
					if (it.Type == type)
						return it;
				}
			}
			return null;
		}

		/// <summary>
		/// Session type 2 (hunt) and 1 (lone worker) yield entries. Any other value returns an
		/// empty list.
		/// </summary>
		internal static TeltaLix.GeoItemTypes DefaultForSessionType(int sessionType)
		{
			// A fresh list on every call, so callers may change it without affecting later
			// results.
			GeoItemTypes r = new GeoItemTypes();
			if (sessionType == 2) {
				r.Add(new GeoItemType(1, "Huntingitem1", "attachmentclip"));
				r.Add(new GeoItemType(2, "Huntingitem2", "position"));
				r.Add(new GeoItemType(3, "Huntingitem3", "stargray"));
				r.Add(new GeoItemType(4, "Huntingitem4", "dnd"));
				r.Add(new GeoItemType(5, "Huntingitem5", "filter"));
				r.Add(new GeoItemType(6, "Huntingitem6", "recording"));
			} else if (sessionType == 1) {
				r.Add(new GeoItemType(1, "Loneworkeritem1", "attachmentclip"));
				r.Add(new GeoItemType(2, "Loneworkeritem2", "position"));
			}

			return r;
		}
	}

	public class GeoItems : List<GeoItem>
	{
	}

	public class GeoItem
	{
		public Coordinate coordinate;
		public string Name;
		public int Type;
		public int Id;

		public GeoItem(Coordinate _coordinate, string _Name, int _Type, int _Id) 
		{
			coordinate = _coordinate;
			Name =_Name;
			Type =_Type;
			Id = _Id;
		}

		public GeoItem()
		{
			
		}
	}
}
