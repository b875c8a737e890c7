using UnityEngine;

public class MoveTowerTexture : MonoBehaviour {
	public static float fScrollSpeed;	//set by GazzaEndless, raised each level

	public void Update () {

		// The tower scrolls along y like the sky, and freezes once Gazza dies.
		if(!GazzaEndless.bGazzaIsDead)
		{
			Vector2 vOffset = renderer.material.mainTextureOffset;
			vOffset.y += fScrollSpeed * Time.deltaTime;
			renderer.material.mainTextureOffset = vOffset;
		}

	}
}
