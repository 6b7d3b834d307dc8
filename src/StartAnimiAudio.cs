/*
 * Wraps seven audio sources in public play and stop methods, and each method acts only when
 * GlobalInf.soundFlag equals 1, so callers need not check the sound setting. The stop methods are
 * gated the same way, so a source that is playing keeps playing if soundFlag changes away from 1
 * before the stop call.
 */
using UnityEngine;

public class StartAnimiAudio : MonoBehaviour
{
    public AudioSource acc;
 
    public AudioSource acc1;

    public AudioSource brake;

    public AudioSource btnGo;

    public AudioSource strach;

    public AudioSource word;

    public AudioSource drive;

    public void PlayAcc()
    {
        if(GlobalInf.soundFlag == 1)
        {
            acc.Play();
        }
    }

    public void StopAcc()
    {
        if(GlobalInf.soundFlag == 1)
        {
            acc.Stop();
        }
    }

    public void PlayAcc1()
    {
        if(GlobalInf.soundFlag == 1)
        {
            acc1.Play();
        }
    }

    public void StopAcc1()
    {
        if(GlobalInf.soundFlag == 1)
        {
            acc1.Stop();
        }
    }

    public void PlayBrake()
    {
        if(GlobalInf.soundFlag == 1)
        {
            brake.Play();
        }
    }

    public void PlayBtnGO()
    {
        if(GlobalInf.soundFlag == 1)
        {
            btnGo.Play();
        }
    }

    public void PlayDrive()
    {
        if(GlobalInf.soundFlag == 1)
        {
            drive.Play();
        }
    }

    public void StopDrive()
    {
        if(GlobalInf.soundFlag == 1)
        {
            drive.Stop();
        }
    }

    public void PlayStrach()
    {
        if(GlobalInf.soundFlag == 1)
        {
            strach.Play();
        }
    }

    public void StopStrach()
    {
        if(GlobalInf.soundFlag == 1)
        {
            strach.Stop();
        }
    }

    /// <summary>
    /// Despite its name, this plays the word source, and there is no matching stop method.
    /// </summary>
    public void Play3D()
    {
        if(GlobalInf.soundFlag == 1)
        {
            word.Play();
        }
    }
}
