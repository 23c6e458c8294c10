// Part of the stand-in for the Unity engine: not Unity's code, a plain replacement written for this
// game so that its scripts run here. The built-in components, input, time, logging and the small
// types the scripts name. Nothing is drawn or played: fields hold what a renderer or a speaker
// would use.
using System;
using System.Collections.Generic;

namespace UnityEngine {
  public enum ForceMode { VelocityChange }

  public enum SendMessageOptions { RequireReceiver }

  public enum KeyCode { A, D, F, W, Space, Escape }

  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
  public sealed class RequireComponent : Attribute {
    public readonly Type type;

    public RequireComponent(Type type) { this.type = type; }
  }

  public class Rigidbody : Component {
    public Vector3 velocity;
    /// <summary>Radians per second; only the z part turns a flat body.</summary>
    public Vector3 angularVelocity;

    /// <summary>Adds the change along the body's own axes.</summary>
    public void AddRelativeForce(Vector3 force, ForceMode mode) {
      velocity = velocity + Vector3.Rotate(transform.angle, force);
    }
  }

  /// <summary>A circle in the play plane.</summary>
  public class Collider : Component {
    public float radius = 0.5f;
    public bool isTrigger;
  }

  public class MeshRenderer : Component {
    public bool enabled = true;
  }

  public class TextMesh : Component {
    public string text = "";
  }

  public class ParticleSystem : Component {
    public bool enableEmission = true;
  }

  /// <summary>
  /// While it emits, shots leave it rate times a second along its up axis at speed, plus
  /// worldVelocity, and fly range units unless a collider stops them first.
  /// </summary>
  public class ParticleEmitter : Component {
    bool m_emit = true;
    internal float pending = 1;

    public Vector3 worldVelocity;
    public float speed = 50;
    public float rate = 5;
    public float range = 50;

    public bool emit {
      get { return m_emit; }
      set {
        if (value && !m_emit) pending = 1;
        m_emit = value;
      }
    }
  }

  /// <summary>A sound plays for length seconds, or until stopped when it loops.</summary>
  public class AudioSource : Component {
    bool m_playing;
    float m_startTime;

    public float length;
    public bool loop;

    public bool isPlaying { get { return m_playing && (loop || Time.time - m_startTime < length); } }

    public void Play() {
      m_playing = true;
      m_startTime = Time.time;
    }

    public void Stop() { m_playing = false; }
  }

  /// <summary>Looks along +z; what it sees is listed by Loop.OnScreen.</summary>
  public class Camera : Component {
    public float fieldOfView = 60;
    public float aspect = 16f / 9f;

    public static Camera main {
      get {
        GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
        return go == null ? null : go.GetComponent<Camera>();
      }
    }
  }

  public sealed class WaitForSeconds {
    internal readonly float seconds;

    public WaitForSeconds(float seconds) { this.seconds = seconds; }
  }

  public static class Time {
    public static float deltaTime { get { return Loop.Step; } }
    public static float time { get { return (float)(Loop.frame * (double)Loop.Step); } }
  }

  public static class Input {
    static HashSet<KeyCode> s_held = new HashSet<KeyCode>();
    static HashSet<KeyCode> s_before = new HashSet<KeyCode>();
    static HashSet<KeyCode> s_down = new HashSet<KeyCode>();

    /// <summary>The keys held from the next frame on, until the next call.</summary>
    public static void SetKeys(params KeyCode[] keys) { s_held = new HashSet<KeyCode>(keys); }

    public static bool GetKey(KeyCode key) { return s_held.Contains(key); }

    /// <summary>True only in the frame the key went down.</summary>
    public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }

    internal static void NextFrame() {
      s_down = new HashSet<KeyCode>(s_held);
      s_down.ExceptWith(s_before);
      s_before = new HashSet<KeyCode>(s_held);
    }
  }

  public static class Debug {
    public static void Log(object message) { Console.Error.WriteLine(message); }

    internal static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
  }

  public static class Application {
    /// <summary>Ends the program: Loop.quit tells the frame loop to stop.</summary>
    public static void Quit() { Loop.quit = true; }
  }
}
