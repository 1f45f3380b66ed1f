/*
 * Before each cull, replaces the attached camera's projection with an oblique one. Its near plane
 * is the horizontal plane through the plane transform's position. OnPreCull builds that plane in
 * camera space, and CalculateObliqueMatrix folds it into the matrix.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ObliqueNear : MonoBehaviour
{

   public Transform plane;

    public Matrix4x4 CalculateObliqueMatrix( Matrix4x4 projection, Vector4 clipPlane )
    {
		// q is the frustum corner opposite the clip plane, chosen by the signs of the plane's x
		// and y; scaling c by 2/dot(c,q) keeps that corner on the far plane.
		Vector4 q = projection.inverse * new Vector4(
			Mathf.Sign(clipPlane.x),
			Mathf.Sign(clipPlane.y),
			1.0f,
			1.0f
		);
    	Vector4 c = clipPlane * (2.0F / (Vector4.Dot (clipPlane, q)));
    	
    	// Indices 2, 6, 10 and 14 form the third row in Unity's column-major layout; setting it to
    	// c minus the fourth row makes c the near clip plane.
    	projection[2] = c.x - projection[3];
    	projection[6] = c.y - projection[7];
    	projection[10] = c.z - projection[11];
    	projection[14] = c.w - projection[15];
    	
        return projection;
    }
    
    public void OnPreCull()
    {        
   		Matrix4x4 proj = camera.projectionMatrix;   		
   		Matrix4x4 world = camera.worldToCameraMatrix;

   		Vector3 p = world.MultiplyPoint(plane.position);
        
        // The plane's normal is world down, turned into camera space; its w term comes from the
        // dot product with the camera-space point.
        Vector3 n = world.MultiplyVector(-Vector3.up);
   		n.Normalize();
   		
   		Vector4 clip = new Vector4(n.x, n.y, n.z, -Vector3.Dot(n, p));
   		
   		camera.projectionMatrix = CalculateObliqueMatrix(proj, clip);
    }

    public void Main () {
		
    }
}
