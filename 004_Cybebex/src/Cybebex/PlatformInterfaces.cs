/*
 * Platform-neutral contracts each platform implements for attachments, audio capture, flashlight,
 * location, calls, medical data, unzipping, permissions, sounds, email and background services.
 * Members that could need platform types take object, as AttachmentResult does, and long-running
 * work returns Task or Task<bool>.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TeltaLix;

namespace Cybebex
{
	public interface IAttachmentHelper
	{
		string Filename { get; set; }
		Task<bool> CheckAvailability();
		Task<bool> TakeAlarmPhoto(Func<byte[], bool> p);
		void AttachmentResult(int requestCode, object intent, object activity);
		event Action ShouldTakePicture;
	}

	public interface IAudioStream
	{
		/// <summary>
		/// Captured audio arrives as byte arrays through this event after Start succeeds.
		/// </summary>
		event EventHandler<EventArgs<byte[]>> OnBroadcast;
		int SampleRate { get; }
		int BufferSize { get; }
		object AudioFormat { get; }
		int ChannelCount { get; }
		int BitsPerSample { get; }
		IEnumerable<int> SupportedSampleRates { get; }
		Task<bool> Start(int sampleRate);
		Task Stop();
		void SetHeader();
	}

	public interface IFlashlight
	{
		void Set(bool on);
	}

	public interface IGetCurrentLocation
	{
		/// <summary>
		/// A settable delegate property rather than an event, so assigning it replaces any handler
		/// set earlier.
		/// </summary>
		LocationUpdatedDelegate LocationUpdated { get; set; }
		Coordinate GetCurrentLocation();
		bool MakeSureLocationIsOn();
	}

	public interface IMCall
	{
		bool Supported { get; }
		bool MakeCall(string number, string displayname, bool speaker);
		bool CancelActiveCall();
	}

	public interface IMedicalData
	{
		string dateOfBirth { get; }
		string biologicalSex { get; }
		string blodType { get; }
	}

	public interface IMunzip
	{
		bool Unzip(string source, string dest);
	}

	public interface IPermissions
	{
		Task<bool> CameraPermission();
		Task<bool> LocationPermission();
	}

	public interface IPlaySound
	{
		void PlaySound(string soundname);
		void LoopSound(string soundname, bool start);
	}

	public interface ISendEmail
	{
		/// <summary>
		/// The attachment path defaults to an empty string when none is given.
		/// </summary>
		bool SendEmail(string emailadresses, string title, string body, string attachmentfilepath = "");
	}

	public interface IStartStopBackgroundServices
	{
		void CheckServicesStartStop();
	}
}
