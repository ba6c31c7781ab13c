/*
 * Spawns walker objects from randomly chosen prefabs at random spawn points while the game runs,
 * keeping the number of active walkers under a cap. In the editor it only pushes every child back
 * to local height zero. Awake collects the CheckPoint children that allow spawning and creates a
 * "walkers" container. Update instantiates a walker under that container when its timer runs out,
 * passes it to CreateShadows and then to a random CheckPoint. CreateShadows swaps the walker's
 * skinned mesh materials through AttachShadow, using a static material cache that every instance
 * shares.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace City.Walkers
{
	/// <summary>
	/// Awake and Update also run in the editor, which is why both of them check
	/// Application.isPlaying first.
	/// </summary>
	[ExecuteInEditMode]
	public class WalkersSystem :  MonoBehaviour
	{
		#region Vars

		/// <summary>
		/// Filled once in Awake. If the list is empty, Update returns before it does any spawning.
		/// </summary>
		protected List<CheckPoint> SpawnPoints = new List<CheckPoint>();

		[Header("Настройки спауна волкеров")] public List<GameObject> WalkerPrefabs = new List<GameObject>();
		/// <summary>
		/// Update compares this cap with ActiveWalkers.Count, which is only read in this class.
		/// </summary>
		public int MaxWalkers = 10;
		/// <summary>
		/// Seconds. Together with MaxSpawnTime it gives the float range for the random delay
		/// between spawns.
		/// </summary>
		public float MinSpawnTime;
		public float MaxSpawnTime;
		/// <summary>
		/// Set when the previous frame ended with exactly MaxWalkers active. The next frame below
		/// the cap restarts the timer instead of spawning, so after a walker leaves a full random
		/// delay passes before a new one appears.
		/// </summary>
		private bool lastOk;
		/// <summary>
		/// Sorting layer given to models that get the dynamic shadow material. It stays "Default"
		/// in this class.
		/// </summary>
		private string _sortingLayerName = "Default";
		private float _nextSpawnTime;
		private Transform _walkersTransform;
		private GameObject _walkerObj;
		private Transform _animations;
		[NonSerialized] public List<Walker> ActiveWalkers = new List<Walker>();

		/// <summary>
		/// Cache key. Default struct equality compares both fields, so all models whose texture has
		/// the same name share one static material.
		/// </summary>
		private struct MaterialData
		{
			public string texture;
			public string shader;
		}

		/// <summary>
		/// Static: shared by every WalkersSystem instance and kept across scenes. Entries are never
		/// removed.
		/// </summary>
		private static readonly Dictionary<MaterialData, Material> materialsCache = new Dictionary<MaterialData, Material>();

		#endregion

		#region MonoBehaviour

		private void Awake()
		{
			if (!Application.isPlaying)
				return;

			// Flattens the children before the spawn points are collected, so the points are read
			// at height zero.
			FixChildTransforms(transform);

			foreach (CheckPoint point in GetComponentsInChildren<CheckPoint>())
			{
				if (point.CanSpawn)
					SpawnPoints.Add(point);
			}

			// Find returns null when the list is empty or every entry is null. Deactivating the
			// object stops Update, so spawning never starts.
			if (WalkerPrefabs.Find(prefab => prefab != null) == null)
			{
				CoreBase.LogError(name + " no walker prefabs!!!");
				gameObject.SetActive(false);
				return;
			}

			// Container with an identity local transform, so spawned walkers share this system's
			// local space.
			GameObject go = new GameObject("walkers");
			_walkersTransform = go.transform;
			_walkersTransform.parent = transform;
			_walkersTransform.localPosition = Vector3.zero;
			_walkersTransform.localScale = Vector3.one;
			_walkersTransform.localRotation = Quaternion.identity;
		}

		/// <summary>
		/// Recursive. Each child's local y is set to 0, so with no rotation every descendant sits
		/// on this object's height plane.
		/// </summary>
		private void FixChildTransforms(Transform myTr)
		{
			for (int i = 0; i < myTr.childCount; i++)
			{
				Transform childTr = myTr.GetChild(i);
				Vector3 posNow = childTr.localPosition;
				posNow.y = 0;
				childTr.localPosition = posNow;

				FixChildTransforms(childTr);
			}
		}

		/// <summary>
		/// Shadow settings come from a "Shadow" or "Shadow3" child of this system, not of the
		/// walker. Each Animation under the walker can override them with its own "Shadow" child.
		/// </summary>
		public void CreateShadows(Transform walker)
		{
			if (CityView_v2.Instance == null)
				return;

			bool isDynamic = CityView_v2.Instance.DynamicShadows;
			// Walkers whose name contains "archer_onTheWall" are left with their materials
			// unchanged.
			if (walker.name.Contains("archer_onTheWall"))
				return;

			Vector4 shadowColor = Vector4.zero;

			Transform shadow = transform.FindChild("Shadow");
			if (shadow == null)
			{
				shadow = transform.FindChild("Shadow3");
			}

			if (shadow != null && shadow.gameObject.name.ToLower().Contains("shadow") && shadow.GetComponent<Renderer>() != null)
			{
				// Prefers sharedMaterial, because reading Renderer.material makes Unity create a
				// per-renderer copy.
				Material mat = shadow.GetComponent<Renderer>().sharedMaterial != null
					? shadow.GetComponent<Renderer>().sharedMaterial
					: shadow.GetComponent<Renderer>().material;

				if (mat != null)
				{
					shadowColor = mat.GetVector("_DiffuseTint");
				}

				// Alpha is fixed at 0.8. If no material was found, RGB stays zero.
				shadowColor = new Vector4(shadowColor.x, shadowColor.y, shadowColor.z, 0.8f);
				// The template renderer is hidden. It only supplies the color and the receiver
				// matrix.
				shadow.GetComponent<Renderer>().enabled = false;
			}

			// Without a template, skinned meshes are left alone here. Only those under an
			// Animation that has its own Shadow child still get new materials below.
			if (shadow != null && shadow.GetComponent<Renderer>() != null)
			{
				SkinnedMeshRenderer[] models = walker.GetComponentsInChildren<SkinnedMeshRenderer>(true);
				foreach (SkinnedMeshRenderer model in models)
				{
					AttachShadow(model, shadow, shadowColor, isDynamic);
				}
			}

			// Шэйдер для анимационного волкера
			Animation[] animations = walker.transform.GetComponentsInChildren<Animation>(true);
			foreach (Animation animationsComponent in animations)
			{
				Transform animationShadow = animationsComponent.transform.FindChild("Shadow");
				if(animationShadow == null || animationShadow.GetComponent<Renderer>() == null)
					continue;

				animationShadow.GetComponent<Renderer>().enabled = false;
				// Overwrites shadowColor with this animation's own tint before its models are
				// processed.
				shadowColor = animationShadow.GetComponent<Renderer>().sharedMaterial.GetVector("_DiffuseTint");
				shadowColor = new Vector4(shadowColor.x, shadowColor.y, shadowColor.z, 0.8f);

				SkinnedMeshRenderer[] animationModel = animationsComponent.transform.GetComponentsInChildren<SkinnedMeshRenderer>(true);
				foreach (SkinnedMeshRenderer model in animationModel)
				{
					AttachShadow(model, animationShadow, shadowColor, isDynamic);
				}
			}
		}

		/// <summary>
		/// With static shadows, one cached Custom/Diffuse material per texture name is reused. With
		/// dynamic shadows, every call builds a new Custom/Diffuse Shadowed material for the model.
		/// </summary>
		private void AttachShadow(SkinnedMeshRenderer model, Transform shadow, Color shadowColor, bool isDynamic)
		{
			model.useLightProbes = false;
			if (isDynamic == false)
			{
				var data = new MaterialData();
				// Models with no main texture all map to the same empty-name key, so they share
				// one material.
				data.texture = model.sharedMaterial.mainTexture == null ? string.Empty : model.sharedMaterial.mainTexture.name;
				data.shader = "Diffuse";

				Material newMaterial = null;
				if (!materialsCache.TryGetValue(data, out newMaterial))
				{
					Shader s0 = Shader.Find("Custom/Diffuse");
					newMaterial = new Material(s0);
					newMaterial.mainTexture = model.GetComponent<Renderer>().sharedMaterial.mainTexture;
					materialsCache.Add(data, newMaterial);
				}

				model.sharedMaterial = newMaterial;
			}
			else
			{
				// Not cached: each model gets its own instance, because the receiver matrix and
				// color are set per material.
				Material material = new Material(Shader.Find("Custom/Diffuse Shadowed"));
				material.name = "Diffuse Shadowed";

				if (model.sharedMaterial == null)
				{
					CoreBase.LogWarning("No material on model: " + (_walkerObj != null ? _walkerObj.name : model.name));
					return;
				}

				material.mainTexture = model.sharedMaterial.mainTexture;
				model.sharedMaterial = material;
				// Passes the shadow renderer's world-to-local matrix to the shader as
				// _World2Receiver.
				model.sharedMaterial.SetMatrix("_World2Receiver", shadow.GetComponent<Renderer>().worldToLocalMatrix);
				model.sharedMaterial.SetVector("_ShadowColor", shadowColor);
				model.sortingLayerName = _sortingLayerName;
				model.sortingOrder = 3;
			}
		}

		private void Update()
		{
			if (!Application.isPlaying)
			{
				// In the editor, children moved off height zero are snapped back on every update.
				FixChildTransforms(transform);
				return;
			}

			if (SpawnPoints.Count == 0)
				return;

			if (ActiveWalkers.Count < MaxWalkers)
			{
				if (lastOk)
				{
					// Restarts the timer on the first frame below the cap after being full,
					// instead of spawning at once.
					_nextSpawnTime = Time.time + UnityEngine.Random.Range(MinSpawnTime, MaxSpawnTime);
				}
				else
				{
					if (_nextSpawnTime < Time.time)
					{
						// The timer is advanced before the prefab checks, so a null prefab or a
						// failed spawn is retried only after a new delay.
						_nextSpawnTime = Time.time + UnityEngine.Random.Range(MinSpawnTime, MaxSpawnTime);
						// The int overload of Random.Range excludes the upper bound. With 3
						// prefabs, the index is 0, 1 or 2.
						GameObject prefab = WalkerPrefabs[UnityEngine.Random.Range(0, WalkerPrefabs.Count)];
						if (prefab == null)
						{
							CoreBase.LogError(name + " Walker prefab is NULL!!!");
							return;
						}

						GameObject obj = Instantiate(prefab) as GameObject;
						if (obj != null)
						{
							Transform trans = obj.transform;
							trans.parent = _walkersTransform;
							trans.localScale = Vector3.one;
							trans.localPosition = Vector3.zero;
							trans.localRotation = Quaternion.identity;


							CreateShadows(trans);
						}

						// If the instance has no Walker component, the error is logged and no
						// spawn point is used.
						Walker walker = obj != null ? obj.GetComponent<Walker>() : null;
						if (walker == null)
						{
							CoreBase.LogError("Can't get walker");
						}
						else
						{
							walker.SetParent(this);

							CheckPoint spawnPoint = SpawnPoints[UnityEngine.Random.Range(0, SpawnPoints.Count)];
							spawnPoint.SpawnWalker(walker);
						}
					}
				}
			}


			// Remembered for the next frame's timer restart.
			if (ActiveWalkers.Count == MaxWalkers)
			{
				lastOk = true;
			}
			else
			{
				lastOk = false;
			}
		}

		#endregion
	}
}
