using UnityEngine;
using Xunit;

public class MainMenuTests {
  [Fact]
  public void MovesTheSelectionChangesTheVolumeAndStartOpensSetup() {
    Play.Boot();
    Play.Line("0.1 Vertical Keyboard=-1");
    Assert.DoesNotContain("Volume", Play.Screen());
    Play.Line("0.1");
    Play.Line("0.5 Horizontal Keyboard=-1");
    Assert.Equal(0.5f, PlayerPrefs.GetFloat("volume"), 2);
    Play.Line("0.1 Vertical Keyboard=1");
    Play.Line("0.1");
    Assert.Equal(65, Play.Size("Start"));
    Play.Line("0.1 Enter Keyboard");
    Assert.Equal("setup", Application.loadedLevelName);
  }
}
