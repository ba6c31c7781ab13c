// Stand-in for NGUI: UIDrawCall, a batch of widget geometry with its material. Nothing is drawn,
// so no draw calls are made; the class holds the members the code reads.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping
	{
		None,
		TextureMask,
		SoftClip,
		ConstrainButDontClip,
	}

	public Material dynamicMaterial;
	public Shader originShader;
	public int renderQueue;

	/// <summary>Gives the dynamic material the original shader again.</summary>
	public void UpdateMaterials()
	{
		if (dynamicMaterial != null && originShader != null) dynamicMaterial.shader = originShader;
	}

	/// <summary>Frees draw calls no panel uses; there are none in the stand-in.</summary>
	public static void ReleaseInactive() { }
}
