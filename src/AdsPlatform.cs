/// <summary>The ad networks AdsController shows ads from.</summary>
public enum AdsPlatform
{
	AdMob,
	Chartboost,
}
