// Hides Android's navigation bar through the device plugin; there is no device bar here, so nothing to hide.
public static class DisableSystemUI
{
	public static void DisableNavUI() { }
}
