/*
 * Scrolls the water material's texture sideways, adding 0.01 to its x offset every 0.03 seconds.
 */
using UnityEngine;

public class WaterMovement : MonoBehaviour {

	public Material water;
	
	// Use this for initialization
	void Start () {
		InvokeRepeating ("Move", 0, 0.03f);

		
	}

	void Move()
	{
		water.mainTextureOffset = new Vector2( water.mainTextureOffset.x + 0.01f, water.mainTextureOffset.y);
	}
}
