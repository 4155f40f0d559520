// The Unity player's part: starts the game at main_menu, then for each line read from standard input
// ("SECONDS[ INPUT[, INPUT...]]") runs frames holding the inputs and prints the screen's labels.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program {
  public static void Main() {
    Scenes.Register();
    Host.on_load = name => Console.WriteLine("== scene " + name + " ==");
    Host.Boot("main_menu");
    string line;
    while (!Host.quit && (line = Console.ReadLine()) != null) {
      if (line.Trim() == "") continue;
      Play(line);
      foreach ((string text, GUIStyle style) label in GUI.labels) {
        Console.WriteLine("[" + label.style.fontSize + "] " + label.text.Replace("\n", " "));
      }
      Console.WriteLine();
    }
  }

  /// <summary>
  /// Runs frames for the line's seconds (at least one), holding its inputs: "Name=value" sets an
  /// axis, a bare name holds a button or an arrow key, down on the first frame.
  /// </summary>
  public static void Play(string line) {
    string[] parts = line.Trim().Split(new char[] { ' ' }, 2);
    Dictionary<string, float> axes = new Dictionary<string, float>();
    List<string> buttons = new List<string>();
    if (parts.Length > 1) {
      foreach (string input in parts[1].Split(',')) {
        string[] pair = input.Split('=');
        if (pair.Length == 2) {
          axes[pair[0].Trim()] = float.Parse(pair[1], CultureInfo.InvariantCulture);
        } else {
          buttons.Add(input.Trim());
        }
      }
    }
    Input.Hold(axes, buttons);
    int frames = Math.Max(1, (int)Math.Round(double.Parse(parts[0], CultureInfo.InvariantCulture) / 0.02));
    for (int i = 0; i < frames && !Host.quit; i++) {
      Host.Frame();
    }
  }
}
