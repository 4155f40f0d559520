/*
 * Pauses a race with Escape and drives the pause menu through resume, restart, main menu and
 * retire, checking the timer, car movement, time scale and scoreboard.
 */
using UnityEngine;
using Xunit;

public class PauseTests {
  [Fact]
  public void EscapeStopsTimeUntilResumeThenRestartAndMainMenu() {
    Game game = Play.Race("Keyboard");
    Vehicle car = Play.Cars()[0];
    Play.Line("1 Vertical Keyboard=1");
    Play.Line("0.02 Escape Keyboard");
    Assert.True(game.paused);
    Assert.Equal(48, Play.Size("Resume"));
    float timer = game.timer;
    Vector3 position = car.transform.position;
    // A full second while paused must leave both the timer and the car's position unchanged.
    Play.Line("1");
    Assert.Equal(timer, game.timer);
    Assert.Equal(position, car.transform.position);
    Play.Line("0.02 Enter Keyboard");
    Play.Line("0.5");
    Assert.False(game.paused);
    Assert.True(game.timer > timer);
    Play.Line("0.02 Escape Keyboard");
    // Two steps down select the entry that reloads the track: the old Game compares false, and the
    // next frame shows Ready with time scale 1 again.
    Play.Line("0.02 Vertical Keyboard=-1");
    Play.Line("0.02");
    Play.Line("0.02 Vertical Keyboard=-1");
    Play.Line("0.02 Enter Keyboard");
    Assert.False(game);
    Play.Line("0.02");
    Assert.Contains("Ready", Play.Screen());
    Assert.Equal(1f, Time.timeScale);
    Play.Line("0.02 Enter Keyboard");
    Play.Line("0.02 Escape Keyboard");
    Play.Line("0.02 Vertical Keyboard=1");
    Assert.Equal(48, Play.Size("Main Menu"));
    Play.Line("0.02 Enter Keyboard");
    Assert.Equal("main_menu", Application.loadedLevelName);
  }

  [Fact]
  public void RetireRetiresEachCarStillRacingOnce() {
    Game game = Play.Race("Keyboard", "Gamepad 1");
    Vehicle[] cars = Play.Cars();
    Play.Line("13 Vertical Keyboard=1, Horizontal Keyboard=-1");
    Assert.True(cars[0].finished);
    Play.Line("0.02 Escape Keyboard");
    // One step down from Resume selects retire, which finishes only the car still racing, making
    // two finished, with a time of 0:00.
    Play.Line("0.02 Vertical Keyboard=-1");
    Play.Line("0.02 Enter Keyboard");
    Assert.True(cars[1].finished);
    Assert.Equal(2, game.players_finished);
    Play.Line("1.5");
    Play.Rows("Player 1", "Player 2");
    Assert.Equal("0:00", Play.TimeOf("Player 2"));
  }
}
