/*
 * Exercises one car's throttle, steering, handbrake and reverse through input lines, and in a
 * second race compares a sober car's heading with that of a car given drinks during setup.
 */
using UnityEngine;
using Xunit;

public class DrivingTests {
  [Fact]
  public void ThrottleSteerHandbrakeAndReverseWithSkidMarksThatFade() {
    Play.Race("Keyboard");
    Vehicle car = Play.Cars()[0];
    Rigidbody2D body = car.GetComponent<Rigidbody2D>();
    Play.Line("1 Vertical Keyboard=1");
    Assert.True(body.velocity.y > 5f);
    Assert.True(car.GetComponent<AudioSource>().volume > 0.6f);
    // The z angle must land between 270 and 359 degrees, a turn below zero that wraps around.
    Play.Line("1 Vertical Keyboard=1, Horizontal Keyboard=1, Handbrake Keyboard");
    Assert.InRange(car.transform.eulerAngles.z, 270f, 359f);
    Assert.NotEmpty(car.GetComponentsInChildren<SkidMark>());
    Assert.True(car.GetComponentsInChildren<ParticleSystem>()[0].enableEmission);
    // After three idle seconds the marks have left the car and sit under the object tagged
    // SkidMarks; after 36 more seconds they are all gone.
    Play.Line("3");
    Assert.Empty(car.GetComponentsInChildren<SkidMark>());
    Transform marks = GameObject.FindGameObjectWithTag("SkidMarks").transform;
    Assert.NotEmpty(marks.GetComponentsInChildren<SkidMark>());
    Play.Line("1 Vertical Keyboard=-1");
    Vector3 up = car.transform.up;
    // A negative dot product with the car's up vector means it moves backwards at more than 1 unit
    // per second.
    Assert.True(body.velocity.x * up.x + body.velocity.y * up.y < -1f);
    Play.Line("36");
    Assert.Empty(marks.GetComponentsInChildren<SkidMark>());
  }

  [Fact]
  public void DrinksMakeTheSteeringWobble() {
    Play.Join("Keyboard", "Gamepad 1");
    // These setup inputs leave the second player with six drinks, as asserted below.
    Play.Line("0.02 Horizontal Gamepad 1=-1");
    Play.Line("0.02");
    Play.Line("0.02 Up Down Gamepad 1=-1");
    Play.Line("0.02");
    Play.Track("Keyboard", "Gamepad 1");
    Play.Line("0.02 Enter Keyboard");
    Play.Line("4");
    Play.Line("2 Vertical Keyboard=1, Vertical Gamepad 1=1");
    Vehicle[] cars = Play.Cars();
    Assert.Equal(6, cars[1].drinks);
    Assert.Equal(0f, cars[0].transform.eulerAngles.z);
    Assert.NotEqual(0f, cars[1].transform.eulerAngles.z);
  }
}
