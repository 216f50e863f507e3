// Stand-in for javax.microedition.khronos.opengles.GL10: the OpenGL ES 1.0 interface.
using Android.Runtime;

namespace Javax.Microedition.Khronos.Opengles
{
	[Register ("javax/microedition/khronos/opengles/GL10", "", "")]
	public partial interface IGL10 : IJavaObject
	{
	}
}
