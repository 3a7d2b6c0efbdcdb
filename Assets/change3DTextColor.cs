/*
 * Reapplies the Inspector-set color to this object's renderer material every frame.
 */
using UnityEngine;

[System.Serializable]
public class change3DTextColor : MonoBehaviour
{
	public Color myColor;
	
	public virtual void Update()
	{
		renderer.material.color = myColor;
	}
	
	public virtual void Main()
	{
	}
	
}
