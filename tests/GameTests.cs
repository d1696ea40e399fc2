// One test for each thing a player does, played in the example's scene with its typed input, then the rules they rest on.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is static: the tests are one class, so xunit runs them one at a time.
public class GameTests
{
    readonly Chopper chopper;
    readonly UIManager ui;

    public GameTests()
    {
        Time.timeScale = 1;
        Chopper.g_mouseSensitivity = 1;
        UIManager.LockCursor(false); // as a fresh start has it
        Host.Start();
        chopper = Object.FindObjectOfType<Chopper>();
        ui = Object.FindObjectOfType<UIManager>();
    }

    static void Play(params string[] lines)
    {
        foreach (var line in lines) Assert.True(Host.Run(line), line);
    }

    /// <summary>Puts the chopper at rest at a spot.</summary>
    void Place(Vector3 position)
    {
        chopper.transform.position = position;
        chopper.GetComponent<Rigidbody>().velocity = Vector3.zero;
    }

    static T Named<T>(string name) where T : Component
    {
        return Object.FindObjectsOfType<T>().First(c => c.name == name);
    }

    /// <summary>Starts the game, lands in the zone and releases Space there.</summary>
    MissionZone StartMission(string zone, Vector3 landing)
    {
        Play("click Start");
        Place(landing);
        Play("5", "1 Space", "2");
        return Named<MissionZone>(zone);
    }

    [Fact]
    public void MenuButtons()
    {
        Play("click Fullscreen");
        Assert.True(Screen.fullScreen);
        Play("click Fullscreen");
        Assert.False(Screen.fullScreen);
        Play("click Start");
        Assert.True(ui.hudScreen.activeSelf && !ui.mainMenuScreen.activeSelf);
        Assert.Equal("$0", ui.scoreLabel.text);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(UIManager.InMenu());

        Play("1 Escape", "1", "click MainMenu");
        var menu = Object.FindObjectOfType<UIManager>();
        Assert.False(chopper); // scene "main" was loaded again
        Assert.True(menu.mainMenuScreen.activeSelf && !menu.hudScreen.activeSelf);
        Assert.True(UIManager.InMenu());
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.Equal(1, Time.timeScale);

        Play("click Start", "click Restart");
        Assert.False(menu);
        Assert.True(Object.FindObjectOfType<UIManager>().mainMenuScreen.activeSelf);
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        Play("1 Escape", "1", "1 Escape", "1"); // on the main menu
        Assert.True(Cursor.visible && Time.timeScale == 1);
        Play("click Start", "1 Escape", "1");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, AudioListener.volume);
        Assert.True(Cursor.visible && UIManager.InMenu());
        Play("100 Mouse0");
        Assert.Equal(0, chopper.transform.position.y);
        Play("1 Escape", "1");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, AudioListener.volume);
        Assert.False(Cursor.visible || UIManager.InMenu());
    }

    [Fact]
    public void HoldingTheMouseLiftsUnderTheCeilingAndReleasingLands()
    {
        Play("click Start", "70 Mouse0");
        Assert.Equal(0, chopper.transform.position.y); // the rotor is still under 30%
        Play("30 Mouse0");
        Assert.True(chopper.transform.position.y > 0 && chopper.bladeBlur.activeSelf);
        Play("700 Mouse0");
        Assert.InRange(chopper.transform.position.y, 25, 30);
        Play("400");
        Assert.True(chopper.landed);
        Assert.Equal(0, chopper.transform.position.y, 3);
    }

    [Fact]
    public void LandingAwayFromTheTargetKeepsThePassengerAndTheClockStartsAtTakeOff()
    {
        StartMission("Transport 1", new Vector3(0, 0, 26));
        Play("200");
        Assert.Single(chopper.loadedCitizens);
        Assert.Equal(90, chopper.secondsLeft);
        Play("150 Mouse0", "300");
        Assert.True(chopper.secondsLeft < 90);
        Assert.True(chopper.landed);
        Assert.Single(chopper.loadedCitizens);
    }

    [Fact]
    public void LookTurnsThePivotTheChopperFollowsAndBracketsSetSensitivity()
    {
        var pivot = Object.FindObjectOfType<PlayerCamera>().pivot;
        Play("click Start", "30 LookHorizontal=1");
        Assert.Equal(90, pivot.eulerAngles.y, 1);
        Play("300 Mouse0");
        Assert.InRange(chopper.transform.eulerAngles.y, 88, 92);
        Assert.True(Vector3.Distance(pivot.position, chopper.transform.position) < 1);
        Play("1 RightBracket");
        Assert.Equal("1.1", ui.mouseSensitivityLabel.text);
        for (int i = 0; i < 12; i++) Play("1 RightBracket", "1");
        Assert.Equal("2", ui.mouseSensitivityLabel.text);
    }

    [Fact]
    public void ZoneShowsItsTitleStartsOnSpaceAndAbortsAfterThreeSeconds()
    {
        Named<MissionZone>("Transport 1").Spawner = null; // a zone may have no spawner
        var zone = StartMission("Transport 1", new Vector3(0, 0, 26));
        Assert.Equal("Transport 1", ui.majorMsg.text);
        Assert.False(zone.Marker.activeSelf);
        Assert.Equal(90, chopper.secondsLeft);
        Assert.StartsWith("Transport 1", ui.MissionFeedback.text);
        Play("160 Space");
        Assert.Equal("Mission Aborted", ui.majorMsg.text);
        Assert.Equal("Please find a new mission", ui.MissionFeedback.text);
        Assert.Equal(-200, chopper.secondsLeft);
        Place(Vector3.zero);
        Play("2");
        Assert.Equal("", ui.majorMsg.text);
    }

    [Fact]
    public void DeliveringThePassengerPaysAndShowsTheNextTier()
    {
        StartMission("Transport 1", new Vector3(0, 0, 26));
        Play("200");
        var target = Object.FindObjectOfType<MissionTarget>();
        Assert.Equal("$50", target.text.text);
        Place(target.transform.position + new Vector3(2, 3, 0));
        Play("300");
        Assert.Equal("$50", ui.scoreLabel.text);
        Assert.True(Named<MissionZone>("Transport 2").displayed && !Named<MissionZone>("Transport 1").displayed);
        Assert.Empty(Object.FindObjectsOfType<MissionTarget>());
        Assert.Equal(-200, chopper.secondsLeft);
    }

    [Fact]
    public void TourThroughItsCheckpointsPays()
    {
        StartMission("Tour 1", new Vector3(40, 0, 26));
        Play("200");
        var first = Named<CheckPoint>("CP1");
        Assert.True(first.GFX.activeSelf && chopper.CheckPointArrow.activeSelf);
        Place(first.transform.position);
        Play("2");
        var second = Named<CheckPoint>("CP2");
        Assert.True(second.GFX.activeSelf && !first.GFX.activeSelf);
        Place(second.transform.position);
        Play("2");
        Assert.Equal("$75", ui.scoreLabel.text);
        Assert.Equal(2, chopper.CheckpointTier);
        Assert.False(chopper.CheckPointArrow.activeSelf);
        Assert.DoesNotContain(Object.FindObjectsOfType<CheckPoint>(), c => c.show);
    }

    [Fact]
    public void CrittersScaredIntoThePenPayTheHerdScore()
    {
        var zone = StartMission("Herding 1", new Vector3(0, 0, -52));
        Vector3 pen = zone.Spawner.transform.position + new Vector3(0, 0, 14);
        Place(new Vector3(0, 0, -100)); // out of scare range, calm critters walk to their targets
        Play("1");
        var calm = Object.FindObjectsOfType<Critter>().ToDictionary(c => c, c => c.transform.position);
        Play("30");
        Assert.All(calm, c => Assert.True(Vector3.Distance(c.Key.transform.position, c.Value) > 1.5f));
        for (int i = 0; i < 300 && chopper.HerdTier == 1; i++)
        {
            var critter = Object.FindObjectsOfType<Critter>().FirstOrDefault(c => !c.GetLocked());
            if (critter)
            {
                Vector3 toPen = pen - critter.transform.position;
                toPen.y = 0;
                Place(critter.transform.position - toPen.normalized * 8 + Vector3.up * 2);
            }
            Play("5");
        }
        Assert.Equal("$120", ui.scoreLabel.text);
        Assert.Equal(2, chopper.HerdTier);
        Play("1"); // the reset spawner clears the herd on its next frame
        Assert.Empty(Object.FindObjectsOfType<Critter>());
    }

    [Fact]
    public void ChaseFollowedToItsLastTargetPaysOnceAndEndsTheGame()
    {
        chopper.transportTier = 6;
        chopper.CheckpointTier = 4;
        chopper.HerdTier = 3;
        StartMission("Chase 1", new Vector3(-40, 0, -22));
        var runner = Object.FindObjectOfType<ChaseCharacter>();
        Assert.True(runner);
        for (int i = 0; i < 200 && runner; i++)
        {
            Place(runner.transform.position + new Vector3(10, 3, 0));
            Play("10");
        }
        Assert.False(runner);
        Assert.Equal("$150", ui.scoreLabel.text);
        Assert.Equal(2, chopper.ChaseTier);
        Assert.Equal("All missions complete!", ui.majorMsg.text);
    }

    [Fact]
    public void ChaseFailsWhenTheChopperStaysAway()
    {
        StartMission("Chase 1", new Vector3(-40, 0, -22));
        Place(new Vector3(-40, 0, 40));
        Play("300");
        Assert.Equal("MISSION FAILED", ui.majorMsg.text);
        Assert.False(Object.FindObjectOfType<ChaseCharacter>());
        Assert.Equal(1, chopper.ChaseTier);
    }

    [Fact]
    public void TheClockTurnsRedThenRunningOutFailsTheMission()
    {
        StartMission("Transport 1", new Vector3(0, 0, 26));
        Play("200", "100 Mouse0");
        Play((int)((chopper.secondsLeft - 5) / Time.fixedDeltaTime) + "");
        Assert.Equal("0:5", ui.timer.text);
        Assert.Equal(Color.red, ui.timer.color);
        Assert.Equal(1.1f, Camera.main.GetComponent<AudioSource>().pitch);
        Play("300");
        Assert.Equal("Mission Failed!", ui.majorMsg.text);
        Assert.Empty(chopper.loadedCitizens);
        Assert.Equal("", ui.timer.text);
        Assert.DoesNotContain(Object.FindObjectsOfType<Citizen>(), c => c.missionCit || c.unloaded);
    }

    [Fact]
    public void TownZoneFillsWithCitizensAndIsToppedUp()
    {
        var town = Object.FindObjectOfType<ZoneManager>();
        var rootPoint = new GameObject("Root SpawnPoint").AddComponent<CitizenSpawnPoint>();
        rootPoint.CitizenPFB = Object.FindObjectOfType<CitizenManager>().citizenPrefab[0].gameObject;
        rootPoint.citizenCount = 2;
        Play("60");
        Assert.Equal(2, Object.FindObjectsOfType<Citizen>().Count(c => c.csp == rootPoint));
        Assert.Equal(6, town.allCitizens.Count);
        foreach (var c in town.allCitizens.Take(2).ToArray()) c.transform.position = new Vector3(200, 0, 200);
        Play("2");
        Assert.Equal(4, town.allCitizens.Count);
        Play("100");
        Assert.Equal(6, town.allCitizens.Count);
    }

    [Fact]
    public void BoatLoopsTheGullCirclesAndTheUICameraKeepsToItsCorners()
    {
        var boat = Object.FindObjectOfType<BoatMover>();
        var gull = Object.FindObjectOfType<AutoRotate>();
        var waypoints = new List<int>();
        for (int i = 0; i < 1500; i++)
        {
            Play("1");
            if (waypoints.LastOrDefault(-1) != boat.targetWaypoint) waypoints.Add(boat.targetWaypoint);
            Assert.Equal(0, boat.transform.position.y);
        }
        Assert.Equal(new[] { 0, 1, 2, 0 }, waypoints.Take(4));
        Assert.Equal(10, Vector3.Distance(gull.transform.position, gull.target.position + Vector3.up * 20), 3);

        var viewport = Object.FindObjectOfType<UIViewport>();
        var rect = viewport.GetComponent<Camera>().rect;
        Assert.Equal(Camera.main.WorldToScreenPoint(viewport.topLeft.position).x / Screen.width, rect.x, 4);
        Assert.Equal(rect.height, viewport.GetComponent<Camera>().orthographicSize, 4);
    }

    [Fact]
    public void AFullChopperTakesNoMorePassengers()
    {
        chopper.transportTier = 2;
        chopper.maxPassengers = 3;
        StartMission("Transport 2", new Vector3(-40, 0, 26));
        Play("400");
        Assert.Equal(3, chopper.loadedCitizens.Count);
        Assert.Equal(new[] { "Citizen", "Citizen", "Citizen", "empty" },
            Enumerable.Range(0, 4).Select(i => ui.passengerGrid.GetChild(i).GetComponent<MeshRenderer>().sharedMaterial.name));
        foreach (var target in Object.FindObjectsOfType<MissionTarget>()) // each shows what its passengers pay
            Assert.Equal("$" + 60 * chopper.loadedCitizens.Count(c => c.currentMission == target), target.text.text);
    }

    [Fact]
    public void APassengerLeftOnTheMovingBoatRidesAlong()
    {
        StartMission("Transport 1", new Vector3(0, 0, 26));
        Play("200");
        var passenger = chopper.loadedCitizens[0];
        var boat = Object.FindObjectOfType<BoatMover>().transform;
        passenger.currentMission.transform.position = boat.position;
        Place(boat.position + Vector3.up * 3);
        Play("1"); // takes off
        Place(boat.position + Vector3.up * 2.1f);
        Play("5");
        Assert.Same(boat, passenger.transform.parent);
        Vector3 offset = passenger.transform.position - boat.position;
        Play("50");
        Assert.True(Vector3.Distance(offset, passenger.transform.position - boat.position) < 0.01f);
    }

    [Fact]
    public void CameraPitchStaysWithinItsBoundsAndIsRaisedOnTheGround()
    {
        var pivot = Object.FindObjectOfType<PlayerCamera>().pivot;
        Play("click Start", "100 LookVertical=1");
        Assert.Equal(80, pivot.eulerAngles.x, 2);
        Play("100 LookVertical=-1");
        Assert.Equal(0, pivot.eulerAngles.x, 2);
    }
}
