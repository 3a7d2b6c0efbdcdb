/*
 * Sets the GUIText material color once at Start, so later edits to the field are not reapplied.
 */
using UnityEngine;

[System.Serializable]
public class changeGUITextColor : MonoBehaviour
{
	public Color myColor;
	
	public virtual void Start()
	{
		guiText.material.color = myColor;
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void Main()
	{
	}
	
}
