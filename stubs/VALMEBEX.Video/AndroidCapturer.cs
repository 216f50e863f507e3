// Stand-in for the VALMEBEX video library's binding: AndroidCapturer members that 002's partial class lacks.
using System;
using Android.Runtime;

namespace VALMEBEX.Video
{
	public partial class AndroidCapturer
	{
		// The body of the generated property setters (002's properties name it in their set accessors).
		void CallSetter (ref IntPtr id, string name, string signature, JValue value)
			=> Setter.Call (Handle, class_ref, ThresholdClass, GetType () == ThresholdType, ref id, name, signature, value);

		const string ctor_sig = "(Landroid/content/Context;Lfm/video/Scale;Landroid/view/TextureView;)V";

		[Register (".ctor", ctor_sig, "")]
		public AndroidCapturer (Android.Content.Context p0, Scale p1, Android.Views.TextureView p2) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;
			if (GetType () != typeof (AndroidCapturer)) {
				SetHandle (JNIEnv.StartCreateInstance (GetType (), ctor_sig, new JValue (p0), new JValue (p1), new JValue (p2)), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, ctor_sig, new JValue (p0), new JValue (p1), new JValue (p2));
				return;
			}
			if (id_ctor_Landroid_content_Context_Lfm_video_Scale_Landroid_view_TextureView_ == IntPtr.Zero)
				id_ctor_Landroid_content_Context_Lfm_video_Scale_Landroid_view_TextureView_ = JNIEnv.GetMethodID (class_ref, "<init>", ctor_sig);
			SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Lfm_video_Scale_Landroid_view_TextureView_, new JValue (p0), new JValue (p1), new JValue (p2)), JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Lfm_video_Scale_Landroid_view_TextureView_, new JValue (p0), new JValue (p1), new JValue (p2));
		}

		[Register ("initialize", "(Lfm/video/CaptureEvent;)V", "GetInitialize_Lfm_video_CaptureEvent_Handler")]
		public virtual void Initialize (ICaptureEvent p0)
		{
			if (id_initialize_Lfm_video_CaptureEvent_ == IntPtr.Zero)
				id_initialize_Lfm_video_CaptureEvent_ = JNIEnv.GetMethodID (class_ref, "initialize", "(Lfm/video/CaptureEvent;)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_initialize_Lfm_video_CaptureEvent_, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "initialize", "(Lfm/video/CaptureEvent;)V"), new JValue (p0));
		}

		[Register ("setRotation", "(Landroid/view/Display;)Z", "GetSetRotation_Landroid_view_Display_Handler")]
		public virtual bool SetRotation (Android.Views.Display p0)
		{
			if (id_setRotation_Landroid_view_Display_ == IntPtr.Zero)
				id_setRotation_Landroid_view_Display_ = JNIEnv.GetMethodID (class_ref, "setRotation", "(Landroid/view/Display;)Z");
			if (GetType () == ThresholdType)
				return JNIEnv.CallBooleanMethod (Handle, id_setRotation_Landroid_view_Display_, new JValue (p0));
			return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setRotation", "(Landroid/view/Display;)Z"), new JValue (p0));
		}
	}
}
