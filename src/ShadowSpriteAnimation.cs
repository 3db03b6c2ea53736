/*
 * Starts the "Slide" clip on this object's Animation component.
 */
using UnityEngine;

[System.Serializable]
public class ShadowSpriteAnimation : MonoBehaviour
{
	public virtual void SlidePlay ()
	{
		GetComponent<Animation> ().Play ("Slide");
	}
}
