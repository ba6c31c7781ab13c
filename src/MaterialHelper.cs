/*
 * Unity component exposing four public UITexture slots and no behaviour.
 */
using UnityEngine;

public class MaterialHelper : MonoBehaviour
{
	public UITexture FirsTexture;
	public UITexture SecondTexture;
	public UITexture ThirdTexture;
    public UITexture FourthTexture;

}
