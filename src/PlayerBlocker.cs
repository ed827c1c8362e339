/*
 * Keeps a child object placed relative to its parent every frame. A Blocker sits 2.1 above the
 * parent and 0.3 to its left when movingDirection is 0, or 0.3 to its right when it is 1; any
 * other value leaves it where it is. A Shadow follows the parent's x and z but stays at the fixed
 * height shadowY.
 */
using UnityEngine;

public class PlayerBlocker : MonoBehaviour 
{
	public string objectType;
	public PlayerControls playerMain;
	public float shadowY;
	
	void Update()
	{
		if (objectType == "Blocker") 
		{
			if (playerMain.movingDirection == 0) 
			{
				transform.position = new Vector3(transform.parent.transform.position.x-0.3f,transform.parent.transform.position.y+2.1f,transform.parent.transform.position.z);
			}
			else if (playerMain.movingDirection == 1) 
			{
				transform.position = new Vector3(transform.parent.transform.position.x+0.3f,transform.parent.transform.position.y+2.1f,transform.parent.transform.position.z);
			}
		}
		else if (objectType == "Shadow") 
		{
			transform.position = new Vector3(transform.parent.transform.position.x,shadowY,transform.parent.transform.position.z);
		}
	}
}
