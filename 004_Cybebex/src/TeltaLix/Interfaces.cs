/*
 * Declares contracts for storing attachment files, running an action on the UI thread, and passing
 * resume and pause events to a data source.
 */
using System;

namespace TeltaLix
{
    public interface IAttachemntDataHelper
    {
        void CheckAttachmentDirectory();
        /// <summary>
        /// Reports success as a bool and passes error text back through ref errmsg; GetAttachment
        /// also hands its bytes back through ref data.
        /// </summary>
        bool SaveToAttachmentDirectory(byte[] data, string filename, ref string errmsg);
        bool GetAttachment(ref byte[] data, string filename, ref string errmsg);
        bool AttachmentExists(string filename);
    }

    public interface IDispatchOnUIThread
    {
        void Invoke(Action action);
    }

    public interface ICybebexDataSoource
    {
        void OnResume();
        void OnPause();
    }
}
