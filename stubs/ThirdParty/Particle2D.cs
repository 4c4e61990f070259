// Stand-in for the third-party 2D particle asset (Particle2DSystem for sprites, Particle2DUGUI for
// the UI), outside code that can't be had here. Nothing is drawn; each keeps its play state, and
// a delayed Play starts playing once delayPlay seconds of game time have passed.
using UnityEngine;

public class Particle2DSystem : MonoBehaviour
{
    public float delayPlay;
    float playAt = float.NaN;

    public bool isPlaying { get { return !float.IsNaN(playAt) && Time.time >= playAt - 1e-5f; } }
    public void Play() { playAt = Time.time + delayPlay; }
    public void Stop(bool withChildren = true) { playAt = float.NaN; }
}

public class Particle2DUGUI : MonoBehaviour
{
    public float delayPlay;
    float playAt = float.NaN;

    public bool isPlaying { get { return !float.IsNaN(playAt) && Time.time >= playAt - 1e-5f; } }
    public void Play() { playAt = Time.time + delayPlay; }
    public void Stop(bool withChildren = true) { playAt = float.NaN; }
}
