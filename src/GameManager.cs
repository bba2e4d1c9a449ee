using UnityEngine;

/// <summary>
/// Keeps which of the four ad slots is on screen. Japanese systems show Adfurikun custom-size ads,
/// other systems show the native ad views in the scene, one per slot.
/// </summary>
public class GameManager : MonoBehaviour {
	//Adfurikun custom-size ad ids
	public int ad0;
	public int ad1;
	public int ad2;
	public int ad3;
	//Native ad views
	public GameObject[] nativeAd;

	private bool nowAdfuri00 = false;
	private bool nowAdfuri01 = false;
	private bool nowAdfuri2 = false;
	private bool nowAdfuri3 = false;

	//初期設定
	void Start () {
		// The slot 0 ad is shown from the start.
		if (Application.systemLanguage != SystemLanguage.Japanese) {
			showNative(0);
		} else {
			AdfurikunUtility.instance.showCustomSizeAd (ad0);
		}
		nowAdfuri00 = true;
	}

	public bool getNowAdfuri00 () {
		return nowAdfuri00;
	}
	public void setNowAdfuri00 (bool isNow) {
		nowAdfuri00 = isNow;
	}
	public bool getNowAdfuri01 () {
		return nowAdfuri01;
	}
	public void setNowAdfuri01 (bool isNow) {
		nowAdfuri01 = isNow;
	}
	public bool getNowAdfuri2 () {
		return nowAdfuri2;
	}
	public void setNowAdfuri2 (bool isNow) {
		nowAdfuri2 = isNow;
	}
	public bool getNowAdfuri3 () {
		return nowAdfuri3;
	}
	public void setNowAdfuri3 (bool isNow) {
		nowAdfuri3 = isNow;
	}

	public int getAd0 () {
		return ad0;
	}
	public int getAd1 () {
		return ad1;
	}
	public int getAd2 () {
		return ad2;
	}
	public int getAd3 () {
		return ad3;
	}

	//Native
	public void hideNative () {
		for (int i = 0; i < nativeAd.Length; i++) {
			nativeAd[i].SetActive(false);
		}
	}
	public void showNative (int slot) {
		nativeAd[slot].SetActive(true);
	}
}
