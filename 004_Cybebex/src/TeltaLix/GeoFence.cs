/*
 * Describes geofences and tests whether a coordinate lies inside a polygon fence. The vertex list
 * pol must be filled before Init runs. Init copies the vertices into arrays, marks the fence as a
 * polygon and precomputes one line equation per edge. CoordinateInside then runs an even-odd
 * crossing test against those tables. GeoFences holds its lock while it calls Init and then
 * CoordinateInside on each fence, collecting the ids of the fences that contain the point.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace TeltaLix
{   
	public class Circle
	{
		public double x;
		public double y;
		public double radius;

		public Circle() {}

		public Circle(double _long, double _lat, double _radius) 
		{
			x = _long;
			y = _lat;
			radius = _radius;
		}
	}

	public class Square
	{
		public double x;
		public double y;
		public double size;

		public Square() {}

		public Square(double _long, double _lat, double _size) 
		{
			x = _long;
			y = _lat;
			size = _size;
		}
	}
		
	[System.Xml.Serialization.XmlRoot(ElementName = "GeoFence")]
	public class GeoFence
	{
		public int type = -1; // 0 circle, 1 polygon, 2 square
		public int CustomerConfig;
		public int locked;
		public int GeoFenceId;
		public string Userid;
		public string Name;
		public List<Coordinate> pol;
		/// <summary>
		/// Once set, Init returns early, so the edge tables reflect pol as it was on the first
		/// successful call.
		/// </summary>
		bool Initiated = false;
		double circ_long;
		double circ_lat;
		double circ_rad;

		public GeoFence() { }

		public GeoFence(Square _square, string _name)
		{
			type = 2;
			Name = _name;
		}

		public GeoFence(Circle _circle, string _name) 
		{
			type = 0;
			Name = _name;
			circ_long = _circle.x;
			circ_lat = _circle.y;
			circ_rad = _circle.radius;
		}

		/// <summary>
		/// Per-edge tables filled by Init for the crossing test, sized for 50 vertices and enlarged by Init when needed.
		/// </summary>
		double[] constant = new double[50]; 
		double[] multiple = new double[50]; 
		double[] polyX = new double[50]; //npol default 50 items
		double[] polyY = new double[50]; //npol default 50 items

		public void Init()
		{
			// With no pol, type keeps its constructed value, so CoordinateInside answers false for
			// that fence.
			if (Initiated || pol == null)
				return;
			type = 1; //support any form of polygons
			// Arrays only grow; a polygon with fewer vertices uses just the first pol.Count
			// entries.
			if (pol.Count > polyX.Length)
			{
				constant = new double[pol.Count];
				multiple = new double[pol.Count];
				polyX = new double[pol.Count];
				polyY = new double[pol.Count];
			}
			// j trails i as the previous vertex and starts at the last one, so the first edge
			// closes the polygon.
			int j = pol.Count - 1;
			for (int i = 0; i < pol.Count; i++)
			{
				polyX[i] = pol[i].x;
				polyY[i] = pol[i].y;
			}

			for (int i = 0; i < pol.Count; i++)
			{
				// A horizontal edge would divide by zero, and the strict/non-strict test in
				// CoordinateInside never counts it as crossed.
				if (polyY[j] == polyY[i])
				{
					constant[i] = polyX[i];
					multiple[i] = 0;
				}
				else
				{
					// Edge j→i gives x = constant + y·multiple; for j = (0,0) and i = (2,2),
					// multiple = 1 and constant = 2 − 0 − 2 = 0, so x = y.
					constant[i] = polyX[i] - polyY[i] * polyX[j] / (polyY[j] - polyY[i]) + polyY[i] * polyX[i] / (polyY[j] - polyY[i]);
					multiple[i] = (polyX[j] - polyX[i]) / (polyY[j] - polyY[i]);
				}
				j = i;
			}

			Initiated = true;
		}

		public bool CoordinateInside(Coordinate c3)
		{
			if (type != 1)
				return false;
			
			double x = c3.x;
			double y = c3.y;

			// Relies on the tables from Init and their length matching pol.Count.
			int j = pol.Count-1;
			bool oddNodes = false;
		
			for (int i = 0; i < pol.Count; i++)
			{
				// One endpoint strictly below y and the other at or above it, so a vertex lying
				// exactly at height y is counted once.
				if ((polyY[i] < y && polyY[j] >= y
					|| polyY[j] < y && polyY[i] >= y))
				{
					// Toggles when the edge crosses left of the point; for square
					// (0,0),(4,0),(4,4),(0,4) and point (1,1), only the x = 0 edge counts, giving
					// inside.
					oddNodes ^= (y * multiple[i] + constant[i] < x);
				}
				j = i;
			}

			return oddNodes; 
        }
	};
		
	public class GeoFences : List<GeoFence>
	{
		object GeoFencesSync = new object ();

		//geofenceids returns all geofences in which the coordinate is residing
		public bool CoordinateInsideGeoFences(Coordinate c, ref List<int> geofenceids)
		{
			// The caller's list is replaced on every call, and the result is true if at least one
			// fence matched.
			geofenceids = new List<int> ();
			bool ret = false;
			lock (GeoFencesSync) {
				foreach (var it in this) {

					it.Init (); //init if not done earlier
					if (it.CoordinateInside (c)) {
						geofenceids.Add (it.GeoFenceId);
						ret = true;
					}
				}
			}
			return ret;
		}
	}

	public class StaticDiversionDesc
	{
		public int id;
		public int menuid;
		public int statictype;
		public int statictypeid;
		public int enable;
		public int active;
		public bool admin;
		public bool locked;
		public string q1;
		public string name;
		public int timeid;

		public StaticDiversionDesc() {}
	}

}
