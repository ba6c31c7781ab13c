/*
 * Holds two matching sets of UI textures: four image and class pairs plus a result pair. Init
 * makes every current widget display the texture of its target counterpart.
 */
using UnityEngine;

public class CraftCompleteEffect : MonoBehaviour
{
	public UITexture	currentImage1;
	public UITexture	currentClass1;
	public UITexture	currentImage2;
	public UITexture	currentClass2;
	public UITexture	currentImage3;
	public UITexture	currentClass3;
	public UITexture	currentImage4;
	public UITexture	currentClass4;
	public UITexture	currentImageResult;
	public UITexture	currentImageClassResult;

	public UITexture	targetImage1;
	public UITexture	targetClass1;
	public UITexture	targetImage2;
	public UITexture	targetClass2;
	public UITexture	targetImage3;
	public UITexture	targetClass3;
	public UITexture	targetImage4;
	public UITexture	targetClass4;
	public UITexture	targetImageResult;
	public UITexture	targetClassResult;

	/// <summary>
	/// Only texture references are copied. Each of the twenty fields must be assigned, since none
	/// is checked for null before its mainTexture is read or written.
	/// </summary>
	public void Init()
	{
		currentImage1.mainTexture		= targetImage1.mainTexture;
		currentClass1.mainTexture		= targetClass1.mainTexture;
		currentImage2.mainTexture		= targetImage2.mainTexture;
		currentClass2.mainTexture		= targetClass2.mainTexture;
		currentImage3.mainTexture		= targetImage3.mainTexture;
		currentClass3.mainTexture		= targetClass3.mainTexture;
		currentImage4.mainTexture		= targetImage4.mainTexture;
		currentClass4.mainTexture		= targetClass4.mainTexture;
		currentImageResult.mainTexture	= targetImageResult.mainTexture;
		// The result class texture goes to currentImageClassResult, the one current field whose
		// name does not mirror its target.
		currentImageClassResult.mainTexture = targetClassResult.mainTexture;
	}
}
