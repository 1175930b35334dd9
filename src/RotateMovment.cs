/*
 * Orbits this object around RotateAround about the z axis at speed × 20 degrees per second, so
 * speed 1 gives 20 degrees per second. If RotateAround is unassigned, it uses a child named
 * "RotateAround".
 */
using UnityEngine;

public class RotateMovment : MonoBehaviour 
{
    public Transform RotateAround;

    Transform SpriteTransform;

    public float speed;

    void Start()
    {
        if(RotateAround == null)
            RotateAround = this.transform.FindChild("RotateAround");

        SpriteTransform = this.transform.FindChild("Sprite");
    }

	void Update () 
	{
	    this.transform.RotateAround(RotateAround.transform.position, Vector3.forward, speed * 20 * Time.deltaTime);	  
        // Keeps the "Sprite" child on this object's position after each orbit step.
        SpriteTransform.position = this.transform.position;      
	}
}
