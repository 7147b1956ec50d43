/*
 * Drives each dragged tool through a level built by Scene.Level and checks what it does to its
 * targets, which tool it unlocks and the faded copy it leaves. Objects are made inside the Level
 * callback, so every field is set before Awake. Host calls (Press, Drag, Release, Enter, Stay,
 * Exit, Frames, Run) then feed input and time. Locals start as null and are filled inside the
 * lambda. Because Unity's == treats a destroyed object as null, checks such as shower == null show
 * that a tool was used up.
 */
using UnityEngine;
using Xunit;
using static Scene;

public class ToolTests
{
	/// <summary>
	/// Every faded copy sits at half alpha and can't both blink and take presses. The ?. lets a
	/// copy whose collider was removed still pass.
	/// </summary>
	static void Faded(GameObject copy)
	{
		Assert.Equal(0.5f, Color(copy).a);
		Assert.False(copy.GetComponent<BlinkAnimation>().enabled && copy.GetComponent<BoxCollider2D>()?.enabled == true);
	}

	[Fact]
	public void DraggedToolFollowsThePointerAndGlidesBack()
	{
		GameObject shower = null, soap = null, cream = null;
		// Soap and the tube start locked so the ActivateNextBlinkAnim calls further down have
		// something to switch on. The tube is child 0 of Cream, so the call on cream is checked
		// through Tip(cream).
		Level(() =>
		{
			shower = Tool("Shower");
			shower.GetComponent<MoveTools>().ShowerEffect = Make("Water", shower, active: false);
			soap = Tool("Soap", locked: true);
			Tool("Tube", locked: true).transform.SetParent((cream = Make("Cream")).transform);
		});
		// Ten idle frames let the unlocked shower's pulse grow past 1.05 before it is pressed.
		Host.Frames(10);
		Assert.True(shower.transform.localScale.x > 1.05f);
		Host.Press(shower);
		// A press snaps the pulse back to exactly 1. It also shows the water, which is child 0,
		// and starts the loop sound.
		Assert.Equal(1, shower.transform.localScale.x);
		Assert.True(Tip(shower).activeSelf && sound.loopSource.isPlaying);
		Host.Drag(shower, new Vector3(2, 3, 0));
		// The tool lags the pointer: after one drag to (2, 3) it is expected at (1.36, 2.8), not
		// on the pointer.
		Assert.Equal(1.36f, shower.transform.position.x, 3);
		Assert.Equal(2.8f, shower.transform.position.y, 3);
		Host.Release(shower);
		Assert.False(Tip(shower).activeSelf || sound.loopSource.isPlaying);
		// Two seconds after release it has glided back to where it started, the origin.
		Host.Run(2);
		Assert.True(Vector3.Distance(shower.transform.position, Vector3.zero) < 0.01f);

		BlinkAnimation.instance.ActivateNextBlinkAnim(soap);
		BlinkAnimation.instance.ActivateNextBlinkAnim(cream);
		Assert.True(Tip(cream).GetComponent<BlinkAnimation>().enabled);
		// Both extremes start at the rest scale of 1, so the 200 sampled frames must go both above
		// and below it. The pulse must peak at 1.25 and bottom out at 0.75.
		float max = 1, min = 1;
		for (int i = 0; i < 200; i++, Host.Frame())
		{
			max = System.Math.Max(max, soap.transform.localScale.x);
			min = System.Math.Min(min, soap.transform.localScale.x);
		}
		Assert.Equal(1.25f, max, 2);
		Assert.Equal(0.75f, min, 2);
	}

	// The shower: its water as child 0, its nozzle with ShowerScript as child 1.
	static GameObject Shower(GameObject first, GameObject second, GameObject drops)
	{
		GameObject shower = Tool("Shower");
		Make("Water", shower, active: false);
		// The nozzle is a tagged Body so it can hit triggers. In the timer test below, the tool in
		// toActivateFirst is the one unlocked when the first pass ends.
		var script = Body("Nozzle", shower, "Shower").AddComponent<ShowerScript>();
		script.toActivateFirst = first;
		script.toActivateSecond = second;
		script.waterDropsObj = drops;
		return shower;
	}

	static GameObject Drops(string tag, bool active = false)
	{
		// Two drop spots share one parent. Each has its WaterDrop disabled so a test can see it
		// switched on. active sets whether the group starts shown.
		GameObject drops = Make("Drops", active: active);
		foreach (GameObject drop in Spots(tag, 2, drops)) drop.AddComponent<WaterDrop>().enabled = false;
		return drops;
	}

	[Fact]
	public void ShowerIsSpentAfterItsTimerThenCleansOnItsSecondPass()
	{
		GameObject shower = null, soap = null, drops = null, dirt = null;
		GameObject[] spots = null;
		Level(() =>
		{
			soap = Tool("Soap", locked: true);
			shower = Shower(soap, Tool("Sponge", locked: true), drops = Drops("Towel"));
			spots = Spots("Shower", 3);
			dirt = Body("Dirt", tag: "ShowerST");
		});
		// 240 frames of the nozzle on a wet spot leave the soap locked. The 20 frames after that
		// end the timer, destroy the shower and unlock the soap.
		Host.Stay(Tip(shower, 1), spots[0], 240);
		Assert.False(soap.GetComponent<BoxCollider2D>().enabled);
		Host.Stay(Tip(shower, 1), spots[0], 20);
		Assert.True(shower == null && Unlocked(soap));
		// The copy's ShowerScript is on its nozzle, so the nozzle's parent is the copy tool.
		GameObject copy = Copy<ShowerScript>().transform.parent.gameObject;
		Faded(copy);
		Assert.False(Tip(copy).activeSelf);

		// The copy takes no presses, so its collider is switched on by hand to run the second
		// pass.
		copy.GetComponent<BoxCollider2D>().enabled = true;
		Host.Stay(Tip(copy, 1), spots[0], 20);
		// On the second pass, 20 frames wash one spot away and show the drops, while the copy
		// stays.
		Assert.True(drops.activeSelf && spots[0] == null && copy != null);
		// 91 frames on ShowerST dirt hide it and change its tag.
		Host.Stay(Tip(copy, 1), dirt, 91);
		Assert.False(dirt.GetComponent<SpriteRenderer>().enabled || dirt.tag == "ShowerST");
		// Touching a drop starts its WaterDrop. Five frames later it has fallen below -0.05.
		Host.Enter(Tip(copy, 1), Tip(drops));
		Host.Frames(5);
		Assert.True(Tip(drops).GetComponent<WaterDrop>().enabled && Tip(drops).transform.position.y < -0.05f);
		// Clearing the two remaining spots at once uses up the copy and retags the second drop
		// Soap for the soap step.
		Host.Stay(Tip(copy, 1), spots[1..], 20);
		Assert.True(spots[1] == null && copy == null);
		Assert.Equal("Soap", Tip(drops, 1).tag);
	}

	[Fact]
	public void SoapLathersWetSpotsAndCleansItsDrops()
	{
		GameObject soap = null, shower = null, wet = null, drops = null, bubbles = null;
		Level(() =>
		{
			// The shower's collider is turned off so the test can see the soap unlock it. Its
			// nozzle has nothing to pass on.
			shower = Shower(null, null, null);
			shower.GetComponent<BoxCollider2D>().enabled = false;
			soap = Tool("Soap");
			soap.tag = "Soap";
			var script = soap.AddComponent<SoapScript>();
			script.cleaningSpeed = 0.1f;
			// The bubble template sits under an inactive parent, so it stays hidden while its
			// clones go under Bubbles.
			script.bubbles = Make("Bubble", Make("Prefabs", active: false));
			script.bubbleParent = bubbles = Make("Bubbles");
			script.waterBubbles = drops = Drops("Soap", true);
			wet = Body("Wet", tag: "Shower");
		});
		// Six frames on a Shower-tagged spot make two bubbles and play sound3 and nothing else.
		Host.Stay(soap, wet, 6);
		Assert.Equal(2, bubbles.transform.childCount);
		Assert.Equal(new[] { "sound3" }, Host.played);
		Host.Exit(soap, wet);
		Assert.False(sound.loopSource.isPlaying);

		// Ten frames on a Soap-tagged drop clean it. Cleaning the second drop finishes the soap.
		Host.Stay(soap, Tip(drops), 10);
		Assert.False(Tip(drops).activeSelf);
		Host.Stay(soap, Tip(drops, 1), 10);
		Assert.True(soap == null && Unlocked(shower));
		Assert.Equal(0.5f, Color(Copy<SoapScript>()).a);
		// The drop group ends hidden and the first drop's renderer is off. The drop itself stays
		// active and is retagged Towel, ready for the towel.
		Assert.False(drops.activeSelf || Tip(drops).GetComponent<SpriteRenderer>().enabled);
		Assert.True(Tip(drops).activeSelf && Tip(drops).tag == "Towel");
	}

	[Fact]
	public void SpongeTurnsSpotsIntoBubblesThenUnlocksTheShower()
	{
		GameObject sponge = null, shower = null, dirt = null;
		GameObject[] spots = null;
		Level(() =>
		{
			shower = Shower(null, null, null);
			shower.tag = "ShowerObj";
			shower.GetComponent<BoxCollider2D>().enabled = false;
			sponge = Tool("Sponge");
			sponge.tag = "Sponge";
			var script = sponge.AddComponent<SpongeScript>();
			script.bubbleSpr = Blank("bubble");
			spots = Spots("Sponge", 2);
			script.bubbleParent = spots[0].transform.parent.gameObject;
			dirt = Body("DirtyStuff");
		});
		// Touching anything, even a non-spot, starts the loop sound.
		Host.Enter(sponge, dirt);
		Assert.True(sound.loopSource.isPlaying);
		// A spot turns into a bubble: it is retagged Shower and gets the bubble sprite, and its
		// WaterDrop is added but left disabled.
		Host.Enter(sponge, spots[0]);
		Assert.Equal("Shower", spots[0].tag);
		Assert.Equal("bubble", Name(spots[0]));
		Assert.False(spots[0].GetComponent<WaterDrop>().enabled);
		Host.Enter(sponge, spots[1]);
		// The last spot unlocks the shower, marks its nozzle for the second pass and uses up the
		// sponge.
		Assert.True(Unlocked(shower) && Tip(shower, 1).GetComponent<ShowerScript>().secondTime && sponge == null);
		Faded(Copy<SpongeScript>());
	}

	[Fact]
	public void TowelWipesEachGroupAndIsSwappedForACopy()
	{
		GameObject towel = null, next = null, groups = null;
		Level(() =>
		{
			next = Tool("Next", locked: true);
			towel = Tool("Towel");
			towel.tag = "Towel";
			towel.AddComponent<TowelScript>().toActivate = next;
			groups = Make("Groups");
			// Each of the three groups holds a Towel spot, and each spot holds a Drop. So
			// Tip(Tip(groups)) is the first group's spot.
			for (int i = 0; i < 3; i++) Make("Drop", Body("Spot", Make("Group", groups), "Towel"));
		});
		GameObject spot = Tip(Tip(groups));
		// 85 frames fade the spot to 0.15 and push its drop's alpha below 0. Six more frames
		// remove the whole group.
		Host.Stay(towel, spot, 85);
		Assert.Equal(0.15f, Color(spot).a, 3);
		Assert.True(Color(Tip(spot)).a < 0);
		Host.Stay(towel, spot, 6);
		Assert.Equal(2, groups.transform.childCount);
		// The two remaining spots are wiped together, and together they unlock next.
		Host.Stay(towel, new[] { Tip(Tip(groups)), Tip(Tip(groups, 1)) }, 91);
		Assert.True(Unlocked(next));
		// 0.3 s later the towel is replaced by a copy that has no collider at all.
		Host.Run(0.3f);
		Assert.True(towel == null);
		Assert.Null(Copy<TowelScript>().GetComponent<BoxCollider2D>());
	}

	[Fact]
	public void IodineWoolLoadsOnceAndRevealsItsTarget()
	{
		GameObject wool = null, bottle = null, target = null, next = null, cream = null;
		Level(() =>
		{
			Make("Tip", next = Tool("Next", locked: true));
			// The cream tool is checked at the end as the step the wool's copy points to.
			Tip(cream = Tool("Cream", "Cream", locked: true)).AddComponent<CreamScript>();
			bottle = Body("Bottle", tag: "Iodine");
			bottle.AddComponent<BlinkAnimation>();
			wool = Tool("Wool");
			wool.tag = "Wool";
			Make("Dab", wool, active: false);
			var script = wool.AddComponent<WoolScript>();
			script.toActivate = next;
			script.bottle = bottle;
			script.bottleDefOtherSpr = Blanks("bottle");
			target = Body("Target", tag: "BottleNWool");
			target.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
		});
		// Pressing the wool switches the bottle to sprite index 1.
		Host.Press(wool);
		Assert.Equal("bottle1", Name(bottle));
		Host.Release(wool);
		// An unloaded wool leaves the target's alpha alone.
		Host.Stay(wool, target, 5);
		Assert.Equal(0.5f, Color(target).a);
		// Touching the bottle loads the wool: it is retagged BottleNWool, its dab shows, and the
		// bottle's collider goes off so the wool loads only once.
		Host.Enter(wool, bottle);
		Assert.True(wool.tag == "BottleNWool" && Tip(wool).activeSelf && !bottle.GetComponent<BoxCollider2D>().enabled);
		// 79 frames are not enough to unlock next. Two more frames reveal the target at full
		// alpha, unlock next and use up the wool.
		Host.Stay(wool, target, 79);
		Assert.False(next.GetComponent<BoxCollider2D>().enabled);
		Assert.Equal(Vector3.one, bottle.transform.localScale);
		Host.Stay(wool, target, 2);
		Assert.True(Unlocked(next) && wool == null && Color(target).a == 1);
		WoolScript copy = Object.FindObjectOfType<WoolScript>();
		// The copy is retagged HasBacteria and now points at cream, which sets it up for the germ
		// step.
		Assert.Equal("HasBacteria", copy.tag);
		Faded(copy.gameObject);
		Assert.Equal(cream, copy.toActivate);
	}

	[Fact]
	public void BottleDroppedOnItsTargetReadiesTheNextStep()
	{
		GameObject bottle = null, target = null, next = null;
		Level(() =>
		{
			(next = Make("Next")).AddComponent<CircleCollider2D>().enabled = false;
			bottle = Tool("Bottle");
			bottle.tag = "Bottle";
			bottle.AddComponent<BottleScript>().toActivate = next;
			bottle.AddComponent<SwitchSprite>().defaultOther = Blanks("bottle");
			target = Body("Target", tag: "Bottle");
			target.GetComponent<SpriteRenderer>().enabled = false;
		});
		Host.Press(bottle);
		Assert.Equal("bottle1", Name(bottle));
		// Dropping the bottle on its target shows the target, enables next and swaps the bottle
		// for a copy on sprite 0.
		Host.Enter(bottle, target);
		Assert.True(target.GetComponent<SpriteRenderer>().enabled && next.GetComponent<CircleCollider2D>().enabled);
		Assert.Equal("bottle0", Name(Copy<BottleScript>()));
		Faded(Copy<BottleScript>());
		// The copy's scale does not change over three frames, so the copy does not pulse.
		Vector3 size = Copy<BottleScript>().transform.localScale;
		Host.Frames(3);
		Assert.Equal(size, Copy<BottleScript>().transform.localScale);
	}

	[Fact]
	public void ScalpelCutsEachMarkThenShowsTheCut()
	{
		// The test runs once with no feet and once with one foot. Only the one-foot run gives the
		// scalpel the iodine bottle.
		foreach (bool twoFeet in new[] { false, true })
		{
			GameObject scalpel = null, next = null, cut = null, animated = null, iodine = null, panel = null;
			GameObject[] marks = null;
			Level(() =>
			{
				// Patient index 1 is chosen, so Face(1), the second patient, is the one that cries
				// and later has its face restored.
				PlayerPrefs.SetInt(Const.PATIENT_CHOOSEN, 2);
				(next = Tool("Next", locked: true)).AddComponent<WoolScript>();
				(iodine = Body("Bottle", tag: "Iodine")).GetComponent<BoxCollider2D>().enabled = false;
				scalpel = Tool("Scalpel", "Scalpel");
				var script = Tip(scalpel).AddComponent<ScalpelScript>();
				script.cutAnimator = (animated = Make("CutAnim")).AddComponent<Animator>();
				script.cutObj = cut = Make("Cut", active: false);
				script.cutAnimTimer = new[] { Make("Cut1", active: false), Make("Cut2", active: false) };
				script.Feet = twoFeet ? new[] { Make("Foot") } : new GameObject[0];
				script.secondPanels = new[] { panel = Make("Panel") };
				script.topTools = Make("Top");
				script.toActivateSecond = script.Iodine = twoFeet ? iodine : null;
				script.toActivate = next;
				script.patients = patients;
				script.patientCry = Blanks("cry");
				marks = Spots("Scalpel", 3);
			});
			string face = Face(1);
			Host.Enter(Tip(scalpel), marks[0]);
			Assert.True(Tip(scalpel).GetComponent<ScalpelScript>().cutAnimTimer[0].activeSelf && marks[0] == null);
			Assert.Equal("cry1", Face(1));
			// The first recorded sound is the chosen patient's clip 1.
			Assert.Equal("Patient2-1", Host.played[0]);
			Host.Enter(Tip(scalpel), marks[1]);
			Assert.Equal(twoFeet ? "SewInAnim" : "FootCutAnim", animated.GetComponent<Animator>().state);
			// After the second mark, the cut animation is expected to be 2/5.5 of the way through.
			Assert.Equal(2 / 5.5f, animated.GetComponent<Animator>().normalizedTime, 4);
			Host.Enter(Tip(scalpel), marks[2]);
			Assert.True(cut.activeSelf && animated == null && scalpel == null && Unlocked(next) && face == Face(1));
			// Only the one-foot run enables the iodine's collider and hides the panel.
			Assert.Equal(twoFeet, iodine.GetComponent<BoxCollider2D>().enabled && !panel.activeSelf);
			Faded(Copy<ScalpelScript>().transform.parent.gameObject);
		}
	}

	[Fact]
	public void TweezersTakeTheSplinter()
	{
		GameObject tweezers = null, next = null, splinter = null, shown = null;
		Level(() =>
		{
			(next = Tool("Next", locked: true)).SetActive(false);
			tweezers = Tool("Tweezers", "Splinter");
			var script = Tip(tweezers).AddComponent<TweesersScritp>();
			script.toActivate = next;
			(script.tweesersObj = shown = Make("Shown")).GetComponent<SpriteRenderer>().enabled = false;
			script.patients = patients;
			script.patientsCry = Blanks("cry");
			splinter = Body("Splinter", tag: "Splinter");
		});
		Host.Enter(Tip(tweezers), splinter);
		Assert.True(splinter == null && tweezers == null && Unlocked(next) && next.activeSelf);
		Assert.Equal("cry0", Face(0));
		// sound24 plays first, then the first patient's clip 1.
		Assert.Equal(new[] { "sound24", "Patient1-1" }, Host.played);
		Assert.True(shown.GetComponent<SpriteRenderer>().enabled);
		Faded(Copy<TweesersScritp>().transform.parent.gameObject);
	}

	[Fact]
	public void PluckerPullsEachItemOut()
	{
		GameObject plucker = null, next = null, wound = null;
		GameObject[] items = null;
		Level(() =>
		{
			next = Tool("Next", locked: true);
			plucker = Tool("Plucker", "Hair");
			var script = Tip(plucker).AddComponent<PluckerScript>();
			script.toActivate = next;
			script.patients = patients;
			script.patientHappy = Blanks("happy");
			script.patientSad = Blanks("sad");
			items = Spots("Hair", 2);
			(wound = Make("Wound", tag: "Wound")).AddComponent<CircleCollider2D>();
			wound.GetComponent<SpriteRenderer>().enabled = false;
		});
		string face = Face(0);
		// Leaving the wound reveals it and removes its collider.
		Host.Exit(Tip(plucker), wound);
		Assert.True(wound.GetComponent<SpriteRenderer>().enabled && wound.GetComponent<CircleCollider2D>() == null);
		// Taking an item makes the face sad. The item is hidden, and a copy is held as the tip's
		// child 0 at scale 3.
		Host.Enter(Tip(plucker), items[0]);
		Assert.Equal("sad0", Face(0));
		Transform held = Tip(plucker).transform.GetChild(0);
		Assert.Equal(3, held.localScale.x);
		Assert.False(items[0].GetComponent<SpriteRenderer>().enabled);
		// Pulling the item out makes the face happy and destroys both the item and the held copy.
		Host.Exit(Tip(plucker), items[0]);
		Assert.Equal("happy0", Face(0));
		Assert.True(items[0] == null && held == null);
		Host.Enter(Tip(plucker), items[1]);
		Host.Exit(Tip(plucker), items[1]);
		Assert.True(Unlocked(next) && plucker == null && face == Face(0));
		GameObject copy = Copy<PluckerScript>();
		Faded(copy.transform.parent.gameObject);
		// One frame later the copy has no children left.
		Host.Frame();
		Assert.Equal(0, copy.transform.childCount);
	}
}
