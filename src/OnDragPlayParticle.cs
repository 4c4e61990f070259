/*
 * Plays every listed ParticleSystem and Particle2DUGUI while this UI element is pressed or
 * dragged, and stops them on release or drag end. Begin drag and pointer down both call Play, so a
 * drag starts them twice. Either array may be null and is then skipped.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class OnDragPlayParticle : UIBase
{
    public ParticleSystem[] ps;

    public Particle2DUGUI[] ps2d;

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        Play();
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        Play();
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        Stop();
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        Stop();
    }

    private void Play()
    {
        if (ps != null)
        {
            for (int i = 0; i < ps.Length; i++)
            {
                ps[i].Play();
            }
        }
        if (ps2d != null)
        {
            for (int i = 0; i < ps2d.Length; i++)
            {
                ps2d[i].Play();
            }
        }
    }

    private void Stop()
    {
        if (ps != null)
        {
            for (int i = 0; i < ps.Length; i++)
            {
                ps[i].Stop();
            }
        }
        if (ps2d != null)
        {
            for (int i = 0; i < ps2d.Length; i++)
            {
                // The Particle2DUGUI entries are stopped with an argument of false, unlike the
                // ParticleSystem entries above.
                ps2d[i].Stop(false);
            }
        }
    }
}
