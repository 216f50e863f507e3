namespace Harlow
{
	/// <summary>
	/// Field type bytes from a dBASE header; both upper and lower case letters occur, so each kind
	/// has two members.
	/// </summary>
	internal enum DbFieldType : byte
	{
		/// <summary> A Character field </summary>
		C = 0x43,
		/// <summary> A Date field </summary>
		D = 0x44,
		/// <summary> A Float field </summary>
		F = 0x46,
		/// <summary> A Numeric field </summary>
		N = 0x4E,
		/// <summary> A Logical field </summary>
		L = 0x4C,

		/// <summary> A Character field </summary>
		c = 0x63,
		/// <summary> A Date field </summary>
		d = 0x64,
		/// <summary> A Float field </summary>
		f = 0x66,
		/// <summary> A Numeric field </summary>
		n = 0x6E,
		/// <summary> A Logical field </summary>
		l = 0x6C,
	}

	/// <summary>
	/// Values match shapefile type codes, so members must keep their numbers.
	/// </summary>
	public enum ShapeType
	{
		Null = 0,
        Point = 1,
        MultiLineString = 3,
        Polygon = 5,
        Multipoint = 8

		//Note not all the possibly shapes are listed here, just the ones we use.
	}
}
