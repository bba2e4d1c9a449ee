// The game scene as Unity would load it, built in code: each public field is set as the Inspector
// would. Sprites and clips are blank placeholders named like the art they stand for.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Building a scene empties the shared object list and the shown-ad set, then creates every object
/// anew. Each new GameObject registers itself with PlayerLoop, and no Start runs until the first
/// PlayerLoop.Frame.
/// </summary>
public class GameScene
{
	// The items named in ItemManager's caption switch.
	public static readonly string[] Items = {
		"Item_Balloon_00", "Item_BambooGrass00_00", "Item_BambooGrass01_00", "Item_Battery_00", "Item_BlueKey_00",
		"Item_Coin00_00", "Item_Coin01_00", "Item_Crayon_00", "Item_Development_00", "Item_Dice_00",
		"Item_ExtraItem_00", "Item_ExtraItem_01", "Item_ExtraItem_02", "Item_ExtraItem_03", "Item_ExtraItem_04",
		"Item_Glue_00", "Item_GreenKey_00", "Item_LastKey_00", "Item_Loupe_00", "Item_Magnet_00",
		"Item_Paper_00", "Item_Photo_00", "Item_RedKey_00", "Item_Scissors_00", "Item_Scissors_01",
		"Item_SmallKey_00", "Item_StringMagnet_00", "Item_String_00", "Item_Sunglasses_00", "Item_Thumbtack_00",
		"Item_YellowKey_00"
	};

	/// <summary>
	/// These are kept so the host and the tests can reach the built managers and buttons without a
	/// name lookup.
	/// </summary>
	public ItemManager itemManager;
	public SoundManager soundManager;
	public GameManager gameManager;
	public TitleBackBtnObject titleBackBtn;
	public ReviewBtnObject reviewBtn;

	public GameScene()
	{
		// Each new GameObject adds itself to this list. Without the clear, a second scene would
		// leave the first scene's objects in the frame loop, and lookups such as FindObjectOfType
		// could return the old components.
		PlayerLoop.objects.Clear();
		// The ad set lives on a static instance, so ads shown by an earlier scene's GameManager
		// would otherwise still count as shown.
		AdfurikunUtility.instance.shownCustomSizeAds.Clear();

		gameManager = new GameObject("GameManager").AddComponent<GameManager>();
		gameManager.ad0 = 1000;
		gameManager.ad1 = 1001;
		gameManager.ad2 = 1002;
		gameManager.ad3 = 1003;
		// There are four views, one per ad slot, and all start inactive. On non-Japanese systems
		// GameManager's Start activates index 0.
		gameManager.nativeAd = Enumerable.Range(0, 4).Select(i => Hidden("NativeAd" + i)).ToArray();

		itemManager = new GameObject("ItemManager").AddComponent<ItemManager>();
		itemManager.GameObj = gameManager.gameObject;
		itemManager.ItemListButton = Enumerable.Range(0, 5).Select(i => Make<Image>("ItemBtn0" + i).gameObject).ToArray();
		// The sprites and the target panels are both built from Items in the same order, so index
		// i of each refers to the same item.
		itemManager.ItemSprite = Items.Select(item => new Sprite { name = item }).ToArray();
		itemManager.ItemTargetPanel = Items.Select(Hidden).ToArray();
		itemManager.ItemPanel = Hidden("ItemPanel");
		itemManager.itemBackPanel = Hidden("itemBackPanel");
		itemManager.ItemImagePanel = Make<Image>("ItemImagePanel").gameObject;
		itemManager.TextBox = Hidden("TextBox");
		itemManager.Text = Make<Text>("Text").gameObject;
		itemManager.hintManager = Make<HintManager>("HintManager");

		soundManager = new GameObject("SoundManager").AddComponent<SoundManager>();
		soundManager.slider = Make<Slider>("SESlider");
		soundManager.BgmSlider = Make<Slider>("BGMSlider");
		soundManager.audioSource = Make<AudioSource>("SESource");
		soundManager.bgmSource = Make<AudioSource>("BGMSource");
		// Each public AudioClip field gets a clip named after the field, so a played clip's name
		// reads as that field, e.g. "moveAudio".
		foreach (FieldInfo field in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
		{
			field.SetValue(soundManager, new AudioClip { name = field.Name });
		}

		Image fadeImage = Make<Image>("FadeImage");
		// The fade starts transparent, unlike Image's default of opaque white.
		fadeImage.color = new Color(0f, 0f, 0f, 0f);
		Make<FadeManager>("FadeManager").fadeImage = fadeImage;
		Make<MysteryManager>("MysteryManager");
		titleBackBtn = Make<TitleBackBtnObject>("TitleBackBtn");
		reviewBtn = Make<ReviewBtnObject>("ReviewBtn");
	}

	static T Make<T>(string name) where T : Component, new()
	{
		return new GameObject(name).AddComponent<T>();
	}

	/// <summary>
	/// An object with no components that starts inactive, so the frame loop skips it and
	/// FindObjectOfType ignores it until something activates it.
	/// </summary>
	static GameObject Hidden(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}
}
