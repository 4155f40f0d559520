/*
 * Boots to the main menu and drives it with keyboard lines: moving and wrapping the selection,
 * changing and saving the volume, starting setup, quitting, and the demo car that crosses the
 * screen.
 */
using UnityEngine;
using Xunit;

public class MainMenuTests {
  [Fact]
  public void MovesTheSelectionChangesTheVolumeAndStartOpensSetup() {
    Play.Boot();
    Play.Line("0.02 Vertical Keyboard=-1");
    Assert.DoesNotContain("Volume", Play.Screen());
    Play.Line("0.02");
    Play.Line("0.5 Horizontal Keyboard=-1");
    Assert.Equal(0.5f, PlayerPrefs.GetFloat("volume"), 2);
    // Going from 0.5 to 0.7 in 0.2 seconds shows a rate of 1 per second while the key is held.
    Play.Line("0.2 Horizontal Keyboard=1");
    Assert.Equal(0.7f, PlayerPrefs.GetFloat("volume"), 2);
    Play.Line("0.02 Vertical Keyboard=1");
    Play.Line("0.02");
    Assert.Equal(65, Play.Size("Start"));
    Play.Line("0.02 Enter Keyboard");
    Assert.Equal("setup", Application.loadedLevelName);
  }

  [Fact]
  public void TheSavedVolumeIsAppliedAtTheNextStart() {
    Play.Boot();
    Play.Line("0.02 Vertical Keyboard=-1");
    Play.Line("0.5 Horizontal Keyboard=-1");
    // The player starts again: the listener is back at full volume and the prefs are kept.
    AudioListener.volume = 1f;
    Application.LoadLevel("main_menu");
    Play.Line("0.04");
    Assert.Equal(0.5f, AudioListener.volume, 2);
  }

  [Fact]
  public void SelectionWrapsBothWaysAndQuitEndsTheGame() {
    Play.Boot();
    // Up from Start wraps to Quit at the bottom, and down from Quit wraps back to Start.
    Play.Line("0.02 Vertical Keyboard=1");
    Assert.Equal(65, Play.Size("Quit"));
    Play.Line("0.02");
    Play.Line("0.02 Vertical Keyboard=-1");
    Assert.Equal(65, Play.Size("Start"));
    Play.Line("0.02");
    Play.Line("0.02 Vertical Keyboard=1");
    Play.Line("0.02");
    Play.Line("0.02 Vertical Keyboard=1");
    // Controls shows its picture in place of its label.
    Assert.DoesNotContain("Controls", Play.Screen());
    Play.Line("0.02");
    Play.Line("0.02 Vertical Keyboard=-1");
    Play.Line("0.02 Enter Keyboard");
    Assert.True(Host.quit);
  }

  [Fact]
  public void DemoCarDrivesAcrossAndIsReplacedOnceFarAway() {
    Play.Boot();
    Play.Line("0.02");
    GameObject first = GameObject.FindGameObjectWithTag("Vehicle");
    // After 3 s the first demo car has moved above y = -10; by 12 s it is destroyed, so it
    // compares false, and another car tagged Vehicle exists.
    Play.Line("3");
    Assert.True(first.transform.position.y > -10f);
    Play.Line("9");
    Assert.False(first);
    Assert.NotNull(GameObject.FindGameObjectWithTag("Vehicle"));
  }
}
