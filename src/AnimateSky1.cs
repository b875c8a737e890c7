/*
 * Scrolls the texture diagonally; after death the offset stops growing but is still reapplied.
 */
using UnityEngine;

public class AnimateSky1 : MonoBehaviour {
	private float fOffset;
	public float fScrollSpeed;
	
	public void Update () {
		
		if(!GazzaEndless.bGazzaIsDead)
			fOffset += fScrollSpeed * Time.deltaTime;

		renderer.material.mainTextureOffset = new Vector2(fOffset, fOffset);
		
	}
}
