// Starts the game and does Unity's part: builds the game scene, runs its frames, turns each typed
// line into the call that a button or slider would make, and prints what a player sees and hears.
//   dotnet run --project example -- [--platform Android|IPhonePlayer|LinuxPlayer]
//       [--language Japanese|English] [--prefs FILE]
// A line is "<object's name> <public method or field> [arguments]", e.g. "ItemManager pushItemBtn00".
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// One sixtieth of a second is passed as Time.deltaTime on every frame.
	/// </summary>
	const float FrameTime = 1f / 60f;
	// Enough frames after each line for the longest fade out and back in.
	const int FramesPerLine = 240;

	public static void Main(string[] args)
	{
		// Flags are read in pairs, so a trailing flag with no value is ignored and unknown flags
		// are skipped. An unknown enum name makes Enum.Parse throw before the scene is built.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
				case "--platform": Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[i + 1]); break;
				case "--language": Application.systemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[i + 1]); break;
				// Setting FilePath drops any cached prefs, so the chosen file is read on first
				// use.
				case "--prefs": PlayerPrefs.FilePath = args[i + 1]; break;
			}
		}
		Console.WriteLine("Platform " + Application.platform + ", language " + Application.systemLanguage + ", PlayerPrefs in " + PlayerPrefs.FilePath);

		GameScene scene = new GameScene();
		// One frame runs every behaviour's Start, e.g. GameManager shows its slot 0 ad, before the
		// first state is printed.
		PlayerLoop.Frame(FrameTime);
		Show(scene, 0);

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			// These are reset for each line, so Show reports only a scene load or URL that this
			// line caused.
			SceneManager.loadedScene = null;
			Application.openedURL = null;
			// This is the first frame after which a scene had been loaded, and 0 means none. For
			// example, a load on frame 96 prints 96 × 1/60 = 1.6 s.
			int loadedAt = 0;
			try
			{
				Send(words);
				for (int frame = 1; frame <= FramesPerLine; frame++)
				{
					PlayerLoop.Frame(FrameTime);
					if (loadedAt == 0 && SceneManager.loadedScene != null)
					{
						loadedAt = frame;
					}
				}
			}
			catch (Exception e)
			{
				// An exception from Send or from an Update ends this line's frames early. Show
				// still runs, and the next line is read.
				Console.WriteLine("Error: " + e.Message);
			}
			Show(scene, loadedAt);
		}
		// Unity saves PlayerPrefs on quit.
		PlayerPrefs.Save();
	}

	// Calls the public method, or sets or reads the public field, of a component on the named object.
	static void Send(string[] words)
	{
		// Names are matched in creation order, so when names are duplicated only the first object
		// is reached.
		GameObject target = PlayerLoop.objects.FirstOrDefault(go => go.name == words[0]);
		if (target == null || words.Length < 2)
		{
			Console.WriteLine("Error: no object named \"" + words[0] + "\", or no member given");
			return;
		}
		string[] arguments = words.Skip(2).ToArray();
		foreach (Component component in target.components)
		{
			// A method matches by name and argument count only, so the first overload with that
			// count wins. Methods are tried before fields, component by component.
			MethodInfo method = component.GetType().GetMethods().FirstOrDefault(m => m.Name == words[1] && m.GetParameters().Length == arguments.Length);
			FieldInfo field = component.GetType().GetField(words[1]);
			if (method != null)
			{
				// Arguments convert with the invariant culture, so "0.5" parses the same
				// everywhere. A value that cannot convert throws, and Main prints the error.
				object[] values = method.GetParameters().Select((p, i) => Convert.ChangeType(arguments[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
				// DoNotWrapExceptions lets the script's own exception, with its own message, reach
				// Main instead of a TargetInvocationException.
				object result = method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, values, null);
				if (method.ReturnType != typeof(void))
				{
					// An empty string result prints as "(empty)" so that it is visible.
					Console.WriteLine("-> " + (result is string && (string)result == "" ? "(empty)" : result));
				}
				return;
			}
			// A field is only set, and only with exactly one argument. Otherwise the next
			// component is tried.
			if (field != null && arguments.Length == 1)
			{
				field.SetValue(component, Convert.ChangeType(arguments[0], field.FieldType, CultureInfo.InvariantCulture));
				return;
			}
		}
		// This is reached only when no component had a matching method or settable field.
		Console.WriteLine("Error: \"" + words[0] + "\" has no " + words[1] + " that takes " + arguments.Length + " argument(s)");
	}

	static void Show(GameScene scene, int loadedAt)
	{
		ItemManager items = scene.itemManager;
		// Each slot prints as its sprite name and alpha, e.g. "Item_Glue_00 (alpha 0.4)" for a
		// dimmed pick-up.
		Console.WriteLine("Slots: " + string.Join(" | ", items.ItemListButton.Select(button => {
			Image image = button.GetComponent<Image>();
			return image.sprite == null ? "empty" : image.sprite.name + " (alpha " + image.color.a.ToString(CultureInfo.InvariantCulture) + ")";
		})));

		// The first active target panel names the item being shown, since each panel carries its
		// item's name.
		GameObject target = items.ItemTargetPanel.FirstOrDefault(panel => panel.activeSelf);
		Sprite image = items.ItemImagePanel.GetComponent<Image>().sprite;
		Console.WriteLine(!items.ItemPanel.activeSelf ? "Item panel: closed" :
			"Item panel: open, image " + (image == null ? "blank" : image.name) + ", showing " + (target == null ? "nothing" : target.name) +
			(items.TextBox.activeSelf ? ", caption \"" + items.Text.GetComponent<Text>().text + "\"" : ""));

		// Native views are listed by object name, followed by the ids of custom-size ads in the
		// shown set.
		var ads = scene.gameManager.nativeAd.Where(view => view.activeSelf).Select(view => view.name)
			.Concat(AdfurikunUtility.instance.shownCustomSizeAds.Select(id => "Adfurikun " + id));
		Console.WriteLine("Ads on screen: " + (ads.Any() ? string.Join(", ", ads) : "none"));

		AudioSource se = scene.soundManager.audioSource;
		Console.WriteLine("Sound: " + (se.clip == null ? "none" : se.clip.name + (se.isPlaying ? " playing" : " stopped")) +
			", SE volume " + se.volume.ToString("0.##", CultureInfo.InvariantCulture) +
			", BGM volume " + scene.soundManager.bgmSource.volume.ToString("0.##", CultureInfo.InvariantCulture));

		if (SceneManager.loadedScene != null)
		{
			// The frame count is converted to seconds with FrameTime, e.g. 96 frames print as 1.6
			// s.
			Console.WriteLine("Scene loaded: " + SceneManager.loadedScene + " after " + (loadedAt * FrameTime).ToString("0.0", CultureInfo.InvariantCulture) + " s of fading");
		}
		if (Application.openedURL != null)
		{
			Console.WriteLine("URL opened: " + Application.openedURL);
		}
		Console.WriteLine();
	}
}
