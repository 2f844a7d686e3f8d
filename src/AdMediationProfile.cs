/*
 * Holds mediation settings: weighted ad networks plus three auto-show intervals, one per ad kind,
 * each defaulting to -1.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdMediationProfile
{
	public List<AdNetworkProfile> adNetworkProfiles;

	public int autoShowInterstitialInterval = -1;
	public int autoShowVideoInterval = -1;
	public int autoShowIncentivizedAdInterval = -1;
}

public class AdNetworkProfile
{
	public AdNetworkType network;
	public int weight;
}
