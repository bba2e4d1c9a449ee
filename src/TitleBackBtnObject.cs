/*
 * Button handlers for leaving play. Each plays the decision sound and calls
 * Resources.UnloadUnusedAssets, then either fades to another scene through FadeManager or opens an
 * external page on Android or iOS.
 */
using UnityEngine;

public class TitleBackBtnObject : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

    public void pushTitleBackBtn()
    {
        SoundManager.Instance.PlayDecisionAudio();
        Resources.UnloadUnusedAssets();
        FadeManager.Instance.LoadScene(
                                       "TitleScene",    // フェード後にロードするシーン名
                                       1.6f
                                       );     // フェードにかかる時間（秒）
    }

    /// <summary>
    /// Opens the same address on Android and iOS. Other platforms open nothing.
    /// </summary>
    public void goOtherApp()
    {
        SoundManager.Instance.PlayDecisionAudio();
        Resources.UnloadUnusedAssets();
        if (Application.platform == RuntimePlatform.Android) {
            Application.OpenURL("http://apps.example/?page_id=1775");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer) {
            Application.OpenURL("http://apps.example/?page_id=1775");
        }
    }

    /// <summary>
    /// Stores BonusGame as 1 before starting the 0.5-second fade into GameScene.
    /// </summary>
    public void goBonusBtn()
    {
        SoundManager.Instance.PlayDecisionAudio();
        Resources.UnloadUnusedAssets();

        PlayerPrefs.SetInt("BonusGame", 1);

        FadeManager.Instance.LoadScene(
                                       "GameScene",    // フェード後にロードするシーン名
                                       0.5f
                                       );     // フェードにかかる時間（秒）
    }
}
