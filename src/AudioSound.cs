/*
 * Plays this object's AudioSource, then the coroutine ends a frame later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AudioSound : MonoBehaviour
{
	public virtual IEnumerator PlaySound ()
	{
		GetComponent<AudioSource> ().Play ();
		yield return null;
	}
}
