/*
 * Renders one march on the kingdom map. Init converts the march's grid start and end points to
 * local positions, picks a unit prefab and underline color from march type and ownership, draws
 * the direction arrow and places the walker icon. Update then reruns UpdateWalkers each frame,
 * moving the icon along the padded segment by remaining time and optionally keeping the camera on
 * it. Nothing updates until Init has stored marchData, and Init computes positions before
 * UpdateArrow and UpdateWalkers read them.
 */
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using System;
using UnityEngine;

public class MarchView : MonoBehaviour
{
    #region Variables

    public Rigidbody body;

    public ArrowHelper5 arrow;

    public GameObject icon;

    /// <summary>
    /// Grid coordinates of the points before Init's map transform.
    /// </summary>
    public Vector2 startPositionAbsolute = Vector2.zero;
    public Vector2 endPositionAbsolute = Vector2.zero;

    public Vector2 startPosition = Vector2.zero;
    public Vector2 endPosition = Vector2.zero;

    public float Padding = 1f;

    /// <summary>
    /// Start and end pulled toward each other by Padding; the icon travels between these.
    /// </summary>
    protected Vector2 startPositionPadding = Vector2.zero;
    protected Vector2 endPositionPadding = Vector2.zero;

    public MarchViewData marchData;

    public GameObject EnemyMarchPrefab;
    public GameObject HeroMarchPrefab;
    public GameObject AttackMarchPrefab;
    public GameObject SpyMarchPrefab;
    public GameObject SupportMarchPrefab;

    public Transform UnitsLoadPoint;

    private GameObject instantiatedUnits;

    public Color[] UnderlineColors;
    public MeshRenderer UnderlineRenderer;

    /// <summary>
    /// When set, UpdateWalkers asks the kingdom view to keep the icon in sight; cleared whenever
    /// the march is hidden.
    /// </summary>
    [NonSerialized]
    public bool Tracking;

    #endregion

    #region Statics

    private const float MINIMAL_DISTANCE = -0.01f;

    #endregion

    #region Public

    public void Init(MarchViewData data)
    {
        marchData = data;

        // Default color, overwritten by SetColorAndPrefab.
        currentColor = UnderlineColors[0];

        SetColorAndPrefab();

        //calculate start and end point absolute
        {
            var p = marchData.EndPoint;
            endPosition = marchData.EndPoint.Vector2();

            endPositionAbsolute = endPosition;

            // Rows are halved and flipped downward, and even rows shift half a cell right: point
            // (3,4) becomes (3.5, -2) while (3,5) becomes (3, -2.5).
            endPosition.y = -endPosition.y / 2;
            if (p.Y % 2 == 0)
            {
                endPosition.x += 0.5f;
            }
        }

        {
            var p = marchData.StartPoint;
            startPosition = p.Vector2();

            startPositionAbsolute = startPosition;

            startPosition.y = -startPosition.y / 2;
            if (p.Y % 2 == 0)
            {
                startPosition.x += 0.5f;
            }
        }

        var lenVec = (startPosition - endPosition);
        // Points closer than two paddings collapse to their midpoint; otherwise each end moves
        // Padding toward the other, so start (0,0), end (4,0) and Padding 1 give (1,0) and (3,0).
        if (lenVec.magnitude < 2 * Padding)
        {
            startPositionPadding = endPositionPadding = (startPosition + endPosition) / 2;
        }
        else
        {
            var p = lenVec.normalized;
            startPositionPadding = startPosition - p * Padding;
            endPositionPadding = endPosition + p * Padding;
        }

        UpdateArrow();
        UpdateWalkers();

        transform.localPosition = new Vector3(0, 0, MINIMAL_DISTANCE);
    }

    #endregion

    /// <summary>
    /// Foreign marches default to color 3 with the enemy prefab, and heroes always get the hero
    /// prefab. The type switch applies only to own marches and to foreign marches ending on one of
    /// the user's cities, which are also drawn at 60% alpha. Types without a case keep the
    /// defaults, and UnderlineColors needs at least five entries for the spy index 4.
    /// </summary>
    private void SetColorAndPrefab()
    {
        int colorIndex = 0;
        float alpha = 1;

        bool showColorRules = false;

        var currentPrefab = EnemyMarchPrefab;
        if (!marchData.IsMyMarch)
        {
            colorIndex = 3;
            
            foreach (var city in CoreBase.Game.User.Cities)
            {
                if (city.Value.Point == marchData.EndPoint)
                {
                    showColorRules = true;
                    alpha = 0.6f;

                    break;
                }
            }
        }

        if (marchData.Type == MarchType.Hero)
        {
            currentPrefab = HeroMarchPrefab;
        }

        if (showColorRules || marchData.IsMyMarch)
        {
            switch (marchData.Type)
            {
                case MarchType.Attack:
                case MarchType.BarbarianAttack:
                case MarchType.Expedition:
                    currentPrefab = AttackMarchPrefab;

                    colorIndex = 0;
                    break;
                case MarchType.MassiveAttack:
                case MarchType.GiftToGuildMember:
                    currentPrefab = AttackMarchPrefab;
                    colorIndex = 1;
                    break;
                case MarchType.Spy:
                    currentPrefab = SpyMarchPrefab;
                    colorIndex = 4;
                    
                    break;
                case MarchType.Reinforce:
                case MarchType.Surveillance:
                    currentPrefab = SupportMarchPrefab;
                    colorIndex = 2;

                    break;
                case MarchType.Hero:
                    currentPrefab = HeroMarchPrefab;
                    colorIndex = 0;
                    
                    break;
            }
        }

        UpdateAnimation(currentPrefab);

        currentColor = UnderlineColors[colorIndex];

        currentColor.a *= alpha;
    }

    /// <summary>
    /// UpdateWalkers does not respawn the units, so Init must run again after re-enabling.
    /// </summary>
    void OnDisable()
    {
        ClearLoadedUnits();
    }

    private void ClearLoadedUnits() 
    {
        if (instantiatedUnits != null)
        {
            Destroy(instantiatedUnits);
        }
        instantiatedUnits = null;
    }

    /// <summary>
    /// Reuses the spawned units when their name matches the prefab, only switching a hero between
    /// Walk and Attack as it reaches or leaves its target; otherwise replaces them with a fresh
    /// instance attached under UnitsLoadPoint.
    /// </summary>
    private void UpdateAnimation(GameObject currentPrefab) 
    {
        if ((instantiatedUnits != null) && (currentPrefab.name == instantiatedUnits.name))
        {
            if (marchData.Type == MarchType.Hero) 
            {
                var ireg = instantiatedUnits.GetComponentInChildren<Animation>();

                if (ireg)
                {
                    if (ireg.IsPlaying("Walk") && marchData.Direction == MarchDirection.Reached)
                    {
                        
                        ireg.Play("Attack");
                    }
                    else if (ireg.IsPlaying("Attack") && marchData.Direction != MarchDirection.Reached)
                    {
                        
                        ireg.Play("Walk");
                    }
                }
                else
                {
                    CoreBase.LogWarning("Failed to find march animation component");
                }
            }
        }
        else
        {
            ClearLoadedUnits();

            if (currentPrefab != null)
            {
                instantiatedUnits = Instantiate(currentPrefab);
                // Unity appends "(Clone)" to instantiated names; copying the prefab's name lets
                // the match test above succeed on the next call.
                instantiatedUnits.name = currentPrefab.name;

                if (instantiatedUnits != null)
                {
                    if (marchData.Type == MarchType.Hero)
                    {
                        var ireg = instantiatedUnits.GetComponentInChildren<Animation>();

                        if (ireg)
                        {
                            ireg.Play(marchData.Direction == MarchDirection.Reached ? "Attack" : "Walk");
                        }
                        else
                        {
                            CoreBase.LogWarning("Failed to find march animation component");
                        }
                    }

                    Helper.AttachToParent(instantiatedUnits.transform, UnitsLoadPoint);
                }
            }
        }
    }

    /// <summary>
    /// Updates the walkers position
    /// </summary>
    private void UpdateWalkers()
    {
        // Only hero marches and marches on ReturnJourney or GoingToMonster are drawn; all others
        // hide the icon and stop tracking.
        if ((marchData.Type != MarchType.Hero) && 
            marchData.Direction != MarchDirection.ReturnJourney && marchData.Direction != MarchDirection.GoingToMonster)
        {
            Tracking = false;
            // disable visual stuff for invisible marches
            icon.SetActive(false);

            return;
        }
        
        // enable visual stuff for visible marches
        icon.SetActive(true);
        
        if (marchData.Direction == MarchDirection.ReturnJourney)
        {
            // RemainingTime / TotalTime falls from 1 to 0 and Vector2.Lerp clamps it, so here the
            // icon runs from startPositionPadding to endPositionPadding, and the reverse way for
            // GoingToMonster; with 25 of 100 seconds left it is three quarters of the way along.
            icon.transform.localPosition = Vector2.Lerp(endPositionPadding, startPositionPadding, marchData.RemainingTime / marchData.TotalTime);
        }
        else if (marchData.Direction == MarchDirection.GoingToMonster)
        {
            icon.transform.localPosition = Vector2.Lerp(startPositionPadding, endPositionPadding,  marchData.RemainingTime / marchData.TotalTime);
        }
        else if (marchData.Direction == MarchDirection.Reached)
        {
            icon.transform.localPosition = endPositionPadding;
        }

        if (Tracking)
        {
            KingdomView_v2.Instance.LookAtPoint(marchData.StartPoint, icon.transform.localPosition, 0.1f);
        }

        // update underline material
        destroyMaterial = UnderlineRenderer.material;
        // destroyMaterial holds the underline's own material copy from Renderer.material, so
        // OnDestroy can free it.
        destroyMaterial.renderQueue = 1750;
        destroyMaterial.color = currentColor;
        UnderlineRenderer.material = destroyMaterial;

        var trans = UnderlineRenderer.transform.localPosition;
        trans.z = MINIMAL_DISTANCE;
        UnderlineRenderer.transform.localPosition = trans;
        
        // calculate the angle
        var offset = marchData.Direction != MarchDirection.GoingToMonster ? endPosition : startPosition;
        // The icon faces the point it moves toward: endPosition, or startPosition for
        // GoingToMonster.
        offset = offset - (Vector2) icon.transform.localPosition;

        var rotation = new Vector3(0, -90, 90);

        // Vector2.Angle is unsigned, so the sign comes from offset.y; a target straight to the
        // right gives 180, one straight above gives -90.
        rotation.x = Vector2.Angle(Vector3.left, offset);

        if (offset.y > 0)
        {
            rotation.x = -rotation.x;
        }

        icon.transform.localEulerAngles = rotation;

        // Because Update calls this method each frame, AttackMonster is called every frame while a
        // hero march has reached its target; a missing Sender falls back to the current user's id.
        if (marchData.Type != MarchType.Hero || marchData.Direction != MarchDirection.Reached)
        {
            return;
        }

        if ((marchData.EndPoint != (Point) null))
        {
            CoreBase.Game.KingdomManager.AttackMonster(marchData.EndPoint, rotation.x, (marchData.Sender == null ? CoreBase.Game.User.Id : marchData.Sender.Id));
        }
    }

    /// <summary>
    /// Updates the orientation of forward arrow
    /// </summary>
    private void UpdateArrow()
    {
        // Skipped when no arrow is wired or Init has not run.
        if (arrow == null || marchData == null)
        {
            return;
        }

        switch (marchData.Direction)
        {
            // The arrow points the way the icon moves: from start to end on ReturnJourney, from
            // end to start on GoingToMonster; other directions hide it.
            case MarchDirection.ReturnJourney:
                arrow.gameObject.SetActive(true);
                arrow.Init(startPosition, endPosition, currentColor);
                break;
            case MarchDirection.GoingToMonster:
                arrow.gameObject.SetActive(true);
                arrow.Init(endPosition, startPosition, currentColor);
                break;
            default:
                arrow.gameObject.SetActive(false);
                break;
        }
    }

    private void Update()
    {
        if (marchData == null)
        {
            return;
        }

        UpdateWalkers();
    }

    private void OnDestroy()
    {
        Destroy(destroyMaterial);
    }

    /// <summary>
    /// Loads and instantiates MarchPrefab5 from Resources, parents it under parent and returns its
    /// MarchView, which Init must then configure.
    /// </summary>
    public static MarchView Create(GameObject parent)
    {
        var prefab = Instantiate(Resources.Load<GameObject>("ViewPrefabs/GlobalMap/MarchPrefab5")) as GameObject;

        prefab.transform.parent = parent.transform;
        
        MarchView marchview = prefab.GetComponent<MarchView>();

        return marchview;
    }

    #region Fields

    private Color currentColor = Color.white;
    private Material destroyMaterial;

    #endregion
}

public class MarchViewData
{
    #region public variables

    public bool HasHero;

    public string StringKey;
    public string IntKey = "0";
    public bool IsMyMarch;
    public DateTime StartTime = DateTime.Now;
    public DateTime EndTime = DateTime.Now;
    public int KingdomId;
    public LocationType StartPointType;
    public LocationType EndPointType;
    public Point StartPoint;
    public Point EndPoint;
    public MarchDirection Direction;
    public MarchType Type;
    public UserData Sender;

    public float TotalTime
    {
        // Seconds from StartTime to EndTime; both default to construction time, giving 0 unless
        // set.
        get { return (float)(EndTime - StartTime).TotalSeconds; }
    }

    public float RemainingTime
    {
        // Measured against local DateTime.Now, so it goes negative once EndTime has passed.
        get { return (float)(EndTime - DateTime.Now).TotalSeconds; }   
    }

    #endregion
}
