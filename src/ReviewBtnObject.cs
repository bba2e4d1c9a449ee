/*
 * Plays the decision sound, then opens the review address stored in PlayerPrefs for Android or
 * iOS. On other platforms only the sound plays.
 */
using UnityEngine;
using DG.Tweening;

public class ReviewBtnObject : MonoBehaviour {

    public void goReviewBtn()
    {
        SoundManager.Instance.PlayDecisionAudio();
        if(Application.platform == RuntimePlatform.Android) {
            Application.OpenURL(PlayerPrefs.GetString("Android_Review"));
        }
        else if(Application.platform == RuntimePlatform.IPhonePlayer) {
            Application.OpenURL(PlayerPrefs.GetString("iOS_Review"));
        }
    }
}
