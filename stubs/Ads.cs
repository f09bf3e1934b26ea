// Stand-ins for the ad services the game calls, RevMob and the banner AdvertisementHandler: no
// network and no ads, they print what they were asked to do.
using System;
using System.Collections.Generic;

public class RevMob
{
	public static RevMob Start(Dictionary<string, string> appIds, string name)
	{
		Console.WriteLine("ads: RevMob session started for " + name);
		return new RevMob();
	}

	public void ShowFullscreen()
	{
		Console.WriteLine("ads: fullscreen ad shows");
	}
}

public static class AdvertisementHandler
{
	public static void HideAds()
	{
		Console.WriteLine("ads: banners hidden");
	}
}
