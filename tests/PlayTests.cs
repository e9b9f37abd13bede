/*
 * xUnit scenario tests that drive the game through the GameTest helpers: typed host commands such
 * as tap and wait, then checks of text, sprites, positions and the log. Most tests start from the
 * default scene. A few first set static record or reward fields and then call Restart, so startup
 * reads the new values. Waits add up within a test, so each expectation rests on the total time
 * elapsed so far.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests : GameTest
{
    [Fact]
    public void StartUpLogsTheSdkShowsRecordsBobsFeetAndAsksForABannerAt4_5s()
    {
        // The records are set before Restart so the start screen shows 12 and 7.
        PlayerControler.EggCountMaxRecord = 12;
        PlayerControler.EggTimeCountMaxRecord = 7;
        Restart();
        Type("wait 0.3");
        Assert.Contains("[0.00] TJDK (UnityEngine.GameObject)", Log);
        Assert.Equal(("12", "7"), (Text("EggMaxCountTxt"), Text("EggTimeMaxText")));
        // The feet alternate: after 0.3 s the left foot has risen while the right is still at -60,
        // and 0.3 s later the right one rises.
        Assert.True(Find("BackGround/Player/LeftFeet").localPosition.y > -60);
        Assert.Equal(-60, Find("BackGround/Player/RightFeet").localPosition.y);
        Type("wait 0.3");
        Assert.True(Find("BackGround/Player/RightFeet").localPosition.y > -60);
        // 0.3 + 0.3 + 3.9 makes 4.5 s and no banner is logged yet, so the 0.02 s step after it is
        // needed to see the request stamped 4.50.
        Type("wait 3.9");
        Assert.DoesNotContain("banner", Log);
        Type("wait 0.02");
        Assert.Contains("[4.50] TJAds: banner asked for, place ToTheBack_IN_GAME", Log);
    }

    [Fact]
    public void TapMovesTheHenLaysAnEggCountsAndHops()
    {
        Type("tap 540 960");
        // Tapping x 540 lays the egg at 0, and the hen rises to y 100, moves sideways and lands
        // 100 to the right of that point.
        Assert.Equal("(0, -70, 0)", At("BackGround/ChickEgg(Clone)"));
        Assert.Equal(("1", "1", "1"), (Text("EggCountTxt"), Text("EggTimeText"), Text("EggMaxCountTxt")));
        Assert.Contains("AudioManager at (0, 0, 0) rot (0, 0, 0) plays 'lay egg'", Program.Show());
        var path = Frames(50, () => At("BackGround/Player"));
        Assert.True(path.IndexOf("(0, 100, 0)") < path.IndexOf("(100, 100, 0)"));
        Assert.Equal("(100, 0, 0)", path.Last());
        Assert.Equal("hen mouth open", Sprite("BackGround/Player/Mouth"));
        Assert.Contains("plays 'open mouth'", Program.Show());
        Type("wait 1");
        Assert.Equal("hen mouth closed", Sprite("BackGround/Player/Mouth"));
    }

    [Fact]
    public void TapDuringAHopRestartsItFromTheNewPoint()
    {
        // The second tap comes 0.4 s into the first hop and is 200 px to the right, so the new hop
        // runs from 200 to 300 and never reaches (100, 100, 0).
        Type("tap 540 960", "wait 0.4", "tap 740 960");
        var path = Frames(50, () => At("BackGround/Player"));
        Assert.True(path.IndexOf("(200, 100, 0)") < path.IndexOf("(300, 100, 0)"));
        Assert.Equal("(300, 0, 0)", path.Last());
        Assert.DoesNotContain("(100, 100, 0)", path);
    }

    [Fact]
    public void RecordsAreSavedOnlyWhenBeatenAndShownAfterARestart()
    {
        PlayerControler.EggCountMaxRecord = 2;
        PlayerControler.EggTimeCountMaxRecord = 5;
        Restart();
        // Two eggs only equal the stored record of 2, so nothing changes until the third egg,
        // which raises it to 3. The timed count of 3 stays below 5.
        Taps(2);
        Assert.Equal(("2", 2), (Text("EggMaxCountTxt"), PlayerControler.EggCountMaxRecord));
        Taps(1);
        Assert.Equal(("3", 3), (Text("EggMaxCountTxt"), PlayerControler.EggCountMaxRecord));
        Assert.Equal(("5", 5), (Text("EggTimeMaxText"), PlayerControler.EggTimeCountMaxRecord));
        Restart();
        Type("wait 0.02");
        Assert.Equal(("3", "5"), (Text("EggMaxCountTxt"), Text("EggTimeMaxText")));
    }

    [Fact]
    public void WithTheRewardEachTapLaysTwoEggs()
    {
        GameDate.CanSpwanTwoEgg = true;
        Taps(1);
        var eggs = Find("BackGround").Cast<Transform>().Where(t => t.name == "ChickEgg(Clone)").Select(t => t.localPosition.ToString());
        // With the flag set, one tap lays a second egg 70 to the left of the first, and both
        // counters go up by two.
        Assert.Equal(new[] { "(0, -70, 0)", "(-70, -70, 0)" }, eggs);
        Assert.Equal(("2", "2"), (Text("EggCountTxt"), Text("EggTimeText")));
    }

    [Fact]
    public void TimedCountDropsByFiveEvery200StepsNotBelowZeroAndTheMouthOpensEveryThirdPeriod()
    {
        Taps(8);
        Type("wait 4.1");
        // Eight eggs minus five leave 3 after 4.1 s. The next period cannot subtract five again,
        // so the count stays 3 instead of going negative.
        Assert.Equal("3", Text("EggTimeText"));
        Type("wait 4", "wait 3.7");
        Assert.Equal(("3", "hen mouth closed"), (Text("EggTimeText"), Sprite("BackGround/Player/Mouth")));
        // The mouth opens only after 4.1 + 4 + 3.7 + 0.1 s of waiting and closes again within one
        // second.
        Type("wait 0.1");
        Assert.Equal("hen mouth open", Sprite("BackGround/Player/Mouth"));
        Type("wait 1");
        Assert.Equal("hen mouth closed", Sprite("BackGround/Player/Mouth"));
    }

    [Fact]
    public void ALaidEggWobblesCracksAndHatchesButTheSceneEggStaysStill()
    {
        Type("tap 540 960", "wait 4.9");
        // At 4.9 s the laid egg has not yet turned. It shows cracked at 5.6 s, is hidden with its
        // sound playing at 5.9 s, and is gone at 7.9 s.
        Assert.Equal("(0, 0, 0)", Find("BackGround/ChickEgg(Clone)").localEulerAngles.ToString());
        Type("wait 0.7");
        Assert.Equal("cracked egg", Sprite("BackGround/ChickEgg(Clone)"));
        Assert.True(Find("BackGround/ChickEgg(Clone)").GetComponent<Image>().enabled);
        Type("wait 0.3");
        var egg = Find("BackGround/ChickEgg(Clone)");
        Assert.False(egg.GetComponent<Image>().enabled);
        Assert.True(egg.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(-70, Find("BackGround/SmallChick(Clone)").localPosition.y);
        Type("wait 2");
        Assert.Null(Find("BackGround/ChickEgg(Clone)"));
        // The egg placed in the scene keeps its position, angle and sprite.
        Assert.Equal("(300, -700, 0) (0, 0, 0) egg", $"{At("BackGround/ChickEgg")} {Find("BackGround/ChickEgg").localEulerAngles} {Sprite("BackGround/ChickEgg")}");
    }

    [Fact]
    public void AHatchedChickMovesItsOwnFeetAndMouthWalksOffAndGoesButTheSceneChickStays()
    {
        Type("tap 540 960", "wait 6.5");
        var mouths = Frames(40, () => Sprite("BackGround/SmallChick(Clone)/Mouth"));
        // Sampling 40 frames checks that the mouth of the clone switches, since 21 are closed. The
        // scene chick's foot stays at -30.
        Assert.Equal(21, mouths.Count(m => m == "chick mouth closed"));
        Assert.NotEqual(-30, Find("BackGround/SmallChick(Clone)/LeftFeet").localPosition.y);
        Assert.Equal(-30, Find("BackGround/SmallChick/LeftFeet").localPosition.y);
        Type("wait 5");
        Assert.Equal("(-900, -70, 0)", At("BackGround/SmallChick(Clone)"));
        Type("wait 2");
        Assert.Null(Find("BackGround/SmallChick(Clone)"));
        Assert.Equal("(-300, -700, 0)", At("BackGround/SmallChick"));
    }

    [Fact]
    public void BackKeyQuitsAndTheHostEnds()
    {
        // Console input is replaced so Main reads esc, then show, and then reaches end of input.
        Console.SetIn(new StringReader("esc\nshow\n"));
        Program.Main();
        Assert.True(Engine.quit);
        Assert.DoesNotContain("listener volume", Log);
    }
}
