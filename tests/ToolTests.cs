using System.Linq;
using UnityEngine;
using Xunit;
using static Scene;

public class ToolTests
{
    static void Faded(GameObject copy)
    {
        Assert.Equal(0.5f, Color(copy).a);
        Assert.False(copy.GetComponent<BlinkAnimation>().enabled && copy.GetComponent<BoxCollider2D>() != null && copy.GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void DraggedToolFollowsThePointerAndGlidesBack()
    {
        GameObject shower = null, soap = null, cream = null;
        Level(() =>
        {
            shower = Tool("Shower");
            shower.GetComponent<MoveTools>().ShowerEffect = Make("Water", shower, active: false);
            soap = Tool("Soap", locked: true);
            cream = Make("Cream");
            Tool("CreamTube", locked: true).transform.SetParent(cream.transform);
        });
        Host.Frames(10);
        Assert.True(shower.transform.localScale.x > 1.05f);
        Host.Press(shower);
        Assert.Equal(1, shower.transform.localScale.x);
        Assert.True(shower.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(sound.loopSource.isPlaying);
        Host.Drag(shower, new Vector3(2, 3, 0));
        Assert.Equal(1.36f, shower.transform.position.x, 3);
        Assert.Equal(2.8f, shower.transform.position.y, 3);
        Host.Release(shower);
        Assert.False(shower.transform.GetChild(0).gameObject.activeSelf || sound.loopSource.isPlaying);
        Host.Run(2);
        Assert.True(Vector3.Distance(shower.transform.position, Vector3.zero) < 0.01f);

        BlinkAnimation.instance.ActivateNextBlinkAnim(soap);
        BlinkAnimation.instance.ActivateNextBlinkAnim(cream);
        Assert.True(cream.transform.GetChild(0).GetComponent<BlinkAnimation>().enabled);
        float max = 1, min = 1;
        for (int i = 0; i < 200; i++)
        {
            Host.Frame();
            max = System.Math.Max(max, soap.transform.localScale.x);
            min = System.Math.Min(min, soap.transform.localScale.x);
        }
        Assert.Equal(1.25f, max, 2);
        Assert.Equal(0.75f, min, 2);
    }

    static GameObject Shower(GameObject first, GameObject second, GameObject drops)
    {
        GameObject shower = Tool("Shower");
        Make("Water", shower, active: false);
        var script = Body("ShowerTip", shower, "Shower").AddComponent<ShowerScript>();
        script.toActivateFirst = first;
        script.toActivateSecond = second;
        script.waterDropsObj = drops;
        return shower;
    }

    static GameObject Nozzle(GameObject shower) { return shower.transform.GetChild(1).gameObject; }

    static GameObject Drops(string tag)
    {
        GameObject drops = Make("Drops", active: false);
        for (int i = 0; i < 2; i++) Body("Drop", drops, tag).AddComponent<WaterDrop>().enabled = false;
        return drops;
    }

    [Fact]
    public void ShowerIsSpentAfterItsTimerThenCleansOnItsSecondPass()
    {
        GameObject shower = null, soap = null, spots = null, drops = null;
        Level(() =>
        {
            soap = Tool("Soap", locked: true);
            drops = Drops("Towel");
            shower = Shower(soap, Tool("Sponge", locked: true), drops);
            spots = Make("Spots");
            Body("Spot", spots, "Shower");
            Body("Spot", spots, "Shower");
        });
        Host.Stay(Nozzle(shower), spots.transform.GetChild(0).gameObject, 240);
        Assert.False(soap.GetComponent<BoxCollider2D>().enabled);
        Host.Stay(Nozzle(shower), spots.transform.GetChild(0).gameObject, 20);
        Assert.True(shower == null && Unlocked(soap));
        GameObject copy = Object.FindObjectOfType<ShowerScript>().transform.parent.gameObject;
        Faded(copy);
        Assert.False(copy.transform.GetChild(0).gameObject.activeSelf);

        copy.GetComponent<BoxCollider2D>().enabled = true;
        Host.Stay(Nozzle(copy), spots.transform.GetChild(0).gameObject, 20);
        Assert.True(drops.activeSelf);
        Assert.Equal(1, spots.transform.childCount);
        Host.Stay(Nozzle(copy), spots.transform.GetChild(0).gameObject, 20);
        Assert.Equal(0, spots.transform.childCount);
        Assert.Equal("Soap", drops.transform.GetChild(1).tag);
        Assert.True(copy == null);
    }

    [Fact]
    public void ShowerFadesDirtAndStartsDropsRunning()
    {
        GameObject shower = null, dirt = null, drops = null;
        Level(() =>
        {
            drops = Drops("Soap");
            drops.SetActive(true);
            shower = Shower(null, null, drops);
            dirt = Body("Dirt", tag: "ShowerST");
        });
        Host.Stay(Nozzle(shower), dirt, 89);
        Assert.Equal("ShowerST", dirt.tag);
        Host.Stay(Nozzle(shower), dirt, 2);
        Assert.False(dirt.GetComponent<SpriteRenderer>().enabled);
        GameObject drop = drops.transform.GetChild(0).gameObject;
        Host.Enter(Nozzle(shower), drop);
        Host.Frames(5);
        Assert.True(drop.GetComponent<WaterDrop>().enabled && drop.transform.position.y < -0.05f);
    }

    [Fact]
    public void SoapLathersWetSpotsAndCleansItsDrops()
    {
        GameObject soap = null, shower = null, wet = null, drops = null, bubbles = null;
        Level(() =>
        {
            shower = Shower(null, null, null);
            shower.GetComponent<BoxCollider2D>().enabled = false;
            drops = Drops("Soap");
            drops.SetActive(true);
            soap = Tool("Soap");
            soap.tag = "Soap";
            var script = soap.AddComponent<SoapScript>();
            script.cleaningSpeed = 0.1f;
            script.bubbles = Make("Bubble", Make("Prefabs", active: false));
            script.bubbleParent = bubbles = Make("Bubbles");
            script.waterBubbles = drops;
            wet = Body("Wet", tag: "Shower");
        });
        Host.Stay(soap, wet, 6);
        Assert.Equal(2, bubbles.transform.childCount);
        Assert.Equal(new[] { "sound3" }, Host.played);
        Host.Exit(soap, wet);
        Assert.False(sound.loopSource.isPlaying);

        Host.Stay(soap, drops.transform.GetChild(0).gameObject, 10);
        Assert.False(drops.transform.GetChild(0).gameObject.activeSelf);
        Host.Stay(soap, drops.transform.GetChild(1).gameObject, 10);
        Assert.True(soap == null && Unlocked(shower));
        Assert.Equal(0.5f, Color(Object.FindObjectOfType<SoapScript>().gameObject).a);
        GameObject drop = drops.transform.GetChild(1).gameObject;
        Assert.False(drops.activeSelf || drop.GetComponent<SpriteRenderer>().enabled);
        Assert.True(drop.activeSelf && drop.tag == "Towel");
        Assert.Equal(1, Color(drop).a);
    }

    [Fact]
    public void SpongeTurnsSpotsIntoBubblesThenUnlocksTheShower()
    {
        GameObject sponge = null, shower = null, spots = null, dirt = null;
        Level(() =>
        {
            shower = Shower(null, null, null);
            shower.tag = "ShowerObj";
            shower.GetComponent<BoxCollider2D>().enabled = false;
            sponge = Tool("Sponge");
            sponge.tag = "Sponge";
            var script = sponge.AddComponent<SpongeScript>();
            script.bubbleSpr = Blank("bubble");
            script.bubbleParent = spots = Make("Spots");
            Body("Spot", spots, "Sponge");
            Body("Spot", spots, "Sponge");
            dirt = Body("DirtyStuff");
        });
        Host.Enter(sponge, dirt);
        Assert.True(sound.loopSource.isPlaying);
        Host.Exit(sponge, dirt);
        GameObject spot = spots.transform.GetChild(0).gameObject;
        Host.Enter(sponge, spot);
        Assert.Equal("Shower", spot.tag);
        Assert.Equal("bubble", spot.GetComponent<SpriteRenderer>().sprite.texture.name);
        Assert.False(spot.GetComponent<WaterDrop>().enabled);
        Host.Enter(sponge, spots.transform.GetChild(1).gameObject);
        Assert.True(Unlocked(shower) && Nozzle(shower).GetComponent<ShowerScript>().secondTime);
        Assert.True(sponge == null);
        Faded(Object.FindObjectOfType<SpongeScript>().gameObject);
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
            for (int i = 0; i < 2; i++) Make("Drop", Body("Spot", Make("Group", groups), "Towel"));
        });
        GameObject spot = groups.transform.GetChild(0).GetChild(0).gameObject;
        Host.Stay(towel, spot, 85);
        Assert.Equal(0.15f, Color(spot).a, 3);
        Assert.True(Color(spot.transform.GetChild(0).gameObject).a < 0);
        Host.Stay(towel, spot, 6);
        Assert.Equal(1, groups.transform.childCount);
        Host.Stay(towel, groups.transform.GetChild(0).GetChild(0).gameObject, 91);
        Assert.True(Unlocked(next));
        Host.Run(0.3f);
        Assert.True(towel == null);
        Assert.Null(Object.FindObjectOfType<TowelScript>().GetComponent<BoxCollider2D>());
    }

    [Fact]
    public void IodineWoolLoadsOnceAndRevealsItsTarget()
    {
        GameObject wool = null, bottle = null, target = null, next = null, cream = null;
        Level(() =>
        {
            next = Tool("Next", locked: true);
            Make("Tip", next, "Scalpel");
            cream = Tool("Cream", "Cream", locked: true);
            Tip(cream).AddComponent<CreamScript>();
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
        Host.Press(wool);
        Assert.Equal("bottle1", bottle.GetComponent<SpriteRenderer>().sprite.texture.name);
        Host.Release(wool);
        Host.Stay(wool, target, 5);
        Assert.Equal(0.5f, Color(target).a);
        Host.Enter(wool, bottle);
        Assert.Equal("BottleNWool", wool.tag);
        Assert.True(wool.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(bottle.GetComponent<BoxCollider2D>().enabled);
        Host.Stay(wool, target, 79);
        Assert.False(next.GetComponent<BoxCollider2D>().enabled);
        Host.Stay(wool, target, 2);
        Assert.True(Unlocked(next) && wool == null);
        Assert.Equal(1, Color(target).a);
        WoolScript copy = Object.FindObjectOfType<WoolScript>();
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
            next = Make("Next");
            next.AddComponent<CircleCollider2D>().enabled = false;
            bottle = Tool("Bottle");
            bottle.tag = "Bottle";
            bottle.AddComponent<BottleScript>().toActivate = next;
            bottle.AddComponent<SwitchSprite>().defaultOther = Blanks("bottle");
            target = Body("Target", tag: "Bottle");
            target.GetComponent<SpriteRenderer>().enabled = false;
        });
        Host.Press(bottle);
        Assert.Equal("bottle1", bottle.GetComponent<SpriteRenderer>().sprite.texture.name);
        Host.Enter(bottle, target);
        Assert.True(target.GetComponent<SpriteRenderer>().enabled && next.GetComponent<CircleCollider2D>().enabled);
        GameObject copy = Object.FindObjectOfType<BottleScript>().gameObject;
        Assert.Equal("bottle0", copy.GetComponent<SpriteRenderer>().sprite.texture.name);
        Faded(copy);
    }

    static GameObject[] Marks(string tag, int count)
    {
        GameObject parent = Make("Marks");
        for (int i = 0; i < count; i++) Body("Mark", parent, tag);
        return System.Linq.Enumerable.Range(0, count).Select(i => parent.transform.GetChild(i).gameObject).ToArray();
    }

    [Fact]
    public void ScalpelCutsEachMarkThenShowsTheCut()
    {
        GameObject scalpel = null, next = null, cut = null, animated = null;
        GameObject[] marks = null;
        Level(() =>
        {
            PlayerPrefs.SetInt(Const.PATIENT_CHOOSEN, 2);
            next = Tool("Next", locked: true);
            scalpel = Tool("Scalpel", "Scalpel");
            var script = Tip(scalpel).AddComponent<ScalpelScript>();
            script.cutAnimator = (animated = Make("CutAnim")).AddComponent<Animator>();
            script.cutObj = cut = Make("Cut", active: false);
            script.cutAnimTimer = new[] { Make("Cut1", active: false), Make("Cut2", active: false) };
            script.Feet = new GameObject[0];
            script.toActivate = next;
            script.patients = patients;
            script.patientCry = Blanks("cry");
            marks = Marks("Scalpel", 3);
        });
        Sprite face = Face(1);
        Host.Enter(Tip(scalpel), marks[0]);
        var script = Tip(scalpel).GetComponent<ScalpelScript>();
        Assert.True(script.cutAnimTimer[0].activeSelf && marks[0] == null);
        Assert.Equal("cry1", Face(1).texture.name);
        Assert.Equal("Patient2-1", Host.played[0]);
        Host.Enter(Tip(scalpel), marks[1]);
        Assert.Equal("FootCutAnim", animated.GetComponent<Animator>().state);
        Assert.Equal(2 / 5.5f, animated.GetComponent<Animator>().normalizedTime, 4);
        Host.Enter(Tip(scalpel), marks[2]);
        Assert.True(cut.activeSelf && animated == null && scalpel == null);
        Assert.Equal(face, Face(1));
        Assert.True(Unlocked(next));
        Faded(Object.FindObjectOfType<ScalpelScript>().transform.parent.gameObject);
    }

    [Fact]
    public void ScalpelInTheTwoFeetVersionUnlocksTheWoolAndIodine()
    {
        GameObject scalpel = null, wool = null, iodine = null, top = null, panel = null, foot = null, mark = null;
        Level(() =>
        {
            wool = Tool("Wool", locked: true);
            wool.AddComponent<WoolScript>();
            iodine = Body("Bottle", tag: "Iodine");
            iodine.GetComponent<BoxCollider2D>().enabled = false;
            scalpel = Tool("Scalpel", "Scalpel");
            var script = Tip(scalpel).AddComponent<ScalpelScript>();
            script.cutAnimator = Make("SewAnim").AddComponent<Animator>();
            script.cutObj = Make("Cut", active: false);
            script.cutAnimTimer = new GameObject[0];
            script.Feet = new[] { foot = Make("Foot") };
            script.secondPanels = new[] { panel = Make("Panel") };
            script.topTools = top = Make("Top");
            script.toActivateSecond = script.Iodine = iodine;
            script.patients = patients;
            script.patientCry = Blanks("cry");
            mark = Marks("Scalpel", 1)[0];
        });
        Host.Enter(Tip(scalpel), mark);
        Assert.True(Unlocked(wool) && iodine.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(1, Color(iodine).a);
        Assert.False(top.activeSelf || panel.activeSelf);
        Assert.Equal("Default", foot.GetComponent<SpriteRenderer>().sortingLayerName);
    }

    [Fact]
    public void TweezersTakeTheSplinter()
    {
        GameObject tweezers = null, next = null, splinter = null, shown = null;
        Level(() =>
        {
            next = Tool("Next", locked: true);
            next.SetActive(false);
            tweezers = Tool("Tweezers", "Splinter");
            var script = Tip(tweezers).AddComponent<TweesersScritp>();
            script.toActivate = next;
            script.tweesersObj = shown = Make("TweezersObj");
            shown.GetComponent<SpriteRenderer>().enabled = false;
            script.patients = patients;
            script.patientsCry = Blanks("cry");
            splinter = Body("Splinter", tag: "Splinter");
        });
        Host.Enter(Tip(tweezers), splinter);
        Assert.True(splinter == null && tweezers == null && Unlocked(next) && next.activeSelf);
        Assert.Equal("cry0", Face(0).texture.name);
        Assert.Equal(new[] { "sound24", "Patient1-1" }, Host.played);
        Assert.True(shown.GetComponent<SpriteRenderer>().enabled);
        Faded(Object.FindObjectOfType<TweesersScritp>().transform.parent.gameObject);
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
            items = Marks("Hair", 2);
            wound = Make("Wound", tag: "Wound");
            wound.AddComponent<CircleCollider2D>();
            wound.GetComponent<SpriteRenderer>().enabled = false;
        });
        Sprite face = Face(0);
        Host.Exit(Tip(plucker), wound);
        Assert.True(wound.GetComponent<SpriteRenderer>().enabled);
        Assert.Null(wound.GetComponent<CircleCollider2D>());
        Host.Enter(Tip(plucker), items[0]);
        Assert.Equal("sad0", Face(0).texture.name);
        Transform held = Tip(plucker).transform.GetChild(0);
        Assert.Equal(3, held.localScale.x);
        Assert.False(items[0].GetComponent<SpriteRenderer>().enabled);
        Host.Exit(Tip(plucker), items[0]);
        Assert.Equal("happy0", Face(0).texture.name);
        Assert.True(items[0] == null && held == null);
        Host.Enter(Tip(plucker), items[1]);
        Host.Exit(Tip(plucker), items[1]);
        Assert.Equal(face, Face(0));
        Assert.True(Unlocked(next) && plucker == null);
        GameObject copy = Object.FindObjectOfType<PluckerScript>().gameObject;
        Faded(copy.transform.parent.gameObject);
        Host.Frame();
        Assert.Equal(0, copy.transform.childCount);
    }
}
