// Stand-in for the Android navigation-bar plugin: there is no device bar here, so nothing to hide.
public static class DisableSystemUI
{
	public static void DisableNavUI() { }
}
