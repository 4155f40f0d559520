using UnityEngine;
using Xunit;

public class CameraTests {
  [Fact]
  public void FramesEveryCarKeepingTheAspectRatioAndEasesFinishedCarsToTheCentre() {
    Play.Race("Keyboard", "Gamepad 1");
    Play.Line("2.5 Vertical Keyboard=1, Horizontal Keyboard=-1, Vertical Gamepad 1=1, Horizontal Gamepad 1=1");
    Play.Line("4 Handbrake Keyboard, Handbrake Gamepad 1");
    Vehicle[] cars = Play.Cars();
    Vector3 a = cars[0].transform.position, b = cars[1].transform.position;
    float width = b.x - a.x, height = System.Math.Abs(b.y - a.y);
    Camera camera = Camera.main;
    Assert.Equal((a.x + b.x) / 2f, camera.transform.position.x, 3);
    Assert.Equal((a.y + b.y) / 2f, camera.transform.position.y, 3);
    // Wide apart: the width, through the 1920x1080 aspect ratio, sets the size.
    Assert.True(width * 0.5f * 1080f / 1920f > height * 0.5f + 20f - 20f * 1080f / 1920f);
    Assert.Equal(width * 0.5f * 1080f / 1920f + 20f * 1080f / 1920f, camera.orthographicSize, 3);
    // The second car idles out; once it has eased to the centre only the first is framed.
    Play.Line("27 Horizontal Keyboard=1");
    Assert.True(cars[1].finished);
    Assert.Equal(a.x, camera.transform.position.x, 2);
    Assert.Equal(20f, camera.orthographicSize, 2);
  }
}
