using System.Linq;
using UnityEngine;
using Xunit;

public class BoostTests {
  [Fact]
  public void BoostPadSpeedsACarUpAndFlashesAndAConeHitHardBreaks() {
    Play.Race("Keyboard");
    Vehicle car = Play.Cars()[0];
    SpriteRenderer pad = GameObject.FindGameObjectWithTag("Boost").GetComponent<SpriteRenderer>();
    Cone cone = GameObject.FindGameObjectsWithTag("Untagged").Select(go => go.GetComponent<Cone>()).First(c => c != null);
    for (int i = 0; i < 150 && pad.color.a <= 0.5f; i++) Play.Line("0.02 Vertical Keyboard=1");
    Assert.True(pad.color.a > 0.95f);
    Play.Line("0.6 Vertical Keyboard=1");
    Assert.Equal(0.5f, pad.color.a);
    Assert.True(car.GetComponent<Rigidbody2D>().velocity.magnitude > car.speed / car.GetComponent<Rigidbody2D>().mass);
    Play.Line("0.5 Vertical Keyboard=1");
    Assert.False(cone.GetComponent<Collider2D>().enabled);
    Assert.Equal(1f, cone.broken_sprite.color.a);
    // The cone is light (mass under 50): the hit counts but does no damage.
    Assert.Equal(1, car.collisions);
    Assert.Equal(2f, car.hp);
    // The barrier has no rigidbody: full damage. It comes within a second of the cone, so the
    // collision count stays at one.
    Play.Line("1 Vertical Keyboard=1");
    Assert.True(car.hp < 1.9f);
    Assert.Equal(1, car.collisions);
  }
}
