/*
 * Plays or stops a set of particle systems and 2D UI particles together, and can play a sound
 * through the message system. With createNew set, each Play spawns a fresh copy of every
 * ParticleSystem under this object instead of restarting the template, so repeated plays overlap
 * rather than reset.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
public class PlayParticle : ToolBase
{
    public ParticleSystem[] ps;
    public Particle2DUGUI[] ps2d;
    public bool createNew;
    public string audioName;
    public bool autoDestroy = true;
    public float destroyTime = 10;
    public void Play()
    {
        if (ps != null)
        {
            for (int i = 0; i < ps.Length; i++)
            {
                // The copies are not kept in ps, so Stop reaches only the templates; copies end
                // through autoDestroy.
                if (createNew)
                {
                    CreateNew(ps[i].gameObject);
                }
                else
                {
                    ps[i].Play();
                }
            }
        }
        if (ps2d != null)
        {
            for (int i = 0; i < ps2d.Length; i++)
            {
                ps2d[i].Play();
            }
        }
        PlayAudio();
    }

    public void Stop()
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
                ps2d[i].Stop(false);
            }
        }
    }

    void CreateNew(GameObject original)
    {
        GameObject go = Instantiate(original, transform);
        // The copy is activated because its template may be inactive; with autoDestroy it is
        // destroyed after destroyTime seconds, 10 by default.
        go.SetActive(true);
        go.GetComponent<ParticleSystem>().Play();
        if (autoDestroy)
            Destroy(go, destroyTime);
    }

    void PlayAudio()
    {
        if (!string.IsNullOrEmpty(audioName))
            SendMsg(new PlayAudioMsg(audioName,AudioPlayTag.None,false));
    }
}
