/*
 * Plays a video stream from a fixed RTSP address inside a fragment. OnCreate caches the host
 * activity. OnCreateView then builds a VideoView in code, starts playback and attaches playback
 * controls.
 */
using System;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Content;
using Android.Content.PM;
using Android.Widget;

namespace Cybebex
{
    public class VideoViewFragment : Fragment
    {
        private string rtspAdress = "rtsp://192.168.1.100:1935/liksomdu/fromcam";
        CybebexActivity activity;
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The cast throws if the fragment is attached to any activity other than
            // CybebexActivity.
            this.activity = (CybebexActivity)this.Activity;
        }

        /// <summary>
        /// The inflater and container go unused because the view is built directly. It uses the
        /// activity cached in OnCreate as its context, which the fragment lifecycle runs before
        /// this method.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // No layout is involved, so the returned VideoView is the fragment's whole view.
            VideoView videoView = new VideoView(this.activity);
            videoView.SetVideoURI(Android.Net.Uri.Parse(rtspAdress));
            videoView.Start();
            videoView.SetMediaController(new MediaController(this.activity));
            videoView.RequestFocus();
            return videoView;
        }
    }
}
