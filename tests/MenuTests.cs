/*
 * Checks the intro and the menu through Host.Boot and Play: the logo and title intro, the load of
 * the menu, ad rotation and store links, title and circle animation, the sound preference, the
 * stored rate choice, menu buttons and the level grid. Scenes are told apart by loadedLevel: 0 for
 * the intro, 1 for the menu and 2 for TheGame. Most outcomes are read from PlayerPrefs or from the
 * text Play.Run returns, which carries ad and OpenURL notices.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	[Fact]
	public void IntroSwapsTheLogoSlidesTheTitleAndLoadsTheMenu()
	{
		Host.Boot();
		Play.Run("wait 0.2");
		// The logo sprite changes between 0.2 and 0.3 s, while the title is still low, near y -3.
		Assert.Equal("Logo", Play.Get<SpriteRenderer>("Logo").sprite.name);
		Play.Run("wait 0.1");
		Assert.Equal("Logo full", Play.Get<SpriteRenderer>("Logo").sprite.name);
		Assert.InRange(GameObject.Find("Title").transform.position.y, -3.3f, -3f);
		// The menu loads between 2.4 and 2.6 s in. After that the logo is gone and the ads object
		// is present.
		Play.Run("wait 2.1");
		Assert.Equal(0, Application.loadedLevel);
		Play.Run("wait 0.2");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Null(GameObject.Find("Logo"));
		Assert.NotNull(GameObject.Find("GlobalAdsObject").GetComponent<MainAdsObject>());
	}

	[Fact]
	public void AdsAlternateForTheStoreAndExitQuitsThreeSecondsLater()
	{
		Play.Start();
		string shown = Play.Run("click Manager showMixed", "click Manager showMixed", "click Manager showMixed", "click Manager rateGame");
		Assert.Matches("(?m)^Unity Ads: showed(.|\n)*^Chartboost: showed(.|\n)*^Unity Ads: showed(.|\n)*^OpenURL market://", shown.Replace("\r", ""));
		Play.Get<MainAdsObject>("GlobalAdsObject").current = MainAdsObject.State.amazon;
		shown = Play.Run("click Manager showMixed", "click Manager showMixed", "click Manager rateGame");
		Assert.DoesNotContain("Unity Ads", shown);
		Assert.Equal(2, shown.Split("Chartboost: showed").Length - 1);
		Assert.Contains("OpenURL amzn://", shown);
		Play.Run("click Manager showUnityAdsAndExit", "wait 2.9");
		Assert.False(Engine.quit);
		Play.Run("wait 0.2");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void TitleSwingsAlongItsDirectionAndCirclesSweep()
	{
		Play.Start();
		var ys = Enumerable.Range(0, 150).Select(_ => { Play.Run("wait 0.02"); return GameObject.Find("Title").transform.position.y; }).ToList();
		Assert.InRange(ys.Min(), 2.95f, 3f);
		Assert.InRange(ys.Max(), 3.49f, 3.55f);
		Play.Run("click Manager LoadScene TheGame", "wait 1");
		// Circle0 flips back from 45 degrees; Circle1 snaps to 0 and sweeps up again.
		var angles = Enumerable.Range(0, 200).Select(_ => { Play.Run("wait 0.02"); return (GameObject.Find("Circle0").transform.eulerAngles.z, GameObject.Find("Circle1").transform.eulerAngles.z); }).ToList();
		Assert.Contains(angles, a => a.Item1 > 44);
		Assert.InRange(angles.Last().Item1, 0, 45.5f);
		// Circle0 turning back shows as a drop between two frames. Circle1's snap shows as a jump
		// from above 44 to below 1 in one frame.
		Assert.Contains(angles.Zip(angles.Skip(1)), p => p.Second.Item1 < p.First.Item1);
		Assert.Contains(angles.Zip(angles.Skip(1)), p => p.First.Item2 > 44 && p.Second.Item2 < 1);
	}

	[Fact]
	public void SoundStaysMutedUntilThePreferenceIsSet()
	{
		Play.Start();
		// Without the preference the volume is 0. After sound is set to 1, a reload brings it to
		// 1.
		Assert.Equal(0, Play.Get<AudioSource>("Manager").volume);
		PlayerPrefs.SetInt("sound", 1);
		Play.Run("click Manager LoadScene this", "wait 0.04");
		Assert.Equal(1, Play.Get<AudioSource>("Manager").volume);
	}

	[Fact]
	public void RatePromptFollowsTheStoredChoice()
	{
		Play.Start();
		Assert.Null(GameObject.Find("RatePanel"));
		// One visit to the game stores later, so the next menu shows an AppLovin ad and the rate
		// panel in place of the menu panel. RateNow then opens the store and stores rated.
		Play.Run("click Manager LoadScene TheGame", "wait 0.04");
		Assert.Equal("later", PlayerPrefs.GetString("RateUs"));
		string shown = Play.Run("click Manager LoadScene TheMenu", "wait 0.04");
		Assert.Contains("AppLovin: showed", shown);
		Assert.NotNull(GameObject.Find("RatePanel"));
		Assert.Null(GameObject.Find("MenuPanel"));
		Assert.Contains("OpenURL market://", Play.Run("click Manager RateNow"));
		Assert.Equal("rated", PlayerPrefs.GetString("RateUs"));
		Assert.Null(GameObject.Find("RatePanel"));
		Assert.NotNull(GameObject.Find("MenuPanel"));
		Play.Run("click Manager LoadScene TheGame", "wait 0.04", "click Manager LoadScene TheMenu", "wait 0.04");
		Assert.Null(GameObject.Find("RatePanel"));
		// Each round starts from later, and only RateLater lets the prompt appear again on the
		// next reload.
		foreach (var (choice, asksAgain) in new[] { ("RateLater", true), ("RateNever", false) })
		{
			PlayerPrefs.SetString("RateUs", "later");
			Play.Run("click Manager LoadScene this", "wait 0.04", "click Manager " + choice, "click Manager LoadScene this", "wait 0.04");
			Assert.Equal(asksAgain, GameObject.Find("RatePanel") != null);
		}
	}

	[Fact]
	public void ButtonsNavigatePauseAndExit()
	{
		Play.Start("TheGame");
		Assert.Equal(2, Application.loadedLevel);
		Play.Run("wait 2");
		GameObject.Find("Hero").transform.position = new Vector3(-5, 0.75f, 0);
		Play.Run("click Manager LoadScene this", "wait 0.04");
		// Reloading puts the hero back at x -3, to two decimal places, away from the -5 it was
		// given.
		Assert.Equal(-3, GameObject.Find("Hero").transform.position.x, 2);
		string shown = Play.Run("click Manager Pause", "wait 1");
		Assert.Contains("Chartboost: showed", shown);
		Assert.NotNull(GameObject.Find("PauseUI"));
		// To two decimal places the box is at y 11 after a second paused, and it is below 8 a
		// second after resuming.
		Assert.Equal(11, Play.Boxes.Single().transform.position.y, 2);
		Play.Run("click Manager Pause", "wait 1");
		Assert.Null(GameObject.Find("PauseUI"));
		Assert.True(Play.Boxes.Single().transform.position.y < 8);
		Assert.Contains("OpenURL https://example.com", Play.Run("click Manager OpenURL https://example.com"));
		shown = Play.Run("click Manager LoadScene TheMenu", "wait 0.04");
		Assert.Matches("^(Unity Ads|Chartboost): showed", shown);
		Assert.Equal(1, Application.loadedLevel);
		Play.Run("click Manager ExitGame");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void LevelGridIsLaidOutNumberedAndLocked()
	{
		Play.Start();
		var buttons = UnityEngine.Object.FindObjectsOfType<LevelButton>();
		Assert.Equal(Enumerable.Range(1, 10), buttons.Select(b => b.levelNum));
		// Ten buttons are numbered 1 to 10, and only the first six show their number and are
		// interactable.
		Assert.Equal(new[] { "1", "2", "3", "4", "5", "6", "", "", "", "" }, buttons.Select(b => b.transform.Cast<Transform>().Single().GetComponent<Text>().text));
		Assert.Equal(6, buttons.Count(b => b.GetComponent<Button>().interactable));
		var rects = buttons.Select(b => b.GetComponent<RectTransform>()).ToList();
		// The panel is 640 by 288; the template sits 60 in and 60 down, 80 square.
		Assert.Equal(20 / 640f, rects[0].anchorMin.x, 1e-4f);
		Assert.Equal(1 - 100 / 288f, rects[0].anchorMin.y, 1e-4f);
		Assert.Equal(100 / 640f, rects[0].anchorMax.x, 1e-4f);
		for (int i = 1; i < 10; i++)
		{
			// Buttons sit five to a row, 120 apart, with 110 between rows. For i = 6 (column 1,
			// row 1), anchorMin.x is (20 + 120) / 640. Zero offsets leave the anchors alone to
			// place each button.
			Assert.Equal(rects[0].anchorMin.x + i % 5 * 120 / 640f, rects[i].anchorMin.x, 1e-4f);
			Assert.Equal(rects[0].anchorMax.y - i / 5 * 110 / 288f, rects[i].anchorMax.y, 1e-4f);
			Assert.Equal(Vector2.zero, rects[i].offsetMin);
			Assert.Equal(Vector2.zero, rects[i].offsetMax);
		}
		var receiver = GameObject.Find("Manager").AddComponent<LevelReceiver>();
		// A click on the first clone and a direct call on the third must reach the receiver as 1,
		// then 3.
		Play.Run("click LevelButton(Clone) setLevel");
		buttons[2].setLevel();
		Assert.Equal(new[] { 1, 3 }, receiver.started);
	}
}

// Stands where the game's level manager would take StartLevel.
public class LevelReceiver : MonoBehaviour
{
	public System.Collections.Generic.List<int> started = new System.Collections.Generic.List<int>();
	void StartLevel(int level) => started.Add(level);
}
