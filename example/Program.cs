// The start: does the engine's part for the game. It builds the scene, then reads typed commands,
// one a line: "keys W Space" (the keys held from now on; "keys" for none), "run N" (N frames of
// 0.02 s), "click NAME" (a click on the newest live object of that name) and "show" (what is on
// screen). Esc, through the game's own controls, or the end of the input ends it.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Program {
  public static void Main() {
    Scene.Build();
    Play(Console.In, Console.Out);
  }

  public static void Play(TextReader input, TextWriter output) {
    string line;
    while (!Loop.quit && (line = input.ReadLine()) != null) {
      string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
      if (words.Length == 0) continue;
      string rest = string.Join(" ", words, 1, words.Length - 1);
      int frames;
      if (words[0] == "keys") {
        List<KeyCode> keys = new List<KeyCode>();
        foreach (string word in words[1..]) {
          KeyCode key;
          if (Enum.TryParse(word, true, out key)) keys.Add(key);
          else output.WriteLine("no key " + word + "; keys are " + string.Join(" ", Enum.GetNames<KeyCode>()));
        }
        Input.SetKeys(keys.ToArray());
      }
      else if (words[0] == "run" && int.TryParse(rest, out frames)) {
        for (int i = 0; i < frames && !Loop.quit; i++) Loop.RunFrame();
      }
      else if (words[0] == "click") {
        if (!Loop.Click(rest)) output.WriteLine("nothing named " + rest + " is on screen");
      }
      else if (words[0] == "show") {
        Show(output);
      }
      else {
        output.WriteLine("commands: keys [KEY...], run N, click NAME, show");
      }
    }
  }

  /// <summary>Each text on screen in quotes, each other shown object by name, with where it is.</summary>
  static void Show(TextWriter output) {
    output.WriteLine("-- {0:0.00} s", Time.time);
    foreach (GameObject go in Loop.OnScreen()) {
      TextMesh text = go.GetComponent<TextMesh>();
      MeshRenderer mesh = go.GetComponent<MeshRenderer>();
      Vector3 p = go.transform.position;
      string width = go.transform.localScale.x == 1 ? "" : string.Format(", width {0:0.00}", go.transform.localScale.x);
      if (text != null && text.text != "") output.WriteLine("\"{0}\" at {1:0.0}, {2:0.0}", text.text.Replace("\n", "\\n"), p.x, p.y);
      else if (mesh != null && mesh.enabled) output.WriteLine("{0} at {1:0.0}, {2:0.0}{3}", go.name, p.x, p.y, width);
    }
  }
}
