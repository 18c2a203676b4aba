/*
 * Enumerates the kinds of audio clip, with None as the default zero value.
 */
using UnityEngine;

enum AudioClipType{
    None,
    Ball,
    Bounce,
    FireFlower,
    Roll,
    StartButton,
    StingOut
 
}
