/*
 * Singleton component whose object survives scene loads, exposing four public methods that each
 * take one string.
 */
using UnityEngine;

public class AppsFlyerManager : UI_Singleton<AppsFlyerManager> {
	void Awake () {
		DontDestroyOnLoad (gameObject);
	}

	public void didReceiveConversionData (string conversionData) {
	}

	public void didReceiveConversionDataWithError (string error) {
	}

	public void onAppOpenAttribution (string validateResult) {
	}

	public void onAppOpenAttributionFailure (string error) {
	}
}
