/*
 * Checks popup and small display components on their own. Each test creates a GameObject, adds the
 * component, subscribes to its signals and calls the methods a button or background tap would
 * call. It then checks visibility, texts and how many times a signal fired. Engine.Run and
 * Engine.Frame advance time so tweens and timed animations can finish.
 */
using UnityEngine;
using Xunit;

public class PopupTests : EngineTest
{
	[Fact]
	public void PopupShowsAndABackgroundTapHidesIt()
	{
		Boot();
		GamePopup popup = new GameObject("Popup").AddComponent<GamePopup>();
		// A counter rather than a flag, so a second hide signal would show up as 2.
		int hidden = 0;
		popup.SignalOnHide += () => hidden++;

		popup.Show();
		Assert.True(popup.IsShowing);
		// On GamePopup a tap on the background hides it at once.
		popup.OnPointerClickOnScreenBg();

		Assert.False(popup.IsShowing);
		Assert.False(popup.gameObject.activeSelf);
		Assert.Equal(1, hidden);
	}

	[Fact]
	public void PopupClosesProgressivelyAfterItsTween()
	{
		Boot();
		GamePopup popup = new GameObject("Popup").AddComponent<GamePopup>();
		int hidden = 0;
		popup.SignalOnHide += () => hidden++;
		popup.Show();

		// A progressive close leaves IsShowing true until the tween runs; after Engine.Run the
		// hide signal has fired once and the object is inactive.
		popup.Hide(useProgressiveDelayClosing: true);
		Assert.True(popup.IsShowing);
		Engine.Run(1);

		Assert.Equal(1, hidden);
		Assert.False(popup.gameObject.activeSelf);
		popup.Show();
		// Showing again after a progressive close starts at full scale, not at the shrunk scale
		// the closing tween left.
		Assert.Equal(Vector3.one, popup.transform.localScale);
	}

	[Fact]
	public void SimplePopupShowsItsTextsIgnoresTheBackgroundAndClosesOnOk()
	{
		Boot();
		SimplePopup popup = new GameObject("SimplePopup").AddComponent<SimplePopup>();
		bool hidden = false;
		popup.SignalOnHide += () => hidden = true;

		popup.Show("Welcome", "OK");
		Assert.Equal("Welcome", popup.TxtPopupTitle.text);
		Assert.Equal("OK", popup.TxtOk.text);
		// SimplePopup ignores background taps; only its OK button closes it.
		popup.OnPointerClickOnScreenBg();
		Assert.True(popup.IsShowing);

		// The OK handler plays the click sound, which shows in the log, before hiding.
		string log = CaptureLog(() => popup.BtnOk.onClick.Invoke());
		Assert.Contains("PlaySound SOUND_CLICK", log);
		Assert.True(hidden);
		Assert.False(popup.gameObject.activeSelf);
	}

	[Fact]
	public void MessageBannerPlaysInThenOutThenSignalsAndHides()
	{
		// Needs no Boot: the banner runs on the engine's frames alone.
		DailyChallengeMsgAnim banner = new GameObject("Banner").AddComponent<DailyChallengeMsgAnim>();
		bool hidden = false;
		banner.SignalOnHide += () => hidden = true;

		// The title is upper-cased, and a null description hides the description text.
		banner.Show("Day 3", null);
		Assert.Equal("DAY 3", banner.TxtTitle.text);
		Assert.False(banner.TxtDesc.gameObject.activeSelf);
		// Halfway through the in-and-out animation nothing has been signalled; after the second
		// run the banner signals and deactivates.
		Engine.Run(2);
		Assert.False(hidden);
		Engine.Run(2);

		Assert.True(hidden);
		Assert.False(banner.gameObject.activeSelf);
	}

	[Fact]
	public void FlagCellShowsItsCodeMarksThePlayersFlagAndSignalsItsKey()
	{
		Boot();
		FlagDisplayer flag = new GameObject("Flag").AddComponent<FlagDisplayer>();
		string chosen = null;
		flag.SignalOnChoose += key => chosen = key;

		// Init shows the key upper-cased; Check selects the cell only when its argument matches
		// the cell's key.
		flag.Init("fr", new Sprite());
		flag.Check("fr");
		Assert.Equal("FR", flag.TxtCountryCode.text);
		Assert.True(flag.SelectedGO.activeSelf);
		flag.Check("de");
		Assert.False(flag.SelectedGO.activeSelf);

		flag.BtnChoose.onClick.Invoke();
		// The choose signal carries the key as it was given to Init, still lower case.
		Assert.Equal("fr", chosen);
	}

	[Fact]
	public void TopNotPlayedCleansItsTitle()
	{
		TopNotPlayedDisplayer top = new GameObject("Top").AddComponent<TopNotPlayedDisplayer>();
		top.TxtTitle.text = "Not played";
		top.Clean();
		Assert.Equal("", top.TxtTitle.text);
	}

	[Fact]
	public void TutoUIAnimKeepsItsElementAndPath()
	{
		UnityEngine.UI.Image image = new GameObject("Hand").AddComponent<UnityEngine.UI.Image>();
		// Wraps the image, exposing its transform as RectTransform.
		TutoUIAnim anim = new TutoUIAnim(image);
		Assert.Same(image.transform, anim.RectTransform);

		// A linear tween of 0.25 to EndPos reaches (5, 0, 0) in one Update; MiddlePos1 keeps its
		// default of zero.
		anim.CreateTween(Vector3.one, new Vector3(5f, 0f, 0f)).TweenPos(anim.EndPos, "linear", 0.25f);
		anim.Tween.Update();
		Assert.Equal(new Vector3(5f, 0f, 0f), image.transform.localPosition);
		Assert.Equal(Vector3.zero, anim.MiddlePos1);
	}
}
