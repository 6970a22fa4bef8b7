// A stand-in for the AirPush SmartWall ad plug-in: it shows no ad.
using UnityEngine;

public class AirScript {
	public static void startAirSmartWallAd () {
		Debug.Log("AirScript: SmartWall ad (stand-in, no ad shown)");
	}
}
