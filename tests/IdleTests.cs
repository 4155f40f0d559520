using Xunit;

public class IdleTests {
  [Fact]
  public void ACarIdleForTwentySecondsRetiresWithTimeZero() {
    Play.Race("Keyboard");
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
