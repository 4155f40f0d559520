/*
 * Steers two cars into each other with the second one nearly wrecked, then checks damage, the
 * collision count, a particle effect, and that only the wrecked car retires and is counted as
 * finished.
 */
using Xunit;

public class CrashTests {
  [Fact]
  public void CarsMeetingAtSpeedTakeDamageAndAWreckAtNoHpRetires() {
    Game game = Play.Race("Keyboard", "Gamepad 1");
    Vehicle[] cars = Play.Cars();
    cars[1].hp = 0.05f;
    Play.Line("3 Vertical Keyboard=1, Horizontal Keyboard=1, Vertical Gamepad 1=1, Horizontal Gamepad 1=-1");
    Assert.InRange(cars[0].hp, 1f, 1.95f);
    Assert.Equal(1, cars[0].collisions);
    Assert.True(cars[1].GetComponentsInChildren<UnityEngine.ParticleSystem>()[2].enableEmission);
    Assert.Equal(0f, cars[1].hp);
    Assert.True(cars[1].finished);
    Assert.False(cars[0].finished);
    Assert.Equal(1, game.players_finished);
  }
}
