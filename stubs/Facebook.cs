// Stand-in for the Facebook SDK (a sign-in service): Init reports that it is done at once, and
// nobody is ever logged in.
namespace Facebook
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isGameShown);
}

public static class FB
{
	public static bool IsLoggedIn { get { return false; } }
	public static void Init(Facebook.InitDelegate onInitComplete, Facebook.HideUnityDelegate onHideUnity = null) { onInitComplete(); }
}
