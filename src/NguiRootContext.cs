using UnityEngine;

using EZData;

[System.Serializable]
[AddComponentMenu("NGUI/NData/Root Context")]
public class NguiRootContext : NguiDataContext
{
	
#if UNITY_EDITOR
	public override HideFlags contextHideFlags { 
		get {
			return HideFlags.HideInInspector;
		} 
	}
#endif

	public MonoBehaviourContext defaultContext;
	
	void Awake()
	{
		if(defaultContext != null && _context == null)
			SetContext(defaultContext);
	}
	
	public void SetContext(IContext context)
	{
		_context = context;
	}
}
