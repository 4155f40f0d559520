using System.Linq;
using UnityEngine;
using Xunit;

// The engine is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example's scenes with input lines, as a player would.</summary>
static class Play {
  public static void Boot() {
    Scenes.Register();
    Host.Boot("main_menu");
  }

  /// <summary>Runs an input line of the example: "SECONDS[ INPUT[, INPUT...]]".</summary>
  public static void Line(string line) {
    Program.Play(line);
  }

  /// <summary>From the main menu to setup, where each device ("Keyboard", "Gamepad 1") joins.</summary>
  public static void Join(params string[] devices) {
    Boot();
    Line("0.02 Enter Keyboard");
    Line("0.02 " + Enter(devices));
  }

  /// <summary>The joined devices ready up; after the countdown a track's pre-race screen shows.</summary>
  public static Game Track(params string[] devices) {
    Line("0.02 " + Enter(devices));
    Line("5.2");
    return Camera.main.GetComponent<Game>();
  }

  /// <summary>Joins and readies the devices, starts the race on the track and waits for GO.</summary>
  public static Game Race(params string[] devices) {
    Join(devices);
    Game game = Track(devices);
    Line("0.02 Enter Keyboard");
    Line("4");
    return game;
  }

  static string Enter(string[] devices) {
    return string.Join(", ", devices.Select(device => "Enter " + device));
  }

  /// <summary>The cars in player order.</summary>
  public static Vehicle[] Cars() {
    return GameObject.FindGameObjectsWithTag("Vehicle").Select(go => go.GetComponent<Vehicle>()).OrderBy(car => car.player_num).ToArray();
  }

  /// <summary>The texts of the labels on the screen.</summary>
  public static string[] Screen() {
    return GUI.labels.Select(label => label.text).ToArray();
  }

  /// <summary>Checks that the scoreboard ranks the players in this order.</summary>
  public static void Rows(params string[] players) {
    string[] screen = Screen();
    for (int rank = 1; rank <= players.Length; rank++) {
      Assert.Equal(rank.ToString(), screen[System.Array.IndexOf(screen, players[rank - 1]) - 1]);
    }
  }

  /// <summary>The scoreboard time of a player.</summary>
  public static string TimeOf(string player) {
    string[] screen = Screen();
    return screen[System.Array.IndexOf(screen, player) + 1];
  }

  /// <summary>The font size of the first label with this text; the selected entry is drawn larger.</summary>
  public static int Size(string text) {
    return GUI.labels.First(label => label.text == text).style.fontSize;
  }
}
