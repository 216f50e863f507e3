// Stand-in for Android's android.opengl.GLSurfaceView and its Renderer interface: a surface drawn with OpenGL.
using System;
using Android.Runtime;
using Javax.Microedition.Khronos.Egl;
using Javax.Microedition.Khronos.Opengles;

namespace Android.Opengl
{
	[Register ("android/opengl/GLSurfaceView", DoNotGenerateAcw = true)]
	public partial class GLSurfaceView : Android.Views.SurfaceView
	{
		protected GLSurfaceView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		[Register ("android/opengl/GLSurfaceView$Renderer", "", "")]
		public partial interface IRenderer : IJavaObject
		{
			void OnDrawFrame (IGL10 gl);
			void OnSurfaceChanged (IGL10 gl, int width, int height);
			void OnSurfaceCreated (IGL10 gl, EGLConfig config);
		}
	}
}
