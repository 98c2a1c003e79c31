/*
 * Checks the engine pieces the game code leans on: state machine order and arguments, UI states
 * that load a scene and bind a controller, error logging, localisation, the local data files, the
 * player save and tweens. Probe states write every Begin and End into one shared list so a single
 * assertion can check the exact order across states.
 */
using System.Collections.Generic;
using ObvoVan;
using ObvoVan.Gem;
using UnityEngine;
using Xunit;

public class FrameworkTests : EngineTest
{
	private class ProbeState : State
	{
		/// <summary>
		/// Shared by every probe in a test so calls from several states land in one ordered list.
		/// </summary>
		public readonly List<string> Calls;
		/// <summary>
		/// When set, Begin asks for this state, showing whether the change runs inside Begin or
		/// after it.
		/// </summary>
		public string NextOnBegin;

		public ProbeState(string name, List<string> calls) : base(name)
		{
			Calls = calls;
		}

		public override void Begin(object arg)
		{
			// A null argument prints as nothing, which is why the expected strings hold two spaces
			// after the name.
			Calls.Add("begin " + Name + " " + arg + " prev " + (FSM.PrevState != null ? FSM.PrevState.Name : "none"));
			if (NextOnBegin != null)
			{
				FSM.ChangeState(NextOnBegin);
				// Logged after ChangeState returns; the expected order puts it before "end A", so
				// the asked change runs only once Begin is done.
				Calls.Add("asked " + NextOnBegin);
			}
		}

		public override void End()
		{
			Calls.Add("end " + Name);
		}
	}

	public class ProbeUI : UIControllerBase
	{
		public bool IsInited;

		public override void Init()
		{
			IsInited = true;
		}
	}

	private class ProbeUIState : StateUIBase<ProbeUI>
	{
		public readonly List<string> Calls = new List<string>();

		public ProbeUIState() : base("ProbeUI", "ProbeScene")
		{
		}

		public override void Begin(object arg)
		{
			// Records whether the controller was already initialised when Begin ran.
			Calls.Add("begin with UI inited " + UI.IsInited);
		}
	}

	[Fact]
	public void FSMChangesWithArgumentAndReturnsToThePreviousState()
	{
		Boot();
		List<string> calls = new List<string>();
		Gem.FSM.AddState(new ProbeState("A", calls));
		Gem.FSM.AddState(new ProbeState("B", calls));

		Gem.FSM.ChangeState("A");
		// The static route and Gem.FSM drive the same machine, as the last assertion confirms.
		ObvoVan.Gem.FSM.ChangeState("B", 7);
		Assert.Equal("A", Gem.FSM.PrevState.Name);
		Gem.FSM.ReturnToPreviousState();

		Assert.Equal(new[] { "begin A  prev none", "end A", "begin B 7 prev A", "end B", "begin A  prev B" }, calls);
		Assert.Same(Gem.FSM.CurrState, ObvoVan.Gem.FSM.CurrState);
	}

	[Fact]
	public void FSMRunsAChangeAskedInsideBeginAfterIt()
	{
		Boot();
		List<string> calls = new List<string>();
		Gem.FSM.AddState(new ProbeState("A", calls) { NextOnBegin = "B" });
		Gem.FSM.AddState(new ProbeState("B", calls));
		List<string> changes = new List<string>();
		// The signal fires once per completed change with the previous state, none on the first.
		Gem.FSM.SignalOnStateChanged += (prev, curr) => changes.Add((prev != null ? prev.Name : "none") + ">" + curr.Name);

		Gem.FSM.ChangeState("A");

		Assert.Equal(new[] { "begin A  prev none", "asked B", "end A", "begin B  prev A" }, calls);
		Assert.Equal(new[] { "none>A", "A>B" }, changes);
		Assert.Equal("B", Gem.FSM.CurrState.Name);
	}

	[Fact]
	public void UIStateLoadsItsSceneAndBindsItsControllerBeforeBegin()
	{
		// The boot object must survive the scene load while the object made before it is
		// destroyed.
		GameObject boot = Boot();
		GameObject oldSceneObject = new GameObject("OldSceneObject");
		ProbeUIState state = new ProbeUIState();
		Gem.FSM.AddState(state);
		string loaded = null;
		Gem.Scene.SignalOnSceneLoaded += name => loaded = name + " bound " + (BMUI.CurrController != null);

		Gem.FSM.ChangeState("ProbeUI");
		Engine.Run(1);

		Assert.Equal("ProbeScene", Gem.Scene.CurrSceneName);
		Assert.Equal("ProbeScene bound True", loaded);
		Assert.Same(state.UI, BMUI.CurrController);
		Assert.Equal(new[] { "begin with UI inited True" }, state.Calls);
		// Unity's overloaded equality reports a destroyed object as null.
		Assert.True(oldSceneObject == null);
		Assert.False(boot == null);
	}

	[Fact]
	public void ErrorStateLogsItsMessage()
	{
		Boot();
		string log = CaptureLog(() => Gem.FSM.ChangeState("Error", "no connection"));
		Assert.Contains("[Error] no connection", log);
	}

	[Fact]
	public void LocaliseReadsTheEnglishStringsAndNeverGivesNull()
	{
		Boot();
		Assert.Equal("Get it!", Localise.Get(LocaliseConstants.GET_IT));
		Assert.Equal("NO_SUCH_KEY", Gem.Localise.Get("NO_SUCH_KEY"));
		// A missing key comes back as itself and a null key as an empty string.
		Assert.Equal("", Gem.Localise.Get(null));
	}

	[Fact]
	public void LocalDBReadsItsDataFiles()
	{
		Boot();
		GOCCard card = LocalDB.Get<GOCCard>("GOCCard.Stark_Rare");
		Assert.Equal(GOCFamilyType.STARK, card.FamilyAsGOCFamilyType);
		Assert.Equal(CardRarity.RARE, card.RarityAsCardRarity);
		Assert.Equal(21, LocalDB.GetByLocation<GOCCard>("GOCCard.").Count);
		Assert.Equal(7, LocalDB.GetByLocation<GOCCard>("GOCCard.", c => c.RarityAsCardRarity == CardRarity.LEGENDARY).Count);
		Assert.Null(Gem.LocalDB.Get<GOCCard>(null));
		Assert.Null(Gem.LocalDB.Get<GOCCard>("GOCCard.Nobody"));
	}

	[Fact]
	public void PlayerSaveIsWrittenToItsFileUntilCleared()
	{
		Boot();
		PlayerSave.Get().UserKey = "user-1";
		PlayerSave.Get().Save();
		// Clear empties the values in memory; the next Save writes a fresh file, which is then
		// read back directly by its name.
		PlayerSave.Get().Clear();
		Assert.Null(PlayerSave.Get().UserKey);

		PlayerSave.Get().UserKey = "user-2";
		PlayerSave.Get().Save();
		Assert.Equal("user-2", Gem.Save.LoadObject<PlayerSave>("PlayerSave.dat").UserKey);
	}

	[Fact]
	public void TweenEndsExactlyOnItsTargetAfterItsDelay()
	{
		Tween tween = new Tween();
		// With duration 0.75 and delay 0.5 the tween takes five updates here: the first is still
		// in the delay and the fifth lands exactly on 1.
		tween.TweenFloat(0, 1, "easeInOut", 0.75f, 0.5f);
		tween.Update();
		Assert.True(tween.IsDelayed);
		Assert.Equal(0f, tween.CurrValF);
		for (int i = 0; i < 3; i++)
		{
			tween.Update();
		}
		Assert.False(tween.IsFinished);
		tween.Update();
		Assert.True(tween.IsFinished);
		Assert.Equal(1f, tween.CurrValF);
	}

	[Fact]
	public void TweenCanBeRestartedFromItsFinishHandlerAndIsInertWhenDone()
	{
		GameObject target = new GameObject("Target");
		Tween tween = Tween.Get(target);
		int finished = 0;
		tween.SignalOnFinished += t =>
		{
			finished++;
			if (finished == 1)
			{
				t.TweenPos(new Vector3(3f, 0f, 0f), "linear", 0.25f);
			}
		};
		// The first finish restarts the tween with a move, so it is not finished after the scale
		// completes; the move reaches its target on the next update and no restart follows the
		// second finish.
		tween.TweenScale(new Vector3(2f, 2f, 2f), "easeOut", 0.25f, 0f, true);
		tween.Update();
		Assert.Equal(new Vector3(2f, 2f, 2f), target.transform.localScale);
		Assert.False(tween.IsFinished);
		tween.Update();
		Assert.Equal(new Vector3(3f, 0f, 0f), target.transform.localPosition);
		tween.Update();
		Assert.Equal(2, finished);

		Tween.Return(tween);
		// A returned tween goes back to the pool and is the next one handed out.
		Assert.Same(tween, Tween.Get());
	}
}
