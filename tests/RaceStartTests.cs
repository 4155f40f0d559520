/*
 * Starts a two-player race and follows the countdown: cars keep player order and spawn points, the
 * camera centres between them, and at GO the race, cars, music and timer start.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceStartTests {
  [Fact]
  public void OneCarForEachPlayerAtItsSpawnPointThenTheCountdownStartsTheRace() {
    Play.Join("Keyboard", "Gamepad 1");
    Game game = Play.Track("Keyboard", "Gamepad 1");
    Play.Line("0.02 Enter Keyboard");
    Vehicle[] cars = Play.Cars();
    Assert.Equal(new[] { "Keyboard", "Gamepad 1" }, cars.Select(car => car.player_input));
    Assert.Equal(game.spawn_points[1].position, cars[1].transform.position);
    // The labels 3, 2 and 1 come a second apart with the cars not yet started at 1, and GO follows
    // 0.6 s later.
    Play.Line("1.5");
    Assert.Contains("3", Play.Screen());
    Vector3 a = cars[0].transform.position, b = cars[1].transform.position;
    Assert.Equal((a.x + b.x) / 2f, Camera.main.transform.position.x, 3);
    Assert.Equal((a.y + b.y) / 2f, Camera.main.transform.position.y, 3);
    Play.Line("1");
    Assert.Contains("2", Play.Screen());
    Play.Line("1");
    Assert.Contains("1", Play.Screen());
    Assert.False(cars[0].started);
    Play.Line("0.6");
    Assert.Contains("GO!", Play.Screen());
    Assert.True(game.started && cars.All(car => car.started));
    Assert.True(game.music_source.isPlaying);
    Assert.True(game.timer > 0f);
  }
}
