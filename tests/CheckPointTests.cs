/*
 * Takes one keyboard player to a track, changes a pre-race option and drives a fixed steering line
 * to check when the lap record is stored and when the car finishes.
 */
using UnityEngine;
using Xunit;

public class CheckPointTests {
  [Fact]
  public void TwoLapsCountCheckpointsOnlyInOrderAndTheFirstLapChecksTheRecord() {
    Play.Join("Keyboard");
    Play.Track("Keyboard");
    string record = "Record " + Application.loadedLevelName;
    // Two presses down with a release between, then one step right on the entry reached.
    Play.Line("0.02 Vertical Keyboard=-1");
    Play.Line("0.02");
    Play.Line("0.02 Vertical Keyboard=-1");
    Play.Line("0.02 Horizontal Keyboard=1");
    Play.Line("0.02 Enter Keyboard");
    Play.Line("4");
    Vehicle car = Play.Cars()[0];
    // The start line comes before checkpoint 1, so crossing it first is no lap.
    Play.Line("2 Vertical Keyboard=1, Horizontal Keyboard=-1");
    Assert.False(PlayerPrefs.HasKey(record));
    Play.Line("11 Vertical Keyboard=1, Horizontal Keyboard=-1");
    Assert.False(car.finished);
    Assert.InRange(PlayerPrefs.GetFloat(record), 10f, 13f);
    Play.Line("12 Vertical Keyboard=1, Horizontal Keyboard=-1");
    Assert.True(car.finished);
  }
}
