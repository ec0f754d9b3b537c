/*
 * Drives the game the way the console host does. Start gives each test a fresh temporary prefs
 * file and builds the loading scene. Play feeds input lines to Host.Run and returns what they
 * printed. ToLevel walks from loading through the menu into a chosen level. The assertions then
 * read scene objects by name, the printed lines, the game state reached through JALSANIX.Instance,
 * and the prefs file. The world and PlayerPrefs.path are static, so each test calls Start or
 * ToLevel before it plays.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Runs the game as the host joins it: its scenes, its input lines, and a prefs file of each test's own.
/// </summary>
public class GameTests {

    /// <summary>
    /// Read afresh each time, so a test can compare the instance before and after a load.
    /// </summary>
    static JALSANIX Game => JALSANIX.Instance;
    static GameObject Find(string name) => GameObject.Find(name);
    static float Alpha(string name) => Find(name).GetComponent<Renderer>().material.color.a;

    static void Start(string prefs = "") {
        // A new file for each call keeps one test's progress out of the next, since PlayerPrefs
        // reads the file on every call.
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
        File.WriteAllText(PlayerPrefs.path, prefs);
        // Setup output is thrown away; Play swaps in its own writer.
        Console.SetOut(TextWriter.Null);
        Host.Start();
    }

    /// <summary>
    /// Runs the lines and returns what they printed.
    /// </summary>
    static string Play(params string[] lines) {
        var output = new StringWriter();
        Console.SetOut(output);
        foreach (var line in lines) Host.Run(line);
        return output.ToString();
    }

    static void ToLevel(int level, string prefs = "") {
        Start(prefs);
        // Three seconds are enough for the loading scene to hand over to the menu, as the first
        // test shows.
        Play("wait 3", "click bStart", "click bLevel" + level);
    }

    /// <summary>
    /// Find gives null for a star that is missing or destroyed, so this counts the stars left in
    /// the scene.
    /// </summary>
    static int StarsShown() => new[] { "star1", "star2", "star3" }.Count(s => Find(s) != null);

    [Fact]
    public void LoadingBarFillsThenTheMenuLoadsKeepingMusicAndState() {
        Start();
        var bar = Enumerable.Range(0, 10).Select(i => Find("LoadBar" + i).GetComponent<Renderer>()).ToArray();
        var game = Game;
        var shown = new[] { 0 }.ToList();
        // Steps one frame at a time and records how many bar pieces show after each, until the
        // menu scene exists.
        while (Find("Menu") == null) {
            Play("wait 0.02");
            shown.Add(bar.Count(r => r.enabled));
        }
        Assert.Contains(shown, n => n > 0 && n < 10);
        Assert.Equal(shown.OrderBy(n => n), shown);
        Assert.Equal(10, shown.Last());
        // The game object survived the scene change rather than being built again.
        Assert.Same(game, Game);
        Assert.NotNull(Find("Music"));
    }

    [Fact]
    public void SavedProgressIsReadAndMissingLevelsWriteZero() {
        // Prefs lines are key=value; level7 is absent, and loading is expected to write it as 0.
        Start("level2=3\nlevel5=1\nopn=6");
        Assert.Equal(new[] { 3, 1, 0 }, new[] { Game.starslevels[2], Game.starslevels[5], Game.starslevels[7] });
        Assert.Equal(6, Game.openedlevels);
        Assert.True(PlayerPrefs.HasKey("level7"));
        Assert.Equal(0, PlayerPrefs.GetInt("level7"));
        // An empty prefs file leaves only one level open.
        Start();
        Assert.Equal(1, Game.openedlevels);
    }

    [Fact]
    public void MainMenuOpensLevelsAndExits() {
        Start();
        Assert.Contains("scene Levels", Play("wait 3", "click bStart"));
        // The first click replaced the menu, so bStart no longer exists and the line is rejected.
        Assert.Contains("no such command or object", Play("click bStart"));
        Play("click bBack", "click bExit");
        Assert.True(Application.quit);
    }

    [Fact]
    public void SoundSwitchMutesAndKeepsItsIcon() {
        Start();
        Play("wait 3", "click bSounds");
        Assert.Equal("soff", Find("bSounds").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(0, Find("Music").GetComponent<AudioSource>().volume);
        Assert.DoesNotContain("SoundClick", Play("click bStart", "click bBack"));
        Assert.Equal("soff", Find("bSounds").GetComponent<SpriteRenderer>().sprite.name);
        Play("click bSounds");
        Assert.Equal("son", Find("bSounds").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(1, Find("Music").GetComponent<AudioSource>().volume);
        // Loading again builds a second Music; the test expects just one to remain, and still
        // muted.
        Application.LoadLevel("Loading");
        Play("wait 3", "click bSounds");
        Assert.Equal(new[] { 0f }, GameObject.all.Where(go => go.name == "Music").Select(go => go.GetComponent<AudioSource>().volume));
    }

    [Fact]
    public void LevelSelectLocksOpensAndShowsStars() {
        Start("level1=2\nopn=2");
        Play("wait 3", "click bStart");
        // With two levels open, the third is drawn at half alpha.
        Assert.Equal(new[] { 1f, 1f, 0.5f }, new[] { Alpha("bLevel1"), Alpha("bLevel2"), Alpha("bLevel3") });
        var level1 = Find("bLevel1").GetComponent<jalsanixStarsLevels>();
        var level2 = Find("bLevel2").GetComponent<jalsanixStarsLevels>();
        // The stub's == treats a destroyed object as null, so star fields whose stars were removed
        // compare equal to null.
        Assert.True(level1.star2 != null && level1.star3 == null && level2.star1 == null);
        Play("click bLevel3");
        Assert.NotNull(Find("LevelSelect"));
        Play("click bBack");
        Assert.NotNull(Find("Menu"));
        Play("click bStart", "click bLevel2");
        Assert.Equal(2, Game.currentlevel);
        Assert.NotNull(Find("Player"));
    }

    [Fact]
    public void FlickCollectsTheLevelsBonuses() {
        ToLevel(2, "opn=2");
        Assert.True(Find("Level2") != null && Find("Level1") == null && Find("Level3") == null);
        // Clicking a block on its own does not move the player.
        Play("click matice", "wait 1");
        Assert.Equal(new Vector3(0, 0, 0), Find("Player").transform.position);
        Assert.Contains("sound SoundBonus", Play("flick 0 0", "wait 1"));
        Assert.Equal(4, Game.scores);
        Assert.Empty(GameObject.FindGameObjectsWithTag("TagScore"));
    }

    [Fact]
    public void EachBlockPlaysItsSound() {
        // Each offset aims at one block, matice at x 3, matjump at -3 or block at 6, and expects
        // that block's sound.
        foreach (var (dx, sound) in new[] { (1, "SoundIce"), (-1, "SoundJump"), (2, "SoundBlock") }) {
            ToLevel(1);
            Assert.Contains("sound " + sound, Play($"flick {dx} 0", "wait 2"));
        }
    }

    [Fact]
    public void LevelEndsByFallingOrResting() {
        ToLevel(1);
        // Falling below y = -5 completes the level with a full score: 100%, three stars, level 2
        // opened and level 1 saved at 3.
        Play("flick 0 0", "wait 2");
        Assert.True(Find("Player").transform.position.y < -5);
        Assert.Equal("  100%", Find("ProgressText").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(3, StarsShown());
        Assert.Equal(new[] { 2, 3 }, new[] { PlayerPrefs.GetInt("opn"), PlayerPrefs.GetInt("level1") });

        ToLevel(1);
        // Coming to rest on a block also ends the level, but only after a delay: no panel after
        // the four-second wait, one after a further 1.5, with 0% and no unlock.
        Play("flick 1 0", "wait 4");
        Assert.Null(Find("Complete"));
        Play("wait 1.5");
        Assert.Equal("  0%", Find("ProgressText").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(0, StarsShown());
        Assert.Equal(1, Game.openedlevels);
    }

    [Fact]
    public void StarsFollowTheThresholdsAndOnlyRise() {
        // Each row is a score out of 10, the stars shown and the levels opened: 9 gives three
        // stars, 7 or 8 two, 5 or 6 one, and 4 none with level 2 still locked.
        foreach (var (score, stars, opened) in new[] { (9, 3, 2), (8, 2, 2), (7, 2, 2), (6, 1, 2), (5, 1, 2), (4, 0, 1) }) {
            ToLevel(1);
            (Game.scores, Game.maxscores) = (score, 10);
            Game.ShowComplete();
            Assert.Equal(stars, StarsShown());
            Assert.Equal(stars, Game.starslevels[1]);
            Assert.Equal(opened, Game.openedlevels);
        }
        // Saved results are never lowered: three stored stars and four open levels survive a score
        // of 5 out of 10.
        ToLevel(1, "level1=3\nopn=4");
        (Game.scores, Game.maxscores) = (5, 10);
        Game.ShowComplete();
        Assert.Equal(new[] { 3, 4 }, new[] { PlayerPrefs.GetInt("level1"), PlayerPrefs.GetInt("opn") });
    }

    [Fact]
    public void PauseMenuAndCompletePanelButtons() {
        ToLevel(1);
        Play("click bPause");
        Assert.True(Game.pause && Find("bPause").GetComponent<jalsanixButton>().isLock);
        // While paused, a flick and six seconds leave the player still and bring no complete
        // panel.
        Play("flick 0 0", "wait 6");
        Assert.Equal(new Vector3(0, 0, 0), Find("Player").transform.position);
        Assert.Null(Find("Complete"));
        Play("click bBack");
        Assert.True(Find("MenuPause") == null && !Game.pause && !Find("bPause").GetComponent<jalsanixButton>().isLock);
        // Restart reloads the Game scene and clears the pause.
        Assert.Contains("scene Game", Play("click bPause", "click bRestart"));
        Assert.False(Game.pause);
        Play("click bPause", "click bMenu");
        Assert.NotNull(Find("LevelSelect"));
        // The complete panel has the same restart and menu buttons.
        Play("click bLevel1", "flick 0 0", "wait 2");
        Assert.Contains("scene Game", Play("click bRestart"));
        Play("flick 0 0", "wait 2", "click bMenu");
        Assert.NotNull(Find("LevelSelect"));
    }

    [Fact]
    public void EveryFifthScreenShowsAnAd() {
        Start();
        Play("wait 3");
        // Counting the menu reached from loading, these three loads make screens two to four, so
        // no ad shows yet; the fifth, back to the menu, shows one, and the next four do not.
        Assert.DoesNotContain("ad shown", Play("click bStart", "click bBack", "click bStart"));
        Assert.Contains("ad shown", Play("click bBack"));
        Assert.DoesNotContain("ad shown", Play("click bStart", "click bBack", "click bStart", "click bBack"));
    }

    [Fact]
    public void HintFadesAndDestroyOnStartGoes() {
        Start();
        // Already gone once the loading scene has been built.
        Assert.Null(Find("DestroyOnStart"));
        ToLevel(1);
        Play("wait 1");
        // After a further second the hint has partly faded; it lasts past 1.6 s and is gone by 1.8
        // s.
        Assert.InRange(Alpha("Hint"), 0.3f, 0.5f);
        Play("wait 0.6");
        Assert.NotNull(Find("Hint"));
        Play("wait 0.2");
        Assert.Null(Find("Hint"));
    }
}
