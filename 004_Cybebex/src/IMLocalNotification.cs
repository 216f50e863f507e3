/// <summary>
/// Contract for showing a local notification with a header and text.
/// </summary>
public interface IMLocalNotification
{
	void showNotification(string header, string text);
}
