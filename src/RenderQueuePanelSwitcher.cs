/*
 * Keeps this renderer's own material copy drawn just after a UI panel's draw calls by setting its
 * render queue each frame. That copy is destroyed when the object goes away.
 */
using UnityEngine;

public class RenderQueuePanelSwitcher : MonoBehaviour
{
    public UIPanel TargetPanel;
    public int QueueOffset;

    Renderer _myRenderer;
    Material _myMaterial;

    int lastQueue = -1;

    void Awake()
    {
        _myRenderer = GetComponent<Renderer>();
    }

    void Start()
    {
        if (_myRenderer == null)
        {
            return;
        }
        _myMaterial = _myRenderer.material;
        UpdateRenderQueue();
    }

    void OnDestroy()
    {
        Destroy(_myMaterial);
    }

    void LateUpdate()
    {
        UpdateRenderQueue();
    }

    void UpdateRenderQueue()
    {
        if (_myMaterial == null || TargetPanel == null)
        {
            return;
        }

        // A starting queue of 3000 with 4 draw calls and offset 1 gives 3005; the material is only
        // written when this value changes.
        int queue = TargetPanel.startingRenderQueue + TargetPanel.drawCalls.size + QueueOffset;
        if (lastQueue == queue)
        {
            return;
        }
        _myMaterial.renderQueue = queue;
        lastQueue = queue;
    }
}
