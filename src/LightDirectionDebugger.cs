/*
 * Copies the attached light's reversed forward vector into the water material's _LightDirection
 * shader property whenever it changes between frames.
 */
using UnityEngine;
 
[RequireComponent(typeof(Light))]
public class LightDirectionDebugger : MonoBehaviour 
{
   public Vector3 direction = new Vector3();
   
   private Vector3 prevDirection;
   private string propertyName = "_LightDirection";
   private int propertyId = -2147483648;
   
   public Renderer waterRenderer;
   
   void Start()
   {
     propertyId = Shader.PropertyToID(this.propertyName);
	 
	 this.direction = -this.transform.forward;
	 // Starting prevDirection at the opposite vector makes the first Update see a change and write
	 // the value.
	 this.prevDirection = -this.direction;
   }
   
   void Update()
   {
	 this.direction = -this.transform.forward;
	 
	 if((waterRenderer != null) && waterRenderer.sharedMaterial.HasProperty(this.propertyName) && (this.prevDirection != this.direction))	
	 {
	 	// Writes to sharedMaterial, so every renderer using that material gets it; w is 0.
	 	waterRenderer.sharedMaterial.SetVector(this.propertyId, new Vector4(this.direction.x, this.direction.y, this.direction.z, 0.0f));
     	this.prevDirection = this.direction;
	 }
   }
}
