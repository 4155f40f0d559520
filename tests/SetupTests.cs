/*
 * Covers the setup screen: joining devices, changing a player's choices with the arrow keys,
 * readying, and what is saved to PlayerPrefs when a track loads.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SetupTests {
  [Fact]
  public void KeyboardPlayerChoosesAndReadiesThenTheChoicesAreSavedAndATrackLoads() {
    Play.Join("Keyboard");
    Play.Line("0.02 DownArrow");
    Play.Line("0.02 RightArrow");
    for (int i = 0; i < 3; i++) Play.Line("0.02 DownArrow");
    Play.Line("0.02 RightArrow");
    Play.Line("0.02 DownArrow");
    Assert.Equal(new[] { "Player 1", "2", "1" }, Play.Screen().Take(3));
    Play.Track("Keyboard");
    Assert.Equal("Keyboard", PlayerPrefs.GetString("Player 1 Input"));
    Assert.Equal("204", PlayerPrefs.GetString("Player 1 Vehicle"));
    Assert.Equal(1, PlayerPrefs.GetInt("Player 1 Drinks"));
    // Player 2 was never joined, so its saved input is empty.
    Assert.Equal("", PlayerPrefs.GetString("Player 2 Input"));
    // The loaded level name is a track number from 1 to total_levels.
    Assert.InRange(int.Parse(Application.loadedLevelName), 1, Static.total_levels);
  }

  [Fact]
  public void ChoicesWrapAndColoursFromTenSaveTwoDigits() {
    Play.Join("Keyboard");
    Play.Line("0.02 UpArrow");
    Assert.Equal("3", Play.Screen()[1]);
    Play.Line("0.02 DownArrow");
    Play.Line("0.02 DownArrow");
    Play.Line("0.02 LeftArrow");
    Play.Line("0.02 UpArrow");
    Play.Line("0.02 LeftArrow");
    for (int i = 0; i < 11; i++) Play.Line("0.02 DownArrow");
    Play.Track("Keyboard");
    Assert.Equal("212", PlayerPrefs.GetString("Player 1 Vehicle"));
    Assert.Equal(6, PlayerPrefs.GetInt("Player 1 Drinks"));
  }

  [Fact]
  public void EightPlayersAtMostWithOneSlotPerDevice() {
    // Twelve devices join, the keyboard and eleven gamepads, but only eight slots fill in join
    // order, so Player 8 is Gamepad 7 and the join prompt is gone.
    string[] devices = new[] { "Keyboard" }.Concat(Enumerable.Range(1, 11).Select(i => "Gamepad " + i)).ToArray();
    Play.Join(devices);
    Assert.Contains("Player 8", Play.Screen());
    Assert.DoesNotContain("Press ENTER / A to Join.. ", Play.Screen());
    Play.Track(devices);
    Assert.Equal("Keyboard", PlayerPrefs.GetString("Player 1 Input"));
    Assert.Equal("Gamepad 7", PlayerPrefs.GetString("Player 8 Input"));
  }

  [Fact]
  public void EnterFromAJoinedDeviceReadiesOrCancelsButAddsNoSlot() {
    Play.Join("Keyboard");
    // A second Enter from the keyboard readies its slot and shows the countdown text, and the next
    // Enter cancels it; neither adds a Player 2, and Escape then returns to the main menu.
    Play.Line("0.02 Enter Keyboard");
    Assert.Contains("Setup done in    ", Play.Screen());
    Play.Line("0.02 Enter Keyboard");
    Assert.DoesNotContain("Setup done in    ", Play.Screen());
    Assert.DoesNotContain("Player 2", Play.Screen());
    Play.Line("0.02 Escape Keyboard");
    Assert.Equal("main_menu", Application.loadedLevelName);
  }
}
