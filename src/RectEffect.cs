/*
 * Places the eight corner pieces of a rectangular highlight border, four inner and four outer,
 * around an area given as half width and half height in fractions of the screen. SetSize stores
 * the size, picks one of four preset configs by the area's shape and copies it into the public
 * fields. UpdateRect then converts the values to pixels and moves and scales the corners.
 * widthOffset and heightOffset belong to no preset, so they keep whatever value was set elsewhere.
 */
using UnityEngine;

public class RectEffect : MonoBehaviour
{
    /// <summary>
    /// selfWidth is the pixel gap between inner and outer corners, the scales are applied to the
    /// corner transforms, and each offset is a per-side fraction of screen width or height;
    /// negative offsets pull the corners inward.
    /// </summary>
    public struct RectEffectConfig
    {
        public float selfWidth;
        public float innerScale;
        public float outerScale;
        public float leftOffset;
        public float rightOffset;
        public float topOffset;
        public float downOffset;
    }
    
    private readonly RectEffectConfig wideElementConfig = new RectEffectConfig() 
    {
         selfWidth = 16f,
         innerScale = 40f,
         outerScale = 40f,
         leftOffset = 0.024f,
         rightOffset = 0.025f,
         topOffset = 0.012f,
         downOffset = 0.010f
    };
    
    private readonly RectEffectConfig ButtonElementConfig = new RectEffectConfig()
    {
        selfWidth = 15,
        innerScale = 80f,
        outerScale = 120f,
        leftOffset = -0.028f,
        rightOffset = -0.028f,
        topOffset = -0.0046f,
        downOffset = -0.0046f
    };
    
    private readonly RectEffectConfig ResearchElementConfig = new RectEffectConfig()
    {
        selfWidth = 18,
        innerScale = 20f,
        outerScale = 80f,
        leftOffset = -0.013f,
        rightOffset = -0.015f,
        topOffset = -0.004f,
        downOffset = -0.010f
    };
    
    private readonly RectEffectConfig QuestButtonConfig = new RectEffectConfig()
    {
        selfWidth = 10f,
        innerScale = 10f,
        outerScale = 40f,
        leftOffset = -0.003f,
        rightOffset = -0.0025f,
        topOffset = -0.002f,
        downOffset = -0.002f
    };

    /// <summary>
    /// Overwritten by the chosen preset on every SetSize call.
    /// </summary>
    public float selfWidth = 10f;

    public Transform innerBL;
    public Transform innerBR;
    public Transform innerTL;
    public Transform innerTR;
    public Transform outerBL;
    public Transform outerBR;
    public Transform outerTL;
    public Transform outerTR;

    private float _halfWidth;
    private float _halfHeight;
    private float halfWidthWithSelfWidth;
    private float halfHeightWithSelfHeight;

    /// <summary>
    /// Half width and half height as screen fractions; UpdateRect clamps cachedWidth to 0.5 in
    /// place.
    /// </summary>
    public float cachedWidth;
    public float cachedHeight;

    public float innerScale;
    public float outerScale;

    public float widthOffset;
    public float heightOffset;
    public float leftOffset;
    public float rightOffset;
    public float topOffset;
    public float downOffset;

    public void SetSize(float halfWidth, float halfHeight)
    {
        cachedWidth = halfWidth;
        cachedHeight = halfHeight;
        
        // Checked in order: a half width above 0.27 gets the wide preset; otherwise a width more
        // than twice the height gets the button preset; otherwise pixel half sizes within 10 of
        // each other get the quest preset; anything else gets the research preset. For example, on
        // 1920x1080 the half sizes 0.02 and 0.0356 give 38.4 and 38.45 pixels, which selects the
        // quest preset.
        if (cachedWidth > 0.27f)
            UpdateParams(wideElementConfig);
        else if (cachedWidth > 2 * cachedHeight)
        {
            UpdateParams(ButtonElementConfig);
        }
        else if (Mathf.Abs(Screen.width*cachedWidth - Screen.height*cachedHeight) < 10)
        {
            UpdateParams(QuestButtonConfig);
        }
        else
        {
            UpdateParams(ResearchElementConfig);
        }
        
        UpdateRect();
    }

    private void UpdateParams(RectEffectConfig config)
    {
        selfWidth = config.selfWidth;
        innerScale = config.innerScale;
        outerScale = config.outerScale;
        leftOffset = config.leftOffset;
        rightOffset = config.rightOffset;
        downOffset = config.downOffset;
        topOffset = config.topOffset;
    }

    private void UpdateRect()
    {
        // 0.5 is half the screen width, so the border never spans more than the full screen
        // horizontally.
        if (cachedWidth > 0.5f)
            cachedWidth = 0.5f;

        // Example on 1920x1080 with both offsets at 0: SetSize(0.1, 0.03) takes the button preset
        // and gives _halfWidth 192 and _halfHeight 32.4.
        _halfWidth = Screen.width*(cachedWidth - widthOffset);
        _halfHeight = Screen.height*(cachedHeight - heightOffset);
        
        // Above 0.4, which only the wide preset reaches, the outer corners stay on the area and
        // the inner ones move in by selfWidth. Otherwise the inner corners stay and the outer ones
        // move out, so 192 becomes 207 with selfWidth 15.
        if (cachedWidth > 0.4f)
        {
            halfWidthWithSelfWidth = _halfWidth;
            _halfWidth -= selfWidth;

            halfHeightWithSelfHeight = _halfHeight;
            _halfHeight -= selfWidth;
        }
        else
        {
            halfWidthWithSelfWidth = _halfWidth + selfWidth;
            halfHeightWithSelfHeight = _halfHeight + selfWidth;
        }

        // Continuing the button example, leftOffset -0.028 gives -53.76 pixels, so innerBL.x =
        // -192 + 53.76 = -138.24 and the corner moves inside the area.
        float leftOffsetInPixels = Screen.width*leftOffset;
        float rightOffsetInPixels = Screen.width*rightOffset;
        float topOffsetInPixels = Screen.height*topOffset;
        float downOffsetInPixels = Screen.height*downOffset;
        
        // Set local position of border corners
        innerBL.localPosition = new Vector3(-_halfWidth - leftOffsetInPixels, -_halfHeight - downOffsetInPixels);
        innerBR.localPosition = new Vector3(_halfWidth + rightOffsetInPixels, -_halfHeight - downOffsetInPixels);
        innerTL.localPosition = new Vector3(-_halfWidth - leftOffsetInPixels, _halfHeight + topOffsetInPixels);
        innerTR.localPosition = new Vector3(_halfWidth + rightOffsetInPixels, _halfHeight + topOffsetInPixels);

        // Set local scale of border corners
        innerBL.localScale = new Vector3(innerScale, innerScale, 1);
        innerBR.localScale = new Vector3(innerScale, innerScale, 1);
        innerTL.localScale = new Vector3(innerScale, innerScale, 1);
        innerTR.localScale = new Vector3(innerScale, innerScale, 1);

        // Set local position of border outer corners to fit the size of the area to highlight
        outerBL.localPosition = new Vector3((-halfWidthWithSelfWidth - leftOffsetInPixels),
            -halfHeightWithSelfHeight - downOffsetInPixels);
        outerBR.localPosition = new Vector3((halfWidthWithSelfWidth + rightOffsetInPixels),
            -halfHeightWithSelfHeight - downOffsetInPixels);
        outerTL.localPosition = new Vector3((-halfWidthWithSelfWidth - leftOffsetInPixels),
            halfHeightWithSelfHeight + topOffsetInPixels);
        outerTR.localPosition = new Vector3((halfWidthWithSelfWidth + rightOffsetInPixels),
            halfHeightWithSelfHeight + topOffsetInPixels);

        // Set local scale of border outer corners
        outerBL.localScale = new Vector3(outerScale, outerScale, 1);
        outerBR.localScale = new Vector3(outerScale, outerScale, 1);
        outerTL.localScale = new Vector3(outerScale, outerScale, 1);
        outerTR.localScale = new Vector3(outerScale, outerScale, 1);
    }
}
