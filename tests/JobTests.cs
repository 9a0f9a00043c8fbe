using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The stand-in's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>
    /// Build reloads scene 1 and recreates every object, but Time.time is never reset, so times in
    /// these facts are always relative to the start of a Play.
    /// </summary>
    public JobTests() => Level.Build();

    static void Near(float x, float y, float z, Vector3 actual)
    {
        Assert.Equal(x, actual.x, 0.01f);
        Assert.Equal(y, actual.y, 0.01f);
        Assert.Equal(z, actual.z, 0.01f);
    }

    static Vector3 Facing(GameObject player) => player.transform.rotation * new Vector3(0, 0, 1);
    static Animator Model(GameObject player) => player.GetComponentInChildren<Animator>();
    static PlumberControl Plumber() => Level.Plumber.GetComponent<PlumberControl>();
    static int Scene() => SceneManager.GetActiveScene().buildIndex;

    // Still the level just before the 7 s are up, the menu just after.
    static void MenuLoadsBetween(string before, string after)
    {
        // The two lines run back to back, so the menu must load after more than the first line's
        // time and no later than the sum of both.
        Level.Play(before);
        Assert.Equal(1, Scene());
        Level.Play(after);
        Assert.Equal(0, Scene());
    }

    [Fact]
    public void PlumberWalksTurnedMinus45FacingWhereHeWalks()
    {
        Level.Play("1 J1Horizontal=1");
        // 50 frames at speed 2 cover 2 units along the turned right axis: 2 × (0.71, 0, 0.71) =
        // (1.41, 0, 1.41).
        Near(1.41f, 0, 1.41f, Level.Plumber.transform.position);
        Near(0.71f, 0, 0.71f, Facing(Level.Plumber));
        Assert.Equal(1, Model(Level.Plumber).GetFloat("move"), 0.01f);
        Assert.Equal(-1, Model(Level.Plumber).transform.localPosition.y);
        // Below half a tilt: full speed, but he keeps his facing and stands.
        Level.Play("1 J1Vertical=0.3");
        // Two more units along the turned up axis (-0.71, 0, 0.71) take him from (1.41, 0, 1.41)
        // to (0, 0, 2.83).
        Near(0, 0, 2.83f, Level.Plumber.transform.position);
        Near(0.71f, 0, 0.71f, Facing(Level.Plumber));
        Assert.Equal(0, Model(Level.Plumber).GetFloat("move"));
        Assert.Equal(0, Model(Level.Plumber).transform.localPosition.y);
    }

    [Fact]
    public void MadameWalksTurned135ThroughHerRigidbody()
    {
        Level.Play("1 J2Vertical=1");
        // She starts at (-4.24, 0, 4.24), and two units along her turned up axis (0.71, 0, -0.71)
        // leave her at (-2.83, 0, 2.83).
        Near(-2.83f, 0, 2.83f, Level.Madame.transform.position);
        Near(0.71f, 0, -0.71f, Facing(Level.Madame));
        Assert.Equal(1, Model(Level.Madame).GetFloat("move"), 0.01f);
    }

    [Fact]
    public void CameraKeepsItsStartOffsetFromThePlumber()
    {
        Level.Play("1 J1Horizontal=1");
        // The plumber starts at the origin, so this offset equals the camera's build position.
        Near(5, 7, -5, Level.PlumberCamera.transform.position - Level.Plumber.transform.position);
    }

    [Fact]
    public void HoldingFireAtAPipeRepairsItLockedAndLettingGoStops()
    {
        var pipe = Level.Pipes[0];
        // Two seconds right end at pipe 0's centre, (2.83, 0, 2.83), well inside its trigger
        // radius of 1.
        Level.Play("2 J1Horizontal=1");
        Level.Play("1 J1Fire1=1");
        Level.Play("1 J1Fire1=1 J1Horizontal=-1");
        // Two seconds of Fire with repairAmount 0.25 are expected to leave the pipe about half
        // done.
        Assert.InRange(pipe.completed, 0.48f, 0.5f);
        Assert.Equal(pipe.completed, Level.SliderOf(0).value);
        // He is still on the pipe although Horizontal=-1 was held during the repair.
        Near(2.83f, 0, 2.83f, Level.Plumber.transform.position);
        Assert.True(Plumber().audioSource.isPlaying && Plumber().fixSprite.activeSelf && Model(Level.Plumber).GetBool("repair"));
        // Each slider hangs under the canvas, over its pipe as the plumber camera sees it.
        var slider = Level.SliderOf(1).transform;
        Assert.Same(Level.Canvas.transform, slider.parent);
        var onScreen = Level.PlumberCamera.GetComponent<Camera>().WorldToScreenPoint(Level.Pipes[1].transform.position);
        Near(onScreen.x, onScreen.y, 0, slider.position);

        // "1" names no input, so Hold releases Fire1 and GetButtonUp is true on the first frame.
        Level.Play("1");
        Assert.Equal(0.5f, pipe.completed, 0.01f);
        Assert.False(Plumber().audioSource.isPlaying || Plumber().fixSprite.activeSelf || Model(Level.Plumber).GetBool("repair"));
    }

    [Fact]
    public void WalkingOutOfAPipeKeepsItsProgressAndFireAwayFromItDoesNothing()
    {
        Level.Play("2 J1Horizontal=1");
        Level.Play("1 J1Fire1=1");
        Level.Play("1 J1Horizontal=-1");
        Level.Play("1 J1Fire1=1 J1Horizontal=-1");
        // He ends near the origin, having walked on while Fire was held away from the pipe.
        Near(0.03f, 0, 0.03f, Level.Plumber.transform.position);
        Assert.False(Plumber().isRepairing || Plumber().fixSprite.activeSelf);
        // Only the one second of Fire on the pipe counts toward its progress.
        Assert.Equal(0.25f, Level.Pipes[0].completed, 0.01f);
    }

    [Fact]
    public void AFixedPipeStopsItsWaterAndTellsTheManagerOnce()
    {
        var pipe = Level.Pipes[0];
        Level.Play("2 J1Horizontal=1");
        Level.Play("5 J1Fire1=1");
        Assert.True(pipe.completed >= 1);
        Assert.False(pipe.GetComponent<AudioSource>().isPlaying || pipe.Water.activeSelf);
        // One pipe of two: no banner, though the button is still held.
        Assert.False(Level.WinnerText.gameObject.activeSelf);
    }

    [Fact]
    public void EveryPipeFixedShowsTheWinnerAndTheMenu7SecondsLater()
    {
        Level.Play("2 J1Horizontal=1");
        // After the repair, four seconds left carry him eight units, from pipe 0 to pipe 1.
        Level.Play("4.1 J1Fire1=1");
        Level.Play("4 J1Horizontal=-1");
        Level.Play("4.1 J1Fire1=1");
        Assert.True(Level.WinnerText.gameObject.activeSelf);
        // The menu must appear after 6.8 more seconds and no later than 7.1.
        MenuLoadsBetween("6.8", "0.3");
    }

    [Fact]
    public void MadameTouchingThePlumberShowsTheLoserAndTheMenu7SecondsLater()
    {
        Level.Play("2 J1Horizontal=1 J2Horizontal=-1");
        Level.Play("4.2 J1Fire1=1 J2Vertical=1");
        Assert.True(Level.LoserText.gameObject.activeSelf);
        Assert.False(Plumber().enabled);
        // Madame reaches him before four seconds of repair have finished the pipe.
        Assert.True(Level.Pipes[0].completed < 1);
        MenuLoadsBetween("5.2", "0.2");
    }

    [Fact]
    public void ASecondManagerDestroysItsObjectAndTheNextLevelsTakesThePlace()
    {
        var first = GameManager.GetInstance();
        var second = new GameObject("Second Manager");
        second.AddComponent<GameManager>();
        // The second manager's object is destroyed at once, so it compares equal to null.
        Assert.True(second == null);
        Assert.Same(first, GameManager.GetInstance());
        // Build's LoadScene destroys the first manager's object, so the manager made by this build
        // is expected to become the instance.
        Level.Build();
        Assert.Same(Level.Manager.GetComponent<GameManager>(), GameManager.GetInstance());
    }

    [Fact]
    public void ChangeScreenLoadsTheSceneByItsIndex()
    {
        Level.Manager.GetComponent<Change>().ChangeScreen(2);
        Assert.Equal(2, Scene());
        Assert.Null(GameObject.Find("Plumber"));
    }
}
