/*
 * Plays a sound while a Soap- or Towel-tagged collider overlaps this character. Entering picks
 * audioNumber1 for Soap or audioNumber2 for Towel and sends a play message; leaving either, or
 * dropping the character, sends a stop for the currently picked number.
 */
using UnityEngine;

public class AudioBoxCharacter : TiggerCharacter {
    public AudioNumber audioNumber1;
    public AudioNumber audioNumber2;

    private AudioNumber currAudioNumber;

    protected override void OnCharacterHoverBegin(MsgBase msg)
    {
        base.OnCharacterHoverBegin(msg);
    }

    protected override void OnCharacterDrop(MsgBase msg)
    {
        base.OnCharacterDrop(msg);
        // Stops whatever number was picked last, so a drop in the middle of an overlap does not
        // leave the sound playing.
        StopAudio();
    }

    private void PlayAudio()
    {
        SendMsg(new PlayAudioMsg(currAudioNumber));
    }

    private void StopAudio()
    {
        SendMsg(new StopAudioMsg(currAudioNumber));
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Soap")
        {
            currAudioNumber = audioNumber1;
        }
        else if(collision.tag == "Towel")
        {
            currAudioNumber = audioNumber2;
        }
        else
        {
            // Other tags are ignored on enter and on exit.
            return;
        }
        PlayAudio();
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Soap" || collision.tag == "Towel")
            StopAudio();
    }
}
