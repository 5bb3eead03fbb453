/*
 * Runs whole drives in the simulated scene by starting a run with Gioca, pressing and releasing
 * pedals and waiting simulated seconds. It then reads the car position, fuel slider, distance
 * label, mixer snapshot and panels. The tests cover the start position, fuel use, road recycling,
 * level completion with its bonus, game over from an empty tank with its ad count, and the levelc
 * cheat.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class DrivingTests : SceneTest
{
    /// <summary>
    /// CarX and Fuel read live scene values on each access, so a value stored before a wait is a
    /// snapshot to compare against.
    /// </summary>
    static float CarX => Player.transform.position.x;
    static float Fuel => Object("sliderBenzina").GetComponent<UnityEngine.UI.Slider>().value;

    [Fact]
    public void ARunStartsAtTheMarkerAndThePedalsDriveTheCar()
    {
        Do("click GameController Gioca");
        Assert.Equal(Object("start").transform.position.x, CarX);
        // The start marker sits one road-piece width along x.
        Assert.Equal(GameScene.PieceWidth, CarX);
        Assert.Equal("bgmnormaleS", Snapshot);
        Assert.True(Shown("Hud"));

        Do("click PedaleAvanti PedaleAbbassato", "wait 5");
        // Cuts the one-character prefix off the distance label. Five seconds of forward pedal
        // gives about 70.
        Assert.InRange(float.Parse(Text("spazioPercorsoText").Substring(1)), 69, 70.5f);
        Assert.NotEqual("Coins: 0", Coins);
        Assert.True(Player.GetComponent<AudioSource>().isPlaying);

        Do("click PedaleAvanti PedaleAlzato", "wait 1");
        float stopped = CarX;
        Do("wait 1");
        // With the pedal released, the car stops within a second and then stays put.
        Assert.Equal(stopped, CarX);
        Do("click PedaleAvanti PedaleAbbassato", "wait 1");
        Assert.InRange(CarX - stopped, 13, 15);
    }

    [Fact]
    public void FuelBurnsByPedalAndReverseNeverAddsDistanceOrLeavesTheRoad()
    {
        Do("click GameController Gioca", "click PedaleRetro PedaleAbbassato", "wait 2");
        // Compared to two decimals: from the full 30, one 0.02 step is taken at 0.5 and 2.02 of
        // time at 1.2.
        Assert.Equal(30 - 0.5f * 0.02f - 1.2f * 2.02f, Fuel, 2);
        Assert.Equal("m0.00", Text("spazioPercorsoText"));
        // Reversing adds no distance and moves the car back from the start.
        Assert.True(CarX < GameScene.PieceWidth - 10);
        Do("click PedaleRetro PedaleAlzato", "wait 4");
        Assert.Equal("25/30", Text("benzinaText"));

        // Past the road's start both wheels are off the ground and the motor goes off.
        Do("click PedaleRetro PedaleAbbassato", "wait 6");
        Assert.InRange(CarX, -11, -10);
    }

    [Fact]
    public void TheRoadsPiecesAreRecycledAheadOfTheCarWithTheirPickups()
    {
        Do("click GameController Gioca", "click PedaleAvanti PedaleAbbassato", "wait 12");
        // Exactly three road pieces are active. After 12 seconds forward, the foremost piece lies
        // more than half a piece past the car with every pickup active again.
        GameObject[] pieces = EngineLoop.Objects.Where(o => o.activeInHierarchy && o.CompareTag("terreno")).ToArray();
        Assert.Equal(3, pieces.Length);
        GameObject ahead = pieces.OrderBy(p => p.transform.position.x).Last();
        Assert.True(ahead.transform.position.x > CarX + GameScene.PieceWidth / 2);
        Assert.All(ahead.GetComponent<GestorePickUpeLimite>().elencoPickUp, p => Assert.True(p.activeSelf));
    }

    [Fact]
    public void PassingTheGoalCompletesTheLevelWithItsBonusAndSavesIt()
    {
        Do("click GameController Gioca", "click PedaleAvanti PedaleAbbassato", "wait 15");
        Assert.True(Shown("pannelloLivelloSuperato"));
        // The info text reports level 0, 200 m, the coins earned and the bonus. The bonus is twice
        // the coins, and both are added to the garage total.
        Match info = Regex.Match(Text("infoLivelloText"), @"Level Completed: 0\nMeters done: 200m \nCoins earned: (\d+)\nBonus: (\d+)");
        int coins = int.Parse(info.Groups[1].Value), bonus = int.Parse(info.Groups[2].Value);
        Assert.True(coins > 0);
        Assert.Equal(coins * 2, bonus);
        Assert.Equal("Coins: " + (coins + bonus), Coins);
        Assert.Equal("Level: 1", Text("livelloAttualeText"));
        // The player body becomes Static once the panel opens, which freezes the car.
        Assert.Equal(RigidbodyType2D.Static, Player.GetComponent<Rigidbody2D>().bodyType);

        Do("click GameController Garage");
        Assert.Equal("bgmGarageS", Snapshot);
        Start();
        // After relaunch the next goal is 400 m, showing that the completed level was saved.
        Assert.Equal("Next Step: 400 m", Text("prossimoObiettivoText"));
    }

    [Fact]
    public void RunningOutOfFuelIsGameOverAndEveryFifthGameOverShowsAnAd()
    {
        // Waiting 61 seconds without touching a pedal is enough to empty the tank.
        Do("click GameController Gioca", "wait 61");
        Assert.True(Shown("pannelloGameOver"));
        Assert.StartsWith("Coins earned: ", Text("monetePosseduteGameOverText"));
        Assert.Equal("bgmmortoS", Snapshot);
        Assert.Equal(RigidbodyType2D.Static, Player.GetComponent<Rigidbody2D>().bodyType);

        Do("click GameController ChiudiPannelloGameOver", "click GameController Garage");
        Assert.False(Shown("pannelloGameOver"));
        Assert.True(Shown("pannelloGarage"));
        // The ad count runs across calls: the first four print no ad, the fifth shows a video ad,
        // and the sixth starts a new count.
        for (int gameOver = 1; gameOver < 5; gameOver++)
            Assert.DoesNotContain("Ad shown", Printed("click GameController AdsGameOver"));
        Assert.Contains("Ad shown: video", Printed("click GameController AdsGameOver"));
        Assert.DoesNotContain("Ad shown", Printed("click GameController AdsGameOver"));
    }

    [Fact]
    public void TheLevelcCheatCompletesTheLevelOfARun()
    {
        // Using levelc during a run opens the completed panel and raises the level at once,
        // without driving to the goal.
        Do("click GameController Gioca", "keys levelc");
        Assert.True(Shown("pannelloLivelloSuperato"));
        Assert.Equal("Level: 1", Text("livelloAttualeText"));
    }
}
