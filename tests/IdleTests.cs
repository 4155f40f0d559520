using Xunit;

public class IdleTests {
  [Fact]
  public void ACarIdleForTwentySecondsRetiresWithTimeZero() {
    Play.Join("Keyboard");
    // One drink: the wobble it adds to the steering is no input of the player's.
    Play.Line("0.02 RightArrow");
    Play.Line("0.02 RightArrow");
    Play.Line("0.02 DownArrow");
    Play.Track("Keyboard");
    Play.Line("0.02 Enter Keyboard");
    Play.Line("4");
    Vehicle car = Play.Cars()[0];
    Play.Line("14");
    Play.Line("0.02 Horizontal Keyboard=1");
    Play.Line("19.5");
    Assert.False(car.finished);
    Play.Line("1");
    Assert.True(car.finished);
    Play.Line("1.5");
    Assert.Equal(new[] { "1", "Player 1", "0:00" }, Play.Screen()[1..4]);
    Assert.DoesNotContain("Lap Record", Play.Screen());
  }
}
