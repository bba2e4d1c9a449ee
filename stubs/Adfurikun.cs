// Stand-in for the Adfurikun ad SDK: it shows no ads. It keeps which custom-size ads are on screen
// and prints each change.
using System;
using System.Collections.Generic;

public class AdfurikunUtility
{
	public static readonly AdfurikunUtility instance = new AdfurikunUtility();

	public readonly HashSet<int> shownCustomSizeAds = new HashSet<int>();

	public void showCustomSizeAd(int id)
	{
		if (shownCustomSizeAds.Add(id))
		{
			Console.WriteLine("Adfurikun: custom-size ad " + id + " shown");
		}
	}

	public void hideCustomSizeAd(int id)
	{
		if (shownCustomSizeAds.Remove(id))
		{
			Console.WriteLine("Adfurikun: custom-size ad " + id + " hidden");
		}
	}
}
