/// <summary>
/// Holds the updater's fixed user-facing texts as instance fields M000 to M007, with one shared
/// instance in the static msg field so callers can read them without creating their own.
/// </summary>
public class MessageInfomation
{
    public string M000 = "Infomation";
    public string M001 = "Please close all applications and try again.";
    public string M002 = "Get updated file list unsuccessful, please try again later.";
    public string M003 = "Check version error, please try again later.";
    public string M004 = "Update version successful. Would you like to launch the application now?";
    public string M005 = "Could not launch application, please contact support team.";
    public string M006 = "You are using the latest version.";
    public string M007 = "Are you sure you want to close the application?";
    public static MessageInfomation msg = new MessageInfomation();
}
