using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Fades a full-screen overlay to black, loads the next scene, then fades back in over the same
/// time.
/// </summary>
public class FadeManager : MonoBehaviour {
	//フェード用の画像
	public Image fadeImage;

	private static FadeManager instance;
	private string nextScene = null;
	private float interval;
	private float time;
	private bool isFadeIn = false;

	/// <summary>
	/// Looked up lazily and logs an error, returning null, when no FadeManager is in the scene.
	/// </summary>
	public static FadeManager Instance
	{
		get
		{
			if(instance == null)
			{
				instance = (FadeManager) FindObjectOfType(typeof(FadeManager));
				if (instance == null)
				{
					Debug.LogError("FadeManager Instance Error");
				}
			}
			return instance;
		}
	}

	public void LoadScene (string scene, float interval) {
		nextScene = scene;
		this.interval = interval;
		time = 0f;
		isFadeIn = false;
	}

	void Update () {
		if (nextScene == null && !isFadeIn) {
			return;
		}
		time += Time.deltaTime;
		if (time > interval) {
			time = interval;
		}
		float alpha = time / interval;
		fadeImage.color = new Color (0f, 0f, 0f, isFadeIn ? 1f - alpha : alpha);
		if (time < interval) {
			return;
		}
		time = 0f;
		if (isFadeIn) {
			isFadeIn = false;
		} else {
			// The scene is loaded once, when the screen is black.
			SceneManager.LoadScene (nextScene);
			nextScene = null;
			isFadeIn = true;
		}
	}
}
