using UnityEngine;

/// <summary>The spacing of a speedup panel and the offset of its hint.</summary>
public interface ISpeedupPanelHelper
{
    void BeforeBackgroundSpacing(DynamicControl control);
    void BackgroundTopSpacing(DynamicControl control);
    void ListItemSpacing(DynamicControl control);
    void AfterScrollSpacing(DynamicControl control);
    Vector3 GetHintOffset();
}
