/*
 * Tests small UI and gameplay components one at a time, each on a bare GameObject with no scene
 * around it. Each case calls the component's entry points and steps the engine with Engine.Run.
 * Effects that leave the game, such as sounds, links and device calls, are checked through the
 * text that CaptureLog collects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ComponentTests : EngineTest
{
	[Fact]
	public void TimerCountsDownEachSecondAndSignalsOneTickAfterZero()
	{
		TimerDisplayer timer = new GameObject("Timer").AddComponent<TimerDisplayer>();
		bool finished = false;
		timer.SignalOnTimerHasFinished += () => finished = true;

		// Below an hour the text is minutes and seconds: 125 s is 2 min 5 s, shown as 02:05.
		timer.Init(125);
		Assert.Equal("02:05", timer.TxtTimer.text);
		Engine.Run(4);
		Assert.Equal("02:04", timer.TxtTimer.text);

		// Calling Init again restarts the countdown. A one-second timer shows 00 at zero, and it
		// signals and hides only on the step after that.
		timer.Init(1);
		Engine.Run(4);
		Assert.Equal("00", timer.TxtTimer.text);
		Assert.False(finished);
		Engine.Run(4);
		Assert.True(finished);
		Assert.False(timer.gameObject.activeSelf);
	}

	[Fact]
	public void TimerAboveAnHourTicksByTheMinuteAndZeroHidesWithoutSignal()
	{
		TimerDisplayer timer = new GameObject("Timer").AddComponent<TimerDisplayer>();
		bool finished = false;
		timer.SignalOnTimerHasFinished += () => finished = true;

		// 9,000 seconds is over an hour, so the TIME token in the template is replaced by whole
		// hours, 02h. The text stays the same over a few runs.
		timer.Init(7200 + 1800, "Ends in TIME", "TIME");
		Assert.Equal("Ends in 02h", timer.TxtTimer.text);
		Engine.Run(4);
		Assert.Equal("Ends in 02h", timer.TxtTimer.text);

		// A start of zero hides the timer at once without raising the finished signal.
		timer.Init(0);
		Assert.False(timer.gameObject.activeSelf);
		Assert.False(finished);
	}

	[Fact]
	public void ButtonTriggerSignalsOnPressThenEasesUpWhileHeld()
	{
		Boot();
		ButtonTrigger trigger = new GameObject("Trigger").AddComponent<ButtonTrigger>();
		List<int> signals = new List<int>();
		trigger.SignalOnTriggered += num => signals.Add(num);

		// A press signals 1 at once with a click sound. While the button is held, repeats follow
		// with growing values, 3 after ten more runs and 10 after thirty. Release stops them.
		string log = CaptureLog(() => trigger.OnPointerDown());
		Assert.Contains("PlaySound SOUND_CLICK", log);
		Assert.Equal(new[] { 1 }, signals);

		Engine.Run(2);
		Assert.Single(signals);
		Engine.Run(10);
		Assert.Equal(3, signals[signals.Count - 1]);
		Engine.Run(30);
		Assert.Equal(10, signals[signals.Count - 1]);

		trigger.OnPointerUp();
		int count = signals.Count;
		Engine.Run(10);
		Assert.Equal(count, signals.Count);
	}

	[Fact]
	public void OpenLinkOpensItsUrlOnClick()
	{
		GameObject go = new GameObject("Link");
		Button button = go.AddComponent<Button>();
		go.AddComponent<OpenLinkBehaviour>().Url = "https://example.org/help";
		Engine.Run(1);

		string log = CaptureLog(() => button.onClick.Invoke());

		Assert.Contains("OpenURL https://example.org/help", log);
	}

	[Fact]
	public void AsyncTaskMakesItsObjectPersistentBeforeStart()
	{
		GameObject go = new GameObject("Task");
		go.AddComponent<AsyncTask>();

		// Checked straight after AddComponent, before any engine run.
		Assert.NotNull(go.GetComponent<PersistentGameObject>());
	}

	[Fact]
	public void TutoHandSwapsFingerAndLoopsItsDemoSteps()
	{
		TutoHand hand = new GameObject("Hand").AddComponent<TutoHand>();
		Assert.Same(hand.SpriteFingerUp, hand.ImgHolder.sprite);
		hand.Press();
		Assert.Same(hand.SpriteFingerDown, hand.ImgHolder.sprite);

		Assert.Equal(TutoHandAnimState.NONE, hand.CurrAnimState);
		hand.NextAnimState();
		Assert.Equal(TutoHandAnimState.FADE_IN, hand.CurrAnimState);
		// Eleven more steps after FADE_IN reach TOTAL, and the step after TOTAL wraps to FADE_IN,
		// skipping NONE.
		for (int i = 0; i < 11; i++)
		{
			hand.NextAnimState();
		}
		Assert.Equal(TutoHandAnimState.TOTAL, hand.CurrAnimState);
		hand.NextAnimState();
		Assert.Equal(TutoHandAnimState.FADE_IN, hand.CurrAnimState);
	}

	[Fact]
	public void AcceleratorFlashesForHalfASecond()
	{
		AcceleratorObject accelerator = new GameObject("Accelerator").AddComponent<AcceleratorObject>();
		accelerator.Animate();
		Engine.Run(1);
		Assert.Same(accelerator.Sprite1, accelerator.SpriteRenderer.sprite);
		Engine.Run(1);
		Assert.Same(accelerator.DefaultSprite, accelerator.SpriteRenderer.sprite);
	}

	[Fact]
	public void TileTakesOneOfItsSpritesOrKeepsItsOwn()
	{
		GameObject go = new GameObject("Tile");
		// Kept inactive while the sprite list is filled, so the pick made on activation sees the
		// list. With one sprite the pick is certain.
		go.SetActive(false);
		TileRandomGraphics tile = go.AddComponent<TileRandomGraphics>();
		Sprite own = tile.spriteRenderer.sprite = new Sprite();
		tile.sprites.Add(new Sprite());
		go.SetActive(true);
		Assert.Same(tile.sprites[0], tile.spriteRenderer.sprite);

		TileRandomGraphics bare = new GameObject("Bare").AddComponent<TileRandomGraphics>();
		// With no sprites the renderer keeps what it had, here null.
		Assert.Null(bare.spriteRenderer.sprite);
	}

	[Theory]
	[InlineData(5f, 50f, true)]
	[InlineData(50f, 5f, false)]
	public void DraggableElementsTakeTheDragOnlyWhenItIsVertical(float x, float y, bool vertical)
	{
		ManageDraggableElements manager = new GameObject("Grid").AddComponent<ManageDraggableElements>();
		GameObject child = new GameObject("Element");
		child.transform.SetParent(manager.GridLayoutGroup);
		CanvasGroup group = child.AddComponent<CanvasGroup>();

		// The drag starts at the origin, which stops the children from blocking raycasts. After a
		// move to (x, y) they block again only when the move was mostly vertical, as with (5, 50).
		Input.mousePosition = Vector3.zero;
		manager.OnBeginDrag();
		Assert.False(group.blocksRaycasts);
		Input.mousePosition = new Vector3(x, y, 0f);
		Engine.Run(11);

		Assert.Equal(vertical, group.blocksRaycasts);
	}

	[Fact]
	public void CountryIsNullWithoutAnAndroidDevice()
	{
		// Without an Android device the lookup gives null and logs that it did.
		string log = CaptureLog(() => Assert.Null(AndroidLocationUtil.GetCountry2CharISO()));
		Assert.Contains("returned null", log);
	}

	[Fact]
	public void SpinnerTemplateGivesTheFreeOrPremiumArt()
	{
		SpinnerTemplate template = new GameObject("Spinner").AddComponent<SpinnerTemplate>();
		Assert.Same(template.SpriteSpinFree, template.GetSpin(true));
		Assert.Same(template.SpriteHeaderTargetPremium, template.GetTarget(false));
		template.ColorRubanFree = new Color(0f, 0f, 0f);
		Assert.Equal(new Color(0f, 0f, 0f), template.GetColorRuban(true));
	}
}
