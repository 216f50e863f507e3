/*
 * Declares callback delegates for message loading, attachment transfer progress and orientation
 * logging and movement.
 */
using static TeltaLix.MobComm;

namespace Cybebex
{
	public delegate void MessageCallBack(bool earlier);

	public delegate void AttachmentDownloadProgress(int progressbytes);
	public delegate void AttachmentUploadProgress(int attachmenttype, string filename, string chatuserid, int bytes, bool done);

	public delegate void OrientationLoggingCallback(string s);

	public delegate void OrientationMovementCallback();
}
