using System.Linq;
using UnityEngine;
using Xunit;

// The engine is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example's scenes with input lines, as a player would.</summary>
static class Play {
  public static void Boot(string scene = "main_menu") {
    Scenes.Register();
    Host.Boot(scene);
  }

  /// <summary>Runs an input line of the example: "SECONDS[ INPUT[, INPUT...]]".</summary>
  public static void Line(string line) {
    Program.Play(line);
  }

  /// <summary>The texts of the labels on the screen.</summary>
  public static string[] Screen() {
    return GUI.labels.Select(label => label.text).ToArray();
  }

  /// <summary>The font size of the first label with this text; the selected entry is drawn larger.</summary>
  public static int Size(string text) {
    return GUI.labels.First(label => label.text == text).style.fontSize;
  }
}
