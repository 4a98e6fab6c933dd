/*
 * Reporter prop: going on air sets animator State 1 and plays audio, and going off air reverses
 * both.
 */
using UnityEngine;

public class Reporter : StudioObject
{
    public AudioPlay audioPlay;

    public override void ActiveScene()
    {
        SetAnimState(1);
        audioPlay.PlayAudio();
    }

    public override void DisactiveScene()
    {
        SetAnimState(0);
        audioPlay.StopAudio();
    }

}
