/*
 * Plays the game's scripts through the scenes Scenes.Build makes, moving time only through
 * Engine.Frame at 0.02 s a frame, so 50 frames are 1 s. GameObject.all, Controller.control and
 * Time.time are static and carry over between tests, which is why each test begins with Menu or
 * Play. Results are read back as Scenes.Row strings, the player's lane, combo and group, and
 * renderer colours. The last test runs the built example as its own process.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Plays the game through the scenes the example builds, frame by frame of 0.02 s.</summary>
public class GameTests
{
    static Player player => Scenes.player;
    static bool standing => player.transform.FindChild("male_standing").gameObject.activeSelf;

    /// <summary>Starts the game afresh at the menu, as the example does.</summary>
    static void Menu()
    {
        // The Controller outlives scene loads, so one left from an earlier test would make the
        // menu's new Controller destroy itself, as the controller test shows; removing it lets
        // each test start with a fresh one.
        if (Controller.control != null)
        {
            Object.Destroy(Controller.control.gameObject);
            Controller.control = null;
        }
        Engine.sceneBuilder = Scenes.Build;
        SceneManager.LoadScene(0);
        Frames(1);
    }

    static void Play()
    {
        Menu();
        Scenes.Click("StartGame");
        Frames(1);
    }

    /// <summary>Runs count frames, the keys going down in the first.</summary>
    static void Frames(int count, params KeyCode[] keys)
    {
        // GetKeyDown sees only the current frame's keys, so each key counts once; a count below 1
        // still runs this one frame.
        Engine.Frame(Scenes.frameTime, keys);
        for (var i = 1; i < count; i++)
        {
            Engine.Frame(Scenes.frameTime);
        }
    }

    static void Until(System.Func<bool> condition)
    {
        for (var frames = 0; !condition(); frames++)
        {
            Assert.True(frames < 400, "the game never got there");
            Frames(1);
        }
    }

    /// <summary>Plays into the top row with no fan near the player, up to the first wave's lane check.</summary>
    static void ToTheLaneCheckAlone()
    {
        Play();
        // Layer 8 marks the fans that move between rows; inactive ones are skipped by
        // FindObjectsOfType and so by Physics.OverlapBox, so none of them can join the player's
        // group.
        foreach (var fan in Object.FindObjectsOfType<Collider>().Where(c => c.gameObject.layer == 8))
        {
            fan.gameObject.SetActive(false);
        }
        Frames(1, KeyCode.W);
        Until(() => player.combo == 1);
    }

    /// <summary>
    /// Reads sharedMaterial, because reading material would give the renderer a copy of its own.
    /// </summary>
    static Color Colour(GameObject part) => part.GetComponent<Renderer>().sharedMaterial.color;

    [Fact]
    public void CrowdBuildsTheStandsAndWaveCutsEachRowIntoColumns()
    {
        Play();
        var moving = Object.FindObjectsOfType<Collider>().Where(c => c.gameObject.layer == 8).ToList();
        Assert.Equal(19, moving.Count);
        Assert.All(moving, fan => Assert.Contains(fan.transform.position.x, new[] { -4f, -2f, 0f, 2f, 4f }));
        // Columns 20 down to 8 and -8 down to -20, seven on each side of the moving fans' gap; 56
        // fans per row make four to a column.
        var rowX = Enumerable.Range(0, 7).Select(i => 20f - 2 * i).Concat(Enumerable.Range(0, 7).Select(i => -8f - 2 * i));
        foreach (var (tag, row, tier) in new[] { ("staticTop", Scenes.wave.crowdTop, 0), ("staticMid", Scenes.wave.crowdMid, 1), ("staticBot", Scenes.wave.crowdBot, 2) })
        {
            var fans = GameObject.FindGameObjectsWithTag(tag);
            Assert.Equal(56, fans.Length);
            // Each row's fans lie within 3 below its top: 8.5 for the top row, 3.5 for the middle,
            // -1.5 for the bottom.
            Assert.All(fans, fan => Assert.InRange(8.5f - tier * 5 - fan.transform.position.y, 0, 3));
            Assert.Equal(rowX, row.Select(column => column.Select(fan => fan.transform.position.x).Distinct().Single()));
        }

        var shirts = GameObject.FindGameObjectsWithTag("staticTop")
            .Select(fan => Enumerable.Range(0, 4).Select(pose => fan.transform.GetChild(pose).GetChild(0).GetComponent<Renderer>().sharedMaterial).ToArray()).ToList();
        // Every top-row fan's four pose materials share one shirt texture yet belong to that fan
        // alone, so the crowd textured copies, while the prefab's shared material keeps no
        // texture.
        Assert.All(shirts, poses => Assert.NotNull(poses.Select(m => m.mainTexture).Distinct().Single()));
        Assert.Equal(shirts.Count * 4, shirts.SelectMany(poses => poses).Distinct().Count());
        Assert.Null(Object.FindObjectsOfType<Crowd>()[0].maleFan.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().sharedMaterial.mainTexture);
    }

    [Fact]
    public void TheFirstWaveDrawsItsShapeAlongTheTopRow()
    {
        Play();
        var seen = new List<string> { Scenes.Row(Scenes.wave.crowdTop) };
        Until(() =>
        {
            if (Scenes.Row(Scenes.wave.crowdTop) != seen.Last())
            {
                seen.Add(Scenes.Row(Scenes.wave.crowdTop));
            }
            return seen.Count == 7;
        });
        // Each entry is a change of the top row: the crest 1, 2, 3 enters at the left and moves
        // one column a step, while the player's column and the two empty ones after it stay as
        // they are.
        Assert.Equal(new[] { "00000000000000", "1000000P..0000000", "2100000P..0000000", "3210000P..0000000",
            "2321000P..0000000", "1232100P..0000000", "0123210P..0000000" }, seen);
        Assert.Equal("00000000000000", Scenes.Row(Scenes.wave.crowdMid));
    }

    [Fact]
    public void WAndSMoveBetweenTheLanesUpToTheOuterOnesAndNotWhileTheWaveLocksThem()
    {
        Play();
        var lanes = new List<int>();
        foreach (var key in new[] { KeyCode.S, KeyCode.S, KeyCode.W, KeyCode.W, KeyCode.W })
        {
            Frames(1, key);
            lanes.Add(player.GetLane());
        }
        // From the middle lane 1, S reaches 2 and stays there, and W steps to 1 and then 0 and
        // stays at the top, where the player stands at (0, 6, 6).
        Assert.Equal(new[] { 2, 2, 1, 0, 0 }, lanes);
        Assert.Equal(new Vector3(0, 6, 6), player.transform.position);

        Until(() => player.combo == 1);
        // The lane check, combo 1, locks the lane, so S does nothing.
        Frames(1, KeyCode.S);
        Assert.Equal(0, player.GetLane());
    }

    [Fact]
    public void APlayerOutOfTheWavesRowGetsGameOverAndTheWaveComesToRest()
    {
        Play();
        Until(() => Scenes.gameOverPanel.activeSelf);
        Assert.Equal("0012321P..0000000", Scenes.Row(Scenes.wave.crowdTop));
        Assert.Equal(0, player.combo);
        Frames(60);
        Assert.Equal("0000000P..0000000", Scenes.Row(Scenes.wave.crowdTop));
    }

    [Fact]
    public void TheSpacePressIsScoredByItsWindowAndAnUnscoredWaveBreaksTheCombo()
    {
        ToTheLaneCheckAlone();
        // The press comes in the 50th frame after the lane check, 1.0 s later, which scores combo
        // 4 and makes the player stand.
        Frames(49);
        Frames(1, KeyCode.Space);
        Assert.Equal(4, player.combo);
        Assert.True(standing);
        Until(() => !standing);
        Frames(20);
        Assert.Equal(4, player.combo);
        Assert.Equal("4", Scenes.wave.comboMultiply.text);

        ToTheLaneCheckAlone();
        // A press right after the check leaves the player seated and combo at 1; 60 frames later
        // the wave has passed unscored and the combo is 0.
        Frames(1, KeyCode.Space);
        Assert.False(standing);
        Assert.Equal(1, player.combo);
        Frames(60);
        Assert.Equal(0, player.combo);
        Assert.Equal("0", Scenes.wave.comboMultiply.text);
    }

    [Fact]
    public void FansInThePlayersBoxJoinTheGroupFollowItsLaneJumpsAndAreReleasedWhenTheComboBreaks()
    {
        Play();
        Frames(1, KeyCode.W);
        Until(() => player.combo == 1);
        Frames(1);
        var group = player.GetArray();
        // By the frame after the lane check, a moving fan in the player's box has joined; GetArray
        // holds it and the player, which is why the view prints the length minus one.
        Assert.Equal(2, group.Length);
        var fan = group[0];
        Assert.Same(player.transform, fan.transform.parent);
        Assert.Equal(8, fan.layer);
        Assert.InRange(fan.transform.position.y - player.transform.position.y, -1, 3);

        Frames(48);
        Frames(1, KeyCode.Space);
        Assert.Contains(Scenes.wave.crowdTop, column => column.Contains(fan));
        var before = fan.transform.position;
        // S is held until the lane unlocks; as the player's child, the fan moves with it by one
        // lane's step, down 5 and back 6.
        for (var frames = 0; player.GetLane() == 0; frames++)
        {
            Assert.True(frames < 400, "the lane never unlocked");
            Frames(1, KeyCode.S);
        }
        var after = fan.transform.position;
        Assert.Equal(before.y - 5, after.y, 3);
        Assert.Equal(before.z - 6, after.z, 3);

        // The next frame releases the fan: it loses its parent but keeps its world position, and
        // the group is the player alone.
        player.BreakCombo();
        Frames(1);
        Assert.Null(fan.transform.parent);
        Assert.Equal(after, fan.transform.position);
        Assert.Single(player.GetArray());
    }

    [Fact]
    public void EachColourButtonStepsThroughItsPaletteAndStopsAtBothEnds()
    {
        Menu();
        var menu = Scenes.customize;
        foreach (var (forward, backward, part, palette) in new[] {
            ("HairColorChangeForward", "HairColorChangeBackward", menu.hair, menu.hairM),
            ("TshirtColorChangeForward", "TshirtColorChangeBackward", menu.body, menu.mTshirt),
            ("SkinColorForward", "SkinColorBackward", menu.skin, menu.skinColor) })
        {
            var shown = new List<Color>();
            foreach (var button in Enumerable.Repeat(forward, palette.Length).Concat(Enumerable.Repeat(backward, palette.Length)))
            {
                Scenes.Click(button);
                shown.Add(Colour(part));
            }
            var last = palette.Length - 1;
            // For a palette of 3, last is 2 and the indices shown are 1, 2, 2 going forward and 1,
            // 0, 0 going back: the extra press at each end leaves the choice in place.
            var steps = Enumerable.Range(1, last).Append(last).Concat(Enumerable.Range(0, last).Reverse()).Append(0);
            Assert.Equal(steps.Select(i => palette[i].color), shown);
        }
    }

    [Fact]
    public void TheColoursChosenInTheMenuReachThePlayer()
    {
        Menu();
        var menu = Scenes.customize;
        Scenes.Click("HairColorChangeForward");
        Scenes.Click("TshirtColorChangeForward");
        Scenes.Click("SkinColorForward");
        var chosen = new[] { Colour(menu.hair), Colour(menu.body), Colour(menu.skin) };
        Scenes.Click("StartGame");
        Frames(1);
        Assert.Equal(chosen, new[] { Colour(player.thisHair), Colour(player.thisBody), Colour(player.thisSkin) });
    }

    [Fact]
    public void TheFirstControllerSurvivesSceneLoadsAndALaterOneDestroysItself()
    {
        Menu();
        var first = Controller.control;
        // Each load of the menu builds another Controller, yet only the first remains and stays in
        // Controller.control.
        Assert.NotNull(first);
        Scenes.Click("StartGame");
        Frames(1);
        Assert.Equal(new[] { first }, Object.FindObjectsOfType<Controller>());
        Scenes.Click("ReturnToMenu");
        Frames(1);
        Assert.Equal(new[] { first }, Object.FindObjectsOfType<Controller>());
        Assert.Same(first, Controller.control);
    }

    [Fact]
    public void TheButtonsPlayTheMenuClipsAndLoadTheScenes()
    {
        Menu();
        Scenes.Click("CustomizeChar");
        Assert.Equal("CustomizeScreen", Scenes.screen.played);
        Scenes.Click("CustomizationOk");
        Assert.Equal("CustomizeToStartScreen", Scenes.screen.played);
        Scenes.Click("StartGame");
        Frames(1);
        var wave = Assert.Single(Object.FindObjectsOfType<Wave>());
        Scenes.Click("RetryGame");
        Frames(1);
        Assert.NotSame(wave, Assert.Single(Object.FindObjectsOfType<Wave>()));
        Scenes.Click("ReturnToMenu");
        Frames(1);
        Assert.Empty(Object.FindObjectsOfType<Wave>());
        Assert.Single(Object.FindObjectsOfType<CustomizeCharManager>());
    }

    [Fact]
    public void TheExampleTakesKeysFramesAndButtonsFromStandardInputUntilExitGame()
    {
        var start = new ProcessStartInfo("dotnet", System.IO.Path.Combine(System.AppContext.BaseDirectory, "Example.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        using var example = Process.Start(start);
        // StartGame is clicked at once and W goes down in that line's frame, moving the player to
        // the top; that line, 3 and the unknown Jump each print a view with lane top. ExitGame
        // ends the example before its frame, so S is never read.
        example.StandardInput.Write("StartGame W\n3\nJump\nExitGame\nS\n");
        example.StandardInput.Close();
        var lines = example.StandardOutput.ReadToEnd().Split('\n');
        example.WaitForExit();
        Assert.StartsWith("screen start", lines[0]);
        Assert.Equal(3, lines.Count(line => line.StartsWith("lane top")));
        Assert.Contains("unknown input: Jump", lines);
        Assert.DoesNotContain(lines, line => line.StartsWith("lane bot"));
    }
}
