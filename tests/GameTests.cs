// One test for each thing that the game does, then the rules that those rest on. The scripts run on
// the stand-in engine in the game scene that the start builds, with its frame loop. The engine's state
// is static, so the tests run one at a time and each sets what it reads.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test calls Start first, and each call replaces scene and items with a freshly built scene.
/// </summary>
public class GameTests
{
	GameScene scene;
	ItemManager items;

	/// <summary>
	/// The prefs text is written to the file before the scene is built, so its key=value lines are
	/// what the scripts read on first use.
	/// </summary>
	void Start(string prefs = "", SystemLanguage language = SystemLanguage.English, RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
	{
		// Each call uses a new temp file, and setting FilePath drops the cached prefs, so no
		// values carry over from an earlier test.
		PlayerPrefs.FilePath = Path.GetTempFileName();
		File.WriteAllText(PlayerPrefs.FilePath, prefs);
		Application.systemLanguage = language;
		Application.platform = platform;
		Application.openedURL = null;
		SceneManager.loadedScene = null;
		// The private static instance field of each of these types is cleared by reflection. Their
		// lazy lookups then find the new scene's components, not those of the previous scene.
		foreach (Type singleton in new[] { typeof(SoundManager), typeof(MysteryManager), typeof(FadeManager) })
		{
			singleton.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}
		scene = new GameScene();
		items = scene.itemManager;
		// One 0.1 s frame runs every behaviour's Start and first Update before the test acts, so
		// restored items and the slot 0 ad are already in place.
		PlayerLoop.Frame(0.1f);
	}

	/// <summary>
	/// Each frame is 0.1 s, which sets the frame counts in the fade tests.
	/// </summary>
	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			PlayerLoop.Frame(0.1f);
		}
	}

	Image Slot(int i)
	{
		return items.ItemListButton[i].GetComponent<Image>();
	}

	/// <summary>
	/// A slot with no sprite reads as "", so an empty bar is five empty strings.
	/// </summary>
	string[] Slots()
	{
		return Enumerable.Range(0, 5).Select(i => Slot(i).sprite == null ? "" : Slot(i).sprite.name).ToArray();
	}

	/// <summary>
	/// The file on disk is read rather than PlayerPrefs, so only what has been saved shows.
	/// </summary>
	string SavedFile()
	{
		return File.ReadAllText(PlayerPrefs.FilePath);
	}

	// A restart packs saved items to the front.
	[Fact]
	public void StartRestoresSavedItemsPackedToTheFront()
	{
		// There is no item1 key here, so Item_Dice_00 moves from item2 into slot 1, and the
		// rewritten file then lists item0 and item1.
		Start("item0=Item_Balloon_00\nitem2=Item_Dice_00\n");
		Assert.Equal(new[] { "Item_Balloon_00", "Item_Dice_00", "", "", "" }, Slots());
		Assert.Equal(new[] { true, true, false, false, false }, items.ItemListButton.Select(b => b.activeSelf));
		Assert.Equal("item0=Item_Balloon_00\nitem1=Item_Dice_00\n", SavedFile());
	}

	[Fact]
	public void PickingUpFillsTheFirstEmptySlotDimmedAndSavesIt()
	{
		Start();
		items.setItemList("Item_Glue_00");
		Assert.Equal("Item_Glue_00", Slots()[0]);
		Assert.True(items.ItemListButton[0].activeSelf);
		// An alpha of 0.4 marks an unselected slot, and 1 marks the selected one.
		Assert.Equal(0.4f, Slot(0).color.a);
		Assert.Equal("item0=Item_Glue_00\n", SavedFile());
	}

	[Fact]
	public void AnUnknownNameOrAFullBarAddsNothing()
	{
		Start();
		items.setItemList("Item_Nothing_00");
		Assert.Equal(new[] { "", "", "", "", "" }, Slots());
		// Six items go into five slots, so the sixth is dropped and never saved.
		foreach (string item in GameScene.Items.Take(6))
		{
			items.setItemList(item);
		}
		Assert.Equal(GameScene.Items.Take(5), Slots());
		Assert.DoesNotContain(GameScene.Items[5], SavedFile());
	}

	[Fact]
	public void TappingASlotSelectsItThenOpensThePanelThenClosesIt()
	{
		Start();
		items.setItemList("Item_Balloon_00");
		items.setItemList("Item_Coin00_00");
		Assert.Equal("", items.getSelectItemName());

		items.pushItemBtn01();
		Assert.Equal(1f, Slot(1).color.a);
		Assert.Equal(0.4f, Slot(0).color.a);
		Assert.Equal("Item_Coin00_00", items.getSelectItemName());

		// A second tap on the already selected slot opens the panel and clears the selection.
		items.pushItemBtn01();
		Assert.True(items.ItemPanel.activeSelf && items.itemBackPanel.activeSelf && items.TextBox.activeSelf);
		Assert.Equal(new[] { "Item_Coin00_00" }, items.ItemTargetPanel.Where(p => p.activeSelf).Select(p => p.name));
		Assert.Equal(Slot(1).sprite, items.ItemImagePanel.GetComponent<Image>().sprite);
		Assert.Equal("Coin", items.Text.GetComponent<Text>().text);
		Assert.Equal("", items.getSelectItemName());

		// A third tap closes the panel, and a fourth tap selects the slot again.
		items.pushItemBtn01();
		Assert.False(items.ItemPanel.activeSelf || items.itemBackPanel.activeSelf || items.TextBox.activeSelf);
		Assert.DoesNotContain(items.ItemTargetPanel, p => p.activeSelf);
		Assert.Null(items.ItemImagePanel.GetComponent<Image>().sprite);
		Assert.Equal("", items.getSelectItemName());
		items.pushItemBtn01();
		Assert.Equal("Item_Coin00_00", items.getSelectItemName());
	}

	[Fact]
	public void OnlyOneSlotIsSelectedAtATime()
	{
		Start();
		items.setItemList("Item_Balloon_00");
		items.setItemList("Item_Coin00_00");
		items.pushItemBtn00();
		items.pushItemBtn01();
		Assert.Equal(0.4f, Slot(0).color.a);
		Assert.Equal("Item_Coin00_00", items.getSelectItemName());
		// Slot 0 is unselected again, so tapping it selects it rather than opening the panel.
		items.pushItemBtn00();
		Assert.False(items.ItemPanel.activeSelf);
		Assert.Equal("Item_Balloon_00", items.getSelectItemName());
	}

	[Fact]
	public void TheCaptionFollowsTheSystemLanguage()
	{
		Start("", SystemLanguage.Japanese);
		items.setItemList("Item_Balloon_00");
		items.pushItemBtn00();
		items.pushItemBtn00();
		Assert.Equal("風船だ。", items.Text.GetComponent<Text>().text);
	}

	[Fact]
	public void TheCloseButtonClosesThePanelWithTheMoveSound()
	{
		Start();
		items.setItemList("Item_Balloon_00");
		items.pushItemBtn00();
		items.pushItemBtn00();
		items.pushCloseBtn();
		// The clip's name is the SoundManager field it came from, as GameScene named it.
		Assert.Equal("moveAudio", scene.soundManager.audioSource.clip.name);
		Assert.False(items.ItemPanel.activeSelf || items.itemBackPanel.activeSelf || items.TextBox.activeSelf);
		Assert.Equal("", items.Text.GetComponent<Text>().text);
		Assert.DoesNotContain(items.ItemTargetPanel, p => p.activeSelf);
		Assert.Equal(0.4f, Slot(0).color.a);
		Assert.Equal("", items.getSelectItemName());
	}

	// Off Japanese systems the native view makes way.
	[Fact]
	public void TheNativeAdMakesWayForTheItemPanel()
	{
		Start();
		items.setItemList("Item_Balloon_00");
		// On an English system, GameManager's Start activated native view 0.
		Assert.True(scene.gameManager.nativeAd[0].activeSelf);
		items.pushItemBtn00();
		items.pushItemBtn00();
		Assert.DoesNotContain(scene.gameManager.nativeAd, ad => ad.activeSelf);
		items.pushCloseBtn();
		// Only view 0 returns, the one that was on screen before the panel opened.
		Assert.Equal(new[] { true, false, false, false }, scene.gameManager.nativeAd.Select(ad => ad.activeSelf));
	}

	// On Japanese systems the Adfurikun ad makes way, and only the ads hidden come back.
	[Fact]
	public void OnlyTheAdfurikunAdsThePanelHidComeBack()
	{
		Start("", SystemLanguage.Japanese);
		items.setItemList("Item_Balloon_00");
		// Other scenes' code has swapped the slot 0 ad for the slot 2 one.
		scene.gameManager.setNowAdfuri00(false);
		AdfurikunUtility.instance.hideCustomSizeAd(scene.gameManager.getAd0());
		scene.gameManager.setNowAdfuri2(true);
		AdfurikunUtility.instance.showCustomSizeAd(scene.gameManager.getAd2());
		items.pushItemBtn00();
		items.pushItemBtn00();
		Assert.Empty(AdfurikunUtility.instance.shownCustomSizeAds);
		items.pushCloseBtn();
		// Only ad2 is shown again, and the slot flags are left as they were set.
		Assert.Equal(new[] { scene.gameManager.ad2 }, AdfurikunUtility.instance.shownCustomSizeAds);
		Assert.True(scene.gameManager.getNowAdfuri2());
		Assert.False(scene.gameManager.getNowAdfuri00());
	}

	[Fact]
	public void UsingUpAnItemEmptiesItsSlotForTheNextPickUp()
	{
		Start();
		items.setItemList("Item_Balloon_00");
		items.setItemList("Item_Coin00_00");
		items.delItemList("Item_Balloon_00");
		Assert.False(items.ItemListButton[0].activeSelf);
		Assert.Equal(new[] { "", "Item_Coin00_00", "", "", "" }, Slots());
		// The key is gone from memory, so GetString falls back to "", but the file keeps item0
		// until PlayerPrefs.Save runs.
		Assert.Equal("", PlayerPrefs.GetString("item0", ""));
		Assert.Contains("item0=Item_Balloon_00", SavedFile());
		PlayerPrefs.Save();
		Assert.DoesNotContain("item0", SavedFile());
		items.setItemList("Item_Glue_00");
		// The next pick-up fills the freed slot 0 ahead of the later empty slots.
		Assert.Equal(new[] { "Item_Glue_00", "Item_Coin00_00", "", "", "" }, Slots());
	}

	[Fact]
	public void UsingUpClearsTheSelectionOnlyWhenItWasThatSlot()
	{
		Start();
		items.setItemList("Item_Balloon_00");
		items.setItemList("Item_Coin00_00");
		items.pushItemBtn01();
		items.delItemList("Item_Balloon_00");
		Assert.Equal("Item_Coin00_00", items.getSelectItemName());
		items.delItemList("Item_Coin00_00");
		Assert.Equal("", items.getSelectItemName());
	}

	[Fact]
	public void FlagsAreStoredAsOneOrZero()
	{
		Start();
		Assert.False(items.getBoolCheck1("Flag_Door"));
		items.setBoolCheck1("Flag_Door", true);
		// A true flag is stored as the int 1 and a false one as 0.
		Assert.Equal(1, PlayerPrefs.GetInt("Flag_Door"));
		Assert.True(items.getBoolCheck1("Flag_Door"));
		items.setBoolCheck1("Flag_Door", false);
		Assert.Equal(0, PlayerPrefs.GetInt("Flag_Door"));
		Assert.False(items.getBoolCheck1("Flag_Door"));
	}

	[Fact]
	public void ZoomChecksMatchOnlyTheirItem()
	{
		Start();
		// Instance finds the MysteryManager that GameScene created.
		Assert.True(MysteryManager.Instance.isZoom_Door_00("Item_DoorKey_00"));
		Assert.False(MysteryManager.Instance.isZoom_Door_00("Item_Mugcup_01"));
		Assert.True(MysteryManager.Instance.isZoom_Machine_00_Shine("Item_Mugcup_01"));
		Assert.False(MysteryManager.Instance.isZoom_Machine_00_Shine("Item_DoorKey_00"));
	}

	[Fact]
	public void VolumesAreReadAtStartAndAMovedSliderIsSaved()
	{
		Start("SEVol=0.8\n");
		Assert.Equal(0.8f, scene.soundManager.slider.value);
		Assert.Equal(0.8f, scene.soundManager.audioSource.volume);
		// With no BGMVol key, both the slider and the source start at 0.5.
		Assert.Equal(0.5f, scene.soundManager.BgmSlider.value);
		Assert.Equal(0.5f, scene.soundManager.bgmSource.volume);
		scene.soundManager.BgmSlider.value = 0.3f;
		// Moving the slider takes effect on the next frame's Update, which also saves it.
		Frames(1);
		Assert.Equal(0.3f, scene.soundManager.bgmSource.volume);
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("BGMVol", 0f));
		Assert.Equal(0.8f, scene.soundManager.audioSource.volume);
	}

	[Fact]
	public void SoundEffectsShareOneSource()
	{
		Start();
		AudioSource source = scene.soundManager.audioSource;
		SoundManager.Instance.PlayGabyo();
		SoundManager.Instance.PlayScissors();
		Assert.Equal("Scissors", source.clip.name);
		Assert.True(source.isPlaying);
		SoundManager.Instance.StopGabyo();
		Assert.False(source.isPlaying);
		SoundManager.Instance.PlayFusen();
		Assert.Equal("Fusen", source.clip.name);
		// With no SEVol key, Fusen plays at 0.2 against the default 0.5. The comparison uses 5
		// decimal places because the value is computed in float.
		Assert.Equal(0.2f, source.volume, 5);
		SoundManager.Instance.backVolume();
		Assert.Equal(0.5f, source.volume);
	}

	[Fact]
	public void FusenPlaysNoQuieterThanOneTenth()
	{
		Start("SEVol=0.2\n");
		SoundManager.Instance.PlayFusen();
		Assert.Equal(0.1f, scene.soundManager.audioSource.volume);
		SoundManager.Instance.backVolume();
		Assert.Equal(0.2f, scene.soundManager.audioSource.volume);
	}

	[Fact]
	public void TitleBackFadesForOnePointSixSecondsThenLoadsTheTitle()
	{
		Start();
		scene.titleBackBtn.pushTitleBackBtn();
		Assert.Equal("decisionAudio", scene.soundManager.audioSource.clip.name);
		// After the press, 15 frames reach 1.5 s, which is still short of the fade. Two more
		// frames cover 1.6 s whether the summed 0.1 f steps land just under or just over it.
		Frames(15);
		Assert.Null(SceneManager.loadedScene);
		Frames(2);
		Assert.Equal("TitleScene", SceneManager.loadedScene);
	}

	[Fact]
	public void BonusSavesItsFlagThenFadesHalfASecondToTheGameScene()
	{
		Start();
		scene.titleBackBtn.goBonusBtn();
		Assert.Equal("decisionAudio", scene.soundManager.audioSource.clip.name);
		Assert.Equal(1, PlayerPrefs.GetInt("BonusGame"));
		// Four frames reach 0.4 s, and two more pass the half second.
		Frames(4);
		Assert.Null(SceneManager.loadedScene);
		Frames(2);
		Assert.Equal("GameScene", SceneManager.loadedScene);
	}

	[Fact]
	public void OtherAppsOpenOnPhonesOnly()
	{
		foreach (RuntimePlatform platform in new[] { RuntimePlatform.Android, RuntimePlatform.IPhonePlayer })
		{
			// Each Start resets openedURL, so every platform's URL is checked afresh.
			Start("", SystemLanguage.English, platform);
			scene.titleBackBtn.goOtherApp();
			Assert.Equal("decisionAudio", scene.soundManager.audioSource.clip.name);
			Assert.Equal("http://apps.example/?page_id=1775", Application.openedURL);
		}
		Start();
		scene.titleBackBtn.goOtherApp();
		// On LinuxPlayer no URL is opened.
		Assert.Null(Application.openedURL);
	}

	[Fact]
	public void ReviewOpensTheSavedStoreUrlOfThePlatform()
	{
		// Both store URLs are saved, and the platform picks which one opens.
		string prefs = "Android_Review=market://review\niOS_Review=itms-apps://review\n";
		Start(prefs, SystemLanguage.English, RuntimePlatform.Android);
		scene.reviewBtn.goReviewBtn();
		Assert.Equal("decisionAudio", scene.soundManager.audioSource.clip.name);
		Assert.Equal("market://review", Application.openedURL);
		Start(prefs, SystemLanguage.English, RuntimePlatform.IPhonePlayer);
		scene.reviewBtn.goReviewBtn();
		Assert.Equal("itms-apps://review", Application.openedURL);
		Start(prefs);
		scene.reviewBtn.goReviewBtn();
		// With neither phone platform, goReviewBtn opens nothing.
		Assert.Null(Application.openedURL);
	}
}
