/*
 * Plays a clip on a new AudioSource added to this object, optionally looped or pitch-randomized.
 */
using UnityEngine;
[System.Serializable]
public class AuMan:MonoBehaviour{
public virtual void AuPlay (AudioClip AuClip, bool AuLoop, bool AuPitRand){
AudioSource a = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
a.clip = AuClip;
if (AuPitRand){ a.pitch = Random.Range(0.8f,1.1f);} else {a.pitch = 1;}
a.loop = AuLoop;
a.Play();
// Clip length divided by pitch: a 2-second clip at pitch 0.8 is removed after 2.5 seconds.
if (!AuLoop) {Destroy(a, AuClip.length / a.pitch);}
}
public virtual void Main(){
}
}
