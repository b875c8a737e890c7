/*
 * Scrolls this object's texture vertically each frame, freezing once the player dies.
 */
using UnityEngine;

public class AnimateSky : MonoBehaviour {
	private float fOffset;
	public float fScrollSpeed;

	public void Update () {

		if(!GazzaEndless.bGazzaIsDead)
		{
			fOffset += fScrollSpeed * Time.deltaTime;
			renderer.material.mainTextureOffset = new Vector2(0, fOffset);
		}

	}
}
