/*
 * Finishes races and reads the scoreboard labels: a one-player race with one drink sets a lap
 * record shown on the next load, and in a two-player race a retired player ranks below a finisher.
 */
using UnityEngine;
using Xunit;

public class ScoreboardTests {
  [Fact]
  public void ShowsTheRaceAndALapRecordThatTheNextLoadShows() {
    Play.Join("Keyboard");
    Play.Line("0.02 RightArrow");
    Play.Line("0.02 RightArrow");
    Play.Line("0.02 DownArrow");
    Play.Track("Keyboard");
    string track = Application.loadedLevelName;
    Play.Line("0.02 Enter Keyboard");
    Play.Line("4");
    Play.Line("13.5 Vertical Keyboard=1, Horizontal Keyboard=-1");
    Play.Line("1.5");
    float record = PlayerPrefs.GetFloat("Record " + track);
    // The shown time is the stored record cut to whole seconds as 0:SS, so a record of 12.7 shows
    // 0:12.
    string time = "0:" + ((int)record).ToString("00");
    Assert.Equal(new[] { time, "1", "Player 1", time, "1", "0", "100%", "Lap Record", "Next", "Main Menu" }, Play.Screen());
    Assert.Equal(1, PlayerPrefs.GetInt("Drinks Record " + track));
    // Enter on the default entry reloads the same track, whose first labels now show the saved
    // record.
    Play.Line("0.02 Enter Keyboard");
    Play.Line("0.02");
    Assert.Equal(track, Application.loadedLevelName);
    Assert.Equal(new[] { time, "1" }, Play.Screen()[0..2]);
  }

  [Fact]
  public void FinishersRankAboveARetireeWhoWasDoneFirst() {
    Play.Race("Keyboard", "Gamepad 1");
    Play.Line("10");
    Play.Line("13 Vertical Keyboard=1, Horizontal Keyboard=-1");
    Play.Line("1.5");
    Play.Rows("Player 1", "Player 2");
    Assert.NotEqual("0:00", Play.TimeOf("Player 1"));
    Assert.Equal("0:00", Play.TimeOf("Player 2"));
    Play.Line("0.02 Vertical Keyboard=-1");
    Play.Line("0.02 Enter Keyboard");
    Assert.Equal("main_menu", Application.loadedLevelName);
  }
}
