/*
 * Plays every sound effect through one shared audioSource and background music through bgmSource,
 * with both volumes driven by sliders and stored in PlayerPrefs. Start loads the saved volumes
 * into the sliders and sources, and Update polls the sliders each frame, saving whenever a value
 * changes. Each Play method replaces audioSource.clip and restarts it, so a new effect cuts off
 * one still playing. Other scripts reach it through the lazily found Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour {
	public Slider slider;
	public Slider BgmSlider;

	/// <summary>
	/// Last applied slider values. Each frame compares them with the sliders to detect changes.
	/// </summary>
	private float level;
	private float bgmlevel;
    private static SoundManager instance;
	public AudioSource audioSource;
	public AudioSource bgmSource;

	public AudioClip decisionAudio;
	public AudioClip getItemAudio;
	public AudioClip donotOpenDoorAudio;
	public AudioClip coverOpenAudio;
	public AudioClip knobAudio;
	public AudioClip putCupAudio;
	public AudioClip pushButtonAudio;
	public AudioClip openDoorAudio;
	public AudioClip moveAudio;
	public AudioClip switchOn;
	public AudioClip KeyOpen;
	public AudioClip DoNotOpen;
	public AudioClip Locker;
	public AudioClip CoinInsert;
	public AudioClip PutCrayon;

	public AudioClip Fusen;
	public AudioClip Scissors;
	public AudioClip Gabyo;
	public AudioClip KeyOpen01;

	/// <summary>
	/// Found once with FindObjectOfType and cached. Logs an error and returns null when no
	/// SoundManager exists in the scene.
	/// </summary>
	public static SoundManager Instance
	{
        get
        {
            if(instance == null)
            {
                instance = (SoundManager) FindObjectOfType(typeof(SoundManager));
                if (instance == null) 
                {
                    Debug.LogError("SoundManager Instance Error");
                }
			}
            return instance;
		}
	}

	//初期設定
	void Start () {
		//Get Setting volume data
		slider.value = PlayerPrefs.GetFloat("SEVol", 0.5f);
		// A missing key defaults to half volume, 0.5.
		level = slider.value;
		audioSource.volume = slider.value;

		BgmSlider.value = PlayerPrefs.GetFloat("BGMVol", 0.5f);
		bgmlevel = BgmSlider.value;
		bgmSource.volume = BgmSlider.value;
	}
	
	// Update is called once per frame
	void Update () {
		//Check SE Volume
		if (slider.value != level)
		{
			// Written only on frames where the slider moved, so idle frames do no PlayerPrefs
			// work.
			level = slider.value;
			audioSource.volume = slider.value;
			//Save SE volume
			PlayerPrefs.SetFloat("SEVol", audioSource.volume);
		}

		//Check BGM Volume
		if (BgmSlider.value != bgmlevel)
		{
			bgmlevel = BgmSlider.value;
			bgmSource.volume = BgmSlider.value;
			//Save BGM volume
			PlayerPrefs.SetFloat("BGMVol", bgmSource.volume);
		}
	}

	//ゴミ箱
	public void PlayKeyOpen01 () {
		audioSource.clip = KeyOpen01;
		audioSource.Play ();
	}
	public void PlayGabyo () {
		audioSource.clip = Gabyo;
		audioSource.Play ();
	}
	/// <summary>
	/// Stops whatever audioSource is playing, not only the Gabyo clip.
	/// </summary>
	public void StopGabyo () {
		audioSource.Stop ();
	}

	//ハサミ
	public void PlayScissors () {
		audioSource.clip = Scissors;
		audioSource.Play ();
	}

	//付箋音
	float volumeBeforeFusen;
	/// <summary>
	/// Plays at 40% of the current effect volume with a floor of 0.1. At 0.5 it plays at 0.2; at
	/// 0.2 the 0.08 is raised to 0.1. level is not changed, so Update keeps the lowered volume
	/// until the slider moves.
	/// </summary>
	public void PlayFusen () {
		volumeBeforeFusen = audioSource.volume;
		audioSource.clip = Fusen;
		float fusenVolume = audioSource.volume * 0.4f;
		if (fusenVolume < 0.1f) {
			fusenVolume = 0.1f;
		}
		audioSource.volume = fusenVolume;
		audioSource.Play ();
	}
	/// <summary>
	/// Meant to follow PlayFusen. Before any PlayFusen the stored value is 0, so calling this would
	/// silence the effects.
	/// </summary>
	public void backVolume () {
		audioSource.volume = volumeBeforeFusen;
	}


	//クレヨン差し込む
	public void PlayPutCrayon () {
		audioSource.clip = PutCrayon;
		audioSource.Play ();
	}

	//メモリーカード差し込み
	public void PlayCoinInsert () {
		audioSource.clip = CoinInsert;
		audioSource.Play ();
	}

	//ロッカー音
	public void PlayLocker () {
		audioSource.clip = Locker;
		audioSource.Play ();
	}

	//だめーー
	public void PlayDoNotOpen () {
		audioSource.clip = DoNotOpen;
		audioSource.Play ();
	}
	//解除音
	public void PlayKeyOpen () {
		audioSource.clip = KeyOpen;
		audioSource.Play ();
	}

	//ボタン　スイッチON
	public void PlaySwitchOn () {
		audioSource.clip = switchOn;
		audioSource.Play ();
	}
    //移動
	public void PlaymoveAudio () {
		audioSource.clip = moveAudio;
		audioSource.Play ();
	}
    //タッチ無効
	public void PlayDecisionAudio () {
		audioSource.clip = decisionAudio;
		audioSource.Play ();
	}
    //アイテム取得
	public void PlayGetItemAudio () {
		audioSource.clip = getItemAudio;
		audioSource.Play ();
	}
    //扉開かない
	public void PlayDoNotOpenAudio () {
		audioSource.clip = donotOpenDoorAudio;
		audioSource.Play ();
	}
    //扉回す
	public void PlayKnobAudio () {
		audioSource.clip = knobAudio;
		audioSource.Play ();
	}
    //Cover
	public void PlayCoverOpenAudio () {
		audioSource.clip = coverOpenAudio;
		audioSource.Play ();
	}
    //PutCup
	public void PlayPutCupAudio () {
		audioSource.clip = putCupAudio;
		audioSource.Play ();
	}
    //PushButton
	public void PlayPushButtonAudio () {
		audioSource.clip = pushButtonAudio;
		audioSource.Play ();
	}
    //OpenDoor
	public void PlayOpenDoorAudio () {
		audioSource.clip = openDoorAudio;
		audioSource.Play ();
	}
}
