/*
 * On a track's pre-race screen, steps through the track, surface and lap entries, checking that
 * each choice wraps and is saved, then leaves by Main Menu.
 */
using UnityEngine;
using Xunit;

public class PreRaceTests {
  [Fact]
  public void ChoosesTrackSurfaceAndLapsWithWrapsThenGoesBackToTheMainMenu() {
    Play.Join("Keyboard");
    Play.Track("Keyboard");
    int track = int.Parse(Application.loadedLevelName);
    // Right on the track entry loads the next level number, wrapping at the end: with 5 levels,
    // level 5 goes to 5 % 5 + 1 = 1.
    Play.Line("0.02 Horizontal Keyboard=1");
    Play.Line("0.02");
    Assert.Equal((track % Static.total_levels + 1).ToString(), Application.loadedLevelName);
    Play.Line("0.02 Vertical Keyboard=-1");
    Play.Line("0.02 Horizontal Keyboard=1");
    Assert.Contains("Dirt", Play.Screen());
    Assert.Equal("Ground", PlayerPrefs.GetString("Track Type"));
    Play.Line("0.02");
    Play.Line("0.02 Vertical Keyboard=-1");
    // Left on the laps entry reaches 10, and right from 10 wraps to 1 Lap.
    Play.Line("0.02 Horizontal Keyboard=-1");
    Assert.Contains("10 Laps", Play.Screen());
    Assert.Equal(10, PlayerPrefs.GetInt("Track Laps"));
    Play.Line("0.02");
    Play.Line("0.02 Horizontal Keyboard=1");
    Assert.Contains("1 Lap", Play.Screen());
    Play.Line("0.02");
    Play.Line("0.02 Vertical Keyboard=1");
    Play.Line("0.02");
    Play.Line("0.02 Vertical Keyboard=1");
    Play.Line("0.02");
    Play.Line("0.02 Vertical Keyboard=1");
    Assert.Equal(48, Play.Size("Main Menu"));
    Play.Line("0.02 Enter Keyboard");
    Assert.Equal("main_menu", Application.loadedLevelName);
  }
}
