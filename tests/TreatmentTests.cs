/*
 * Drives the later treatment steps (germs, plates, injection, pipette, spray, creams, bandaids)
 * and the end effect through scenes built by Scene.Level, asserting unlocks, sprites, sounds and
 * timings. Each step that ends a level is handed a button from Finish, which starts
 * non-interactable; the step passes when it turns the button on. Tools are chained through
 * toActivate, so each test checks that the next tool stays locked until the last target is done.
 * Host.Touch feeds moved touches for the rubbing steps.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Scene;

public class TreatmentTests
{
	/// <summary>
	/// Starts non-interactable so a test can see the final step turn it on.
	/// </summary>
	static Button Finish()
	{
		Button finish = Button("Finish");
		finish.interactable = false;
		return finish;
	}

	[Fact]
	public void GermsAreCarriedToTheWoolInFourRounds()
	{
		GameObject magnifier = null, finger = null, zoom = null, scan = null, wool = null, next = null, can = null, area = null;
		GameObject[] decor = null;
		Level(() =>
		{
			(magnifier = Tool("Magnifier")).tag = "Finger";
			var glass = magnifier.AddComponent<MagnifyingGlass>();
			glass.fingerDecor = decor = new[] { Make("Decor1"), Make("Decor2"), Make("Decor3") };
			glass.secondPanel = new[] { Make("Panel", active: false) };
			// zoom is an inactive child of the finger tagged Scan, so the scanner's tip can
			// trigger on it once it is shown.
			zoom = Body("Zoom", finger = Body("Finger2", tag: "Finger"), "Scan", active: false);
			// Four sprites, zoom0 to zoom3, one per round.
			zoom.AddComponent<ZoomTrigger>().zoomSprites = Blanks("zoom").Append(Blank("zoom3")).ToArray();
			// Each round is an inactive child of zoom holding four germs. Each germ has its box
			// collider off, a polygon collider, the germ0 sprite and a stopped animator.
			for (int round = 0; round < 4; round++)
				foreach (GameObject germ in Spots("Bacteria", 4, Make("Round", zoom, active: false)))
				{
					germ.GetComponent<BoxCollider2D>().enabled = false;
					germ.AddComponent<PolygonCollider2D>();
					germ.GetComponent<SpriteRenderer>().sprite = Blank("germ0");
					germ.AddComponent<SpriteAnimator>().frames = Blanks("germ");
					germ.GetComponent<SpriteAnimator>().enabled = false;
				}
			scan = Tool("Scan", "Scan");
			next = Tool("Next", locked: true);
			var carrier = Tip(Tool("Tweezers", "Bacteria", locked: true)).AddComponent<BacteriaTweesers>();
			carrier.toActivateSecond = next;
			carrier.bacteriaCan = can = Make("Can");
			carrier.zoomObj = zoom;
			wool = Body("Wool", tag: "HasBacteria");
			(area = Body("ZoomArea")).AddComponent<EndOfZoom>();
		});
		// Holding the magnifier on the finger for 1.1 s opens the zoom at half scale, uses up the
		// magnifier and hides only the middle decor.
		Host.Enter(magnifier, finger);
		Host.Run(1.1f);
		Assert.True(zoom.activeSelf && magnifier == null && Faded<MagnifyingGlass>() == 0.5f);
		Assert.Equal(0.5f, zoom.transform.localScale.x, 3);
		Assert.False(decor[1].activeSelf || !decor[0].activeSelf || !decor[2].activeSelf);

		for (int round = 0; round < 4; round++)
		{
			// Each scan shows that round's sprite and unlocks the tweezers that carry germs.
			Host.Enter(Tip(scan), zoom);
			Assert.Equal("zoom" + round, Name(zoom));
			GameObject tip = Copy<BacteriaTweesers>();
			Assert.True(Unlocked(tip.transform.parent.gameObject));
			for (int i = 0; i < 4; i++)
			{
				GameObject germ = Tip(Tip(zoom, round), i);
				// The zoom area grows a germ to 1 on enter and shrinks it back to 0.5 on exit.
				Host.Enter(area, germ);
				Assert.Equal(1, germ.transform.localScale.x);
				Host.Exit(area, germ);
				Assert.Equal(0.5f, germ.transform.localScale.x);
				Host.Enter(tip, germ);
				// While the tweezers hold a germ, a second germ is ignored. After six frames
				// exactly one is held, animated past germ0.
				Host.Enter(tip, Tip(Tip(zoom, round), (i + 1) % 4));
				Host.Frames(6);
				Assert.Equal(1, tip.transform.childCount);
				Assert.NotEqual("germ0", Name(Tip(tip)));
				Host.Enter(tip, wool);
			}
			// Through rounds 0 to 2 the can stays and the next scanner is unlocked. Round 3
			// removes the can and leaves the scanner locked.
			Assert.Equal(round < 3, can != null);
			scan = tip.GetComponent<BacteriaTweesers>().toActivate;
			Assert.Equal(round < 3, scan.GetComponent<BoxCollider2D>().enabled);
			// 1.5 s later the zoom has shrunk to 0.15 and takes presses again.
			Host.Run(1.5f);
			Assert.Equal(0.15f, zoom.transform.localScale.x, 3);
			Assert.True(zoom.GetComponent<BoxCollider2D>().enabled);
		}
		// Four rounds of four germs leave 16 germs on the wool.
		Assert.Equal(16, wool.transform.childCount);
		Assert.True(Unlocked(next));
	}

	[Fact]
	public void PlatesAreDrilledInPlace()
	{
		GameObject drill = null, next = null, tweezers = null, plates = null, sparkle = null;
		GameObject[] places = null, tools = null;
		Button finish = null;
		Level(() =>
		{
			next = Tool("Next", locked: true);
			drill = Tool("Drill", "Drill", locked: true);
			drill.AddComponent<SwitchSprite>().defaultOther = Blanks("drill");
			var script = Tip(drill).AddComponent<DrillScript>();
			(script.plateParent = plates = Make("Plates")).AddComponent<Animator>().enabled = false;
			script.toActivate = next;
			script.patients = patients;
			script.patientsCry = Blanks("cry");
			script.TweesersObj = tweezers = Make("Tweezers");
			script.plates = new[] { Make("Old") };
			places = Spots("Plate", 3);
			// The plates unlock one another in a chain: the first unlocks Plate2, the second
			// unlocks the drill, the third unlocks the finish button.
			tools = new[] { Tool("Plate"), Tool("Plate2", locked: true), Tool("Plate3") };
			GameObject[] unlocks = { tools[1], drill, (finish = Finish()).gameObject };
			for (int i = 0; i < 3; i++)
			{
				tools[i].tag = "Plate";
				tools[i].AddComponent<SteelPlateScript>().toActivate = unlocks[i];
				tools[i].GetComponent<SteelPlateScript>().patientsHappy = Blanks("happy");
			}
			tools[2].GetComponent<SteelPlateScript>().FootSparkle = sparkle = Make("Sparkle", active: false);
		});
		// Placing the first plate retags its place Drill so the drill can work on it.
		Host.Enter(tools[0], places[0]);
		Assert.True(Unlocked(tools[1]) && places[0].tag == "Drill");
		Host.Enter(tools[1], places[1]);
		// The press works only because the second plate unlocked the drill, and it switches the
		// drill to sprite 1.
		Host.Press(drill);
		Assert.Equal("drill1", Name(drill));
		Host.Enter(Tip(drill), places[0]);
		// Drilling makes patient 0 cry and moves the place under plates at scale 0.5.
		Assert.True(Face(0) == "cry0" && places[0].transform.parent == plates.transform && places[0].transform.localScale.x == 0.5f);
		Host.Enter(Tip(drill), places[1]);
		// The second drilled place starts the plates' animator, hides the tweezers, unlocks next
		// and restores the face. The drill's copy goes back to sprite 0.
		Assert.True(plates.GetComponent<Animator>().enabled && !tweezers.activeSelf && Unlocked(next) && Face(0) == "Patient1");
		Assert.Equal("drill0", Name(Copy<DrillScript>().transform.parent.gameObject));

		// The third plate shows the sparkle, enables finish, makes the face happy and plays the
		// patient's clip 2 last.
		Host.Enter(tools[2], places[2]);
		Assert.True(sparkle.activeSelf && finish.interactable && Face(0) == "happy0");
		Assert.Equal("Patient1-2", Host.played.Last());
	}

	[Fact]
	public void InjectionFadesSpotsWhileItStays()
	{
		GameObject needle = null, next = null, syringe = null, target = null, after = null, foot = null, panel = null;
		GameObject[] spots = null;
		Level(() =>
		{
			next = Tool("Next", locked: true);
			(needle = Tool("Needle", "Spot")).AddComponent<Animator>();
			var script = Tip(needle).AddComponent<InjectionScript>();
			script.toActivate = next;
			script.patientSad = Blanks("sad");
			script.patientCry = Blanks("cry");
			spots = Spots("Spot", 3);
			var apply = Tip(syringe = Tool("Syringe", "Apply")).AddComponent<InjectionApplyScript>();
			(apply.toActivate = after = Tool("After")).SetActive(false);
			apply.secondPanels = new[] { panel = Make("Panel", active: false) };
			apply.Feet = new[] { foot = Make("Foot") };
			(target = Body("Target", tag: "Apply")).AddComponent<Animator>().enabled = false;
		});
		// Nine frames in a spot fade it to 0.75, fire the needle's Start trigger and make the
		// patient cry.
		Host.Enter(Tip(needle), spots[0]);
		Host.Frames(9);
		Assert.Equal(0.75f, Color(spots[0]).a, 3);
		Assert.True(Face(0) == "cry0" && needle.GetComponent<Animator>().triggers.Contains("Start"));
		// Leaving keeps the spot's alpha, turns the face sad, and leaves End as the only trigger.
		Host.Exit(Tip(needle), spots[0]);
		Host.Frames(5);
		Assert.Equal(0.75f, Color(spots[0]).a, 3);
		Assert.True(Face(0) == "sad0" && needle.GetComponent<Animator>().triggers.Single() == "End");
		// 30 more frames finish the spot, but next stays locked until every spot is done.
		Host.Enter(Tip(needle), spots[0]);
		Host.Frames(30);
		Assert.True(spots[0] == null && !Unlocked(next));
		Host.Enter(Tip(needle), spots[1..]);
		Host.Frames(40);
		Assert.True(needle == null && Unlocked(next) && Faded<InjectionScript>() == 0.5f);

		// The syringe starts the target's animator. Its results appear after 0.7 s but by 0.8 s:
		// the next tool and the panel are shown, and the target and syringe are removed.
		Host.Enter(Tip(syringe), target);
		Assert.True(target.GetComponent<Animator>().enabled);
		Host.Run(0.7f);
		Assert.False(after.activeSelf);
		Host.Run(0.1f);
		Assert.True(after.activeSelf && panel.activeSelf && target == null && syringe == null);
		// The foot is moved onto the Ui sorting layer.
		Assert.Equal("Ui", foot.GetComponent<SpriteRenderer>().sortingLayerName);
		Assert.Equal(0.5f, Faded<InjectionApplyScript>());
	}

	[Fact]
	public void PipetteDropsFadeEachSpot()
	{
		GameObject pipette = null, next = null;
		GameObject[] spots = null;
		Level(() =>
		{
			next = Tool("Next", locked: true);
			Tip(pipette = Tool("Pipette", "Drop")).AddComponent<PipetScript>().toActivate = next;
			spots = Spots("Drop", 3);
		});
		// 17 frames are not enough; after 19 frames in total the spot is gone. The two remaining
		// spots take their 19 frames together.
		Host.Stay(Tip(pipette), spots[0], 17);
		Assert.True(spots[0] != null && sound.loopSource.isPlaying);
		Host.Stay(Tip(pipette), spots[0], 2);
		Assert.True(spots[0] == null && !Unlocked(next));
		Host.Stay(Tip(pipette), spots[1..], 19);
		Assert.True(pipette == null && Unlocked(next) && !sound.loopSource.isPlaying && Faded<PipetScript>() == 0.5f);
	}

	[Fact]
	public void SprayFadesItsTargetToItsThreshold()
	{
		// The first run passes a finish button and a feet effect. The second run passes a locked
		// tool and no effect.
		foreach (bool feetEffect in new[] { true, false })
		{
			GameObject spray = null, target = null, steam = null, feet = null, next = null, puffs = null, tools = null;
			Level(() =>
			{
				next = feetEffect ? Finish().gameObject : Tool("Next", locked: true);
				(spray = Tool("Spray", "Spray")).transform.SetParent((tools = Make("Tools")).transform);
				var script = Tip(spray).AddComponent<SprayScript>();
				puffs = Make("Puffs", Tip(spray));
				script.sprayEffect = Make("Puff", Make("Prefabs", active: false));
				script.steamEffect = steam = Make("Steam", active: false);
				script.activateFeetEfect = feetEffect ? feet = Make("FeetEffect", active: false) : null;
				script.toActivate = next;
				script.patients = patients;
				script.patientsHappy = Blanks("happy");
				target = Body("Target", tag: "Spray");
			});
			// Enter, then 19 frames, then exit, then 0.62 s: one puff has been made and the steam
			// shows.
			Host.Enter(Tip(spray), target);
			Host.Stay(Tip(spray), target, 19);
			Host.Exit(Tip(spray), target);
			Host.Run(0.62f);
			Assert.True(puffs.transform.childCount == 1 && steam.activeSelf);
			// 30 more frames bring the total to three puffs.
			Host.Enter(Tip(spray), target);
			Host.Stay(Tip(spray), target, 30);
			Assert.Equal(3, puffs.transform.childCount);
			// With the feet effect, 131 more frames finish the spray; without it, 261.
			Host.Stay(Tip(spray), target, feetEffect ? 131 : 261);
			Assert.True(spray == null && steam == null && Face(0) == "happy0");
			// The copy is left under Tools at half alpha, with no collider and its puffs cleared.
			Assert.Equal(0.5f, Color(Tip(tools)).a);
			Assert.Null(Tip(tools).GetComponent<BoxCollider2D>());
			Assert.Equal(0, Tip(tools).transform.childCount);
			if (feetEffect)
				Assert.True(target == null && feet.activeSelf && next.GetComponent<Button>().interactable && Host.played.Last() == "Patient1-2");
			else
				Assert.True(Color(target).a > 0.24f && Unlocked(next));
		}
	}

	[Fact]
	public void CreamIsDabbedRubbedInAndTouched()
	{
		GameObject cream = null, next = null, rub = null, plain = null, wound = null, afterRub = null;
		GameObject[] spots = null;
		Button finish = null;
		Level(() =>
		{
			next = Tool("Next", locked: true);
			afterRub = Tool("AfterRub", locked: true);
			var script = Tip(cream = Tool("Cream", "Iodine")).AddComponent<CreamScript>();
			spots = Spots("Iodine", 2, script.creamParent = Make("CreamSpots"));
			for (int i = 0; i < 2; i++)
			{
				GameObject dab = Body("Dab", spots[i]);
				// The dabs are placed 5 apart, so a touch at (5 * i, 0) rubs only one of them.
				dab.transform.position = new Vector3(5 * i, 0, 0);
				dab.transform.localScale = Vector3.one * 0.3f;
				dab.AddComponent<Rigidbody2D>();
				dab.AddComponent<CreamDragScript>().toActivate = next;
				dab.GetComponent<CreamDragScript>().enabled = false;
			}
			(rub = Body("Rub", Make("RubSpots"))).transform.position = new Vector3(0, 9, 0);
			var alpha = rub.AddComponent<CreamAlpha>();
			alpha.creamPhase = Blanks("phase");
			alpha.toActivate = afterRub;
			alpha.woundSpr = (wound = Make("Wound")).GetComponent<SpriteRenderer>();
			alpha.patients = patients;
			alpha.enabled = false;
			script.creamSpot = new[] { rub, plain = Body("Plain", Make("PlainSpots")) };
			script.cream_73 = Blank("cream7");
			script.patients = patients;
			script.patiensHappy = Blanks("happy");
			script.toActivate = (finish = Finish()).gameObject;
		});
		// Dabbing both spots uses up the cream and retags the second spot Towel.
		Host.Enter(Tip(cream), spots[0]);
		Host.Enter(Tip(cream), spots[1]);
		Assert.True(cream == null && spots[1].tag == "Towel");
		for (int i = 0; i < 2; i++)
		{
			Assert.False(Unlocked(next));
			// 21 moved touches grow the dab from 0.3 to 0.5, checked at one decimal place.
			for (int frame = 0; frame < 21; frame++) Host.Touch(new Vector2(5 * i, 0), TouchPhase.Moved);
			Assert.Equal(0.5f, Tip(spots[i]).transform.localScale.x, 1);
		}
		Assert.True(Unlocked(next));

		// Pressing the rub spot makes patient 0 happy and shows the cream7 sprite.
		Host.Press(rub);
		Assert.True(Face(0) == "happy0" && Name(rub) == "cream7");
		// 16 rubs reach phase0. 25 more unlock afterRub and bring the wound's alpha to between
		// 0.58 and 0.61.
		for (int frame = 0; frame < 16; frame++) Host.Touch(new Vector2(0, 9), TouchPhase.Moved);
		Assert.Equal("phase0", Name(rub));
		for (int frame = 0; frame < 25; frame++) Host.Touch(new Vector2(0, 9), TouchPhase.Moved);
		Assert.True(Unlocked(afterRub));
		Assert.InRange(Color(wound).a, 0.58f, 0.61f);
		// 0.6 s later the rub spot is gone and the face is restored.
		Host.Run(0.6f);
		Assert.True(rub == null && Face(0) == "Patient1");
		// Pressing the plain spot turns the finish button on.
		Host.Press(plain);
		Assert.True(finish.interactable);
	}

	[Fact]
	public void PlainCreamSpotsRubbedInTurnUnlockTheNextTool()
	{
		GameObject cream = null, next = null;
		GameObject[] spots = null;
		Level(() =>
		{
			next = Tool("Next", locked: true);
			Tip(cream = Tool("Cream", "Cream")).AddComponent<CreamScript>().creamSpot = new GameObject[0];
			GameObject foot = Make("Foot");
			Make("Heel", foot);
			// The spots sit under CreamSpots on a Foot that also has a Heel child.
			foreach (GameObject spot in spots = Spots("Cream", 2, Make("CreamSpots", foot)))
			{
				spot.transform.localScale = Vector3.one * 0.3f;
				spot.AddComponent<Rigidbody2D>();
				spot.AddComponent<CreamDragScript>().toActivate = next;
				spot.GetComponent<CreamDragScript>().enabled = false;
			}
		});
		for (int i = 0; i < 2; i++)
		{
			Assert.False(Unlocked(next));
			Host.Enter(Tip(cream), spots[i]);
			// All touches are at the origin. Only the spot the cream has just entered gets rubbed,
			// and the second spot unlocks next.
			for (int frame = 0; frame < 21; frame++) Host.Touch(Vector2.zero, TouchPhase.Moved);
		}
		Assert.True(Unlocked(next));
	}

	[Fact]
	public void CreamInThePedicureSceneIsRubbedAway()
	{
		GameObject next = null, dab = null;
		Level(() =>
		{
			next = Tool("Next", locked: true);
			(dab = Body("Dab", Spots("Iodine", 1)[0])).transform.localScale = Vector3.one * 0.3f;
			dab.AddComponent<Rigidbody2D>();
			// Unlike the other dabs, this CreamDragScript starts enabled, in the pedicure scene.
			dab.AddComponent<CreamDragScript>().toActivate = next;
		}, Const.PEDICURE);
		// Ten rubs shrink the dab from 0.3 to 0.2. Ten more remove it and unlock next.
		for (int frame = 0; frame < 10; frame++) Host.Touch(Vector2.zero, TouchPhase.Moved);
		Assert.Equal(0.2f, dab.transform.localScale.x, 3);
		Assert.False(Unlocked(next));
		for (int frame = 0; frame < 10; frame++) Host.Touch(Vector2.zero, TouchPhase.Moved);
		Assert.True(dab == null && Unlocked(next));
	}

	[Fact]
	public void SecondCreamMarksEachSpotThenOpensTheFinish()
	{
		GameObject cream = null, sparkle = null;
		GameObject[] spots = null;
		Button finish = null;
		Level(() =>
		{
			(cream = Tool("Cream")).tag = "Cream";
			var script = cream.AddComponent<CreamTwoScript>();
			script.toActivate = (finish = Finish()).gameObject;
			script.specialSparkl = sparkle = Make("Sparkle", active: false);
			foreach (GameObject spot in spots = Spots("Cream", 3)) Make("Mark", spot, active: false);
		});
		// The mark is taken before the spot is destroyed, so the test can see the mark outlive it.
		GameObject mark = Tip(spots[0]);
		// The first spot shows its mark and is removed, and the sparkle stays hidden.
		Host.Enter(cream, spots[0]);
		Assert.True(mark.activeSelf && spots[0] == null && mark != null && !sparkle.activeSelf);
		// The last spots turn on the finish button, show the sparkle and use up the cream.
		Host.Enter(cream, spots[1..]);
		Assert.True(finish.interactable && sparkle.activeSelf && cream == null && Faded<CreamTwoScript>() == 0.5f);
	}

	[Fact]
	public void BandaidsCoverEachWound()
	{
		GameObject holder = null, roll = null, tap = null;
		GameObject[] wounds = null;
		Level(() =>
		{
			GameObject bandaid = Tool("Bandaid");
			bandaid.tag = "Bandaid";
			var script = bandaid.AddComponent<BandaidScript>();
			script.bandaidOnWound = holder = Make("OnWound");
			script.Taps = new[] { tap = Make("Tap", active: false) };
			script.sprayFingersRoll = roll = Make("Roll");
			foreach (GameObject wound in wounds = Spots("Bandaid", 2))
			{
				GameObject patch = Make("Patch", wound, active: false);
				patch.transform.localScale = Vector3.one * 0.2f;
				patch.AddComponent<BandaidAnim>().xScaleNyScale = 0.8f;
			}
		});
		// The holder of BandaidScript is looked up again for each wound rather than kept in a
		// local.
		for (int i = 0; i < 2; i++) Host.Enter(Copy<BandaidScript>(), wounds[i]);
		// After 1.1 s both patches are on the holder and the second is at 0.8. The first is a
		// trigger, the tap shows, the roll is hidden, and the copy has no collider.
		Host.Run(1.1f);
		Assert.Equal(2, holder.transform.childCount);
		Assert.Equal(0.8f, Tip(holder, 1).transform.localScale.x, 3);
		Assert.True(Tip(holder).GetComponent<BoxCollider2D>().isTrigger && tap.activeSelf && !roll.activeSelf);
		Assert.True(Faded<BandaidScript>() == 0.5f && Copy<BandaidScript>().GetComponent<BoxCollider2D>() == null);
	}

	[Fact]
	public void EndEffectOutlivesTheLoadAndButtonsTakeOpaqueTouches()
	{
		GameObject effect = null;
		Button button = null;
		Level(() =>
		{
			(effect = Make("EndEffect")).AddComponent<EndEffectScript>();
			(button = Button("Level")).gameObject.AddComponent<ButtonAlpha>();
		}, Const.CHOOSE_LEVEL);
		// The level button takes touches only where its image's alpha is at least 0.7.
		Assert.Equal(0.7f, button.image.alphaHitTestMinimumThreshold);
		// After loading another scene the effect remains and the button is gone. DestroyMe removes
		// the effect by the next frame.
		SceneManager.LoadScene(Const.CURE_FOOT);
		Host.Frame();
		Assert.True(effect != null && button == null);
		effect.GetComponent<EndEffectScript>().DestroyMe();
		Host.Frame();
		Assert.True(effect == null);
	}
}
