using System;
using static TeltaLix.MobComm;

namespace Cybebex
{
	public delegate bool DialCallBack(string number, string prefix, bool prompt, string dispname, string numberorg, UserStatus us);

	public delegate void GotProgramNameCallBack(string programname, string programnamelong);

	public delegate void GotResellerData(string respic, string companyname);

	public delegate void HandleOkToEditQik(string header, string text, Action ok);

	public delegate void HandleReqWebViewBackDelegate2(string url, string title, string iconname);

	public delegate void HeadPhonesPlugged(bool pluggedin);

	public delegate void InACallButtonCallBack(int button);

	public delegate void InitProgressCallBack(string message);

	public delegate void LarmProfileChanged();

	public delegate void LocationConfigCallBack();

	public delegate void ReDrawGuiCallBack();

	public delegate void RefreshMapLayersCallBack();

	public delegate void ServerRefreshCallBack();

	public delegate void SessionTimeCallBack(int secondsLeft);

	public delegate Message AddAttachmentThumbnail(Message mess);

	public delegate byte[] CreateXamarinContactThumbNail(Xamarin.Contacts.Contact contact);

	public delegate void PartialUpdate(GartaTec.UserStatuses users);

	public delegate void RealUpdate(GartaTec.UserStatuses users);
}
