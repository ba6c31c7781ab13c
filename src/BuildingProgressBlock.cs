/*
 * Shows the progress of a building's construction, upgrade or demolition in a city.
 * BuildingsUpdated looks up the building from Data's "buildingData" in the build queue and in the
 * demolition list, and hides the block when neither holds it. Otherwise it records the entry and
 * the kind of job in QueueData, _isUpgrade and _isConstruct. UpdateProgressTime and the cancel,
 * speed-up, free-boost and help actions all read those fields, so they act on the job found by the
 * most recent update. Cancelling first asks for confirmation in a dialog guarded by
 * _isCancelDialog.
 */
using System;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class BuildingProgressBlock : ProgressBlock
{
    /// <summary>
    /// Queue or demolition entry found by the latest BuildingsUpdated; it keeps its previous value
    /// whenever the update returns early.
    /// </summary>
    protected Data.BuildingData QueueData;
    
    /// <summary>
    /// True for a build-queue entry (construction or upgrade) and false for a demolition; it
    /// selects the server call, the speed-up key and the dialog text.
    /// </summary>
    private bool _isUpgrade;
    /// <summary>
    /// True only when the queued level is 1, which marks construction of a new building rather than
    /// an upgrade.
    /// </summary>
    private bool _isConstruct;
    /// <summary>
    /// Set while the cancel confirmation is open, so a second click opens no second dialog.
    /// </summary>
    private bool _isCancelDialog;
    
    public BuildingProgressBlock() : base("Blocks/Progress")
    {
        
    }
    
    #region override

    protected override void BuildingsUpdated()
    {
        base.BuildingsUpdated();

        if (Data == null || IsPanelCleaning)
        {
            return;
        }
        
        var data = Data.Get<Data.BuildingData>("buildingData");
        
        if (data == null)
        {
            Visible = false;
            return;
        }
            
        // ищем здание в очереди
        var queue = DataHelper.GetQueueBuilding(data.Key, Data.CityId, data.IsAllianceBuilding);
        var destroy = DataHelper.GetDestroyBuilding(data.Key, Data.CityId);

        // If the job disappears while the cancel dialog is open, that dialog is closed with
        // PanelManager.Back and the flag is cleared.
        if (queue == null && destroy == null && _isCancelDialog)
        {
            PanelManager.Back();
            _isCancelDialog = false;
        }
        
        // If the building itself is no longer in the city, every panel is closed and nothing else
        // is updated.
        if (DataHelper.GetBuildingData(data.Key, Data.CityId, data.IsAllianceBuilding) == null)
        {
            PanelManager.CloseAll();
            return;
        }
        
        Visible = queue != null || destroy != null;

        if (!Visible)
        {
            return;
        }

        if (queue != null)
        {
            QueueData = queue;

            _isUpgrade = true;

            // Queued level 1 means construction from scratch; any other level is an upgrade to
            // that level, so level 3 uses the "improved up to level" title with 3.
            if (QueueData.Level == 1)
            {
                Title = string.Format(Language.BuildingInfo.BuildingsConstructionInProgress, DataHelper.GetBuildingName(data.Building));

                _isConstruct = true;
            }
            else
            {
                Title = string.Format(Language.SpeedUpProcess_Dialog.BuildingIsImprovedUpToLevel, DataHelper.GetBuildingName(data.Building), QueueData.Level);

                _isConstruct = false;
            }
        }
        else
        {
            QueueData = destroy;
            _isUpgrade = false;
            _isConstruct = false;
            Title = Language.BuildingInfo.BuildingsRemovalInProgress;
        }
        
        Description = Language.BuildingInfo.ProgressOfPerformance;
    }

    protected override void UpdateProgressTime()
    {
        if (QueueData == null)
        {
            return;
        }
        
        // Free boost applies only to non-alliance buildings whose remaining time is under the free
        // speed-up allowance; with an allowance of 300 seconds, 299 remaining enables it and 300
        // does not.
        FreeBoostEnabled = !QueueData.IsAllianceBuilding && QueueData.RemainingTime < DataHelper.GetFreeSpeedupSeconds();
        
        TimeSeconds = QueueData.RemainingTime;
        
        // Elapsed share of the job: total time minus remaining time, divided by total time.
        ScrollValue = (QueueData.TotalTime - QueueData.RemainingTime) / QueueData.TotalTime;
        
        // Help is offered only when free boost is not, IsHelpAvailable holds and the user belongs
        // to an alliance with a positive id.
        HelpEnabled = !FreeBoostEnabled && IsHelpAvailable && CoreBase.Game.User.Alliance != null && CoreBase.Game.User.Alliance.Id > 0;
    }

    /// <summary>
    /// Opens a single confirmation whose text depends on the job: construction, improvement or
    /// demolition. Every way out of the dialog clears _isCancelDialog; only Yes calls CancelQueue,
    /// and only while QueueData and Data are still set.
    /// </summary>
    public override void CancelClick()
    {
        base.CancelClick();

        if (_isCancelDialog)
        {
            return;
        }
        
        _isCancelDialog = true;
        
        PanelManager.OpenAlertDialog(new PanelManager.AlertDialogData
        {
            Caption = Description,
            Text = _isUpgrade ? (_isConstruct ? Language.Message.YouSureYouWantToCancelConstructionOfBuilding : Language.Message.YouSureYouWantToCancelImprovementOfBuilding) : Language.Message.YouSureYouWantToCancelDemolitionOfBuilding,
            YesText = Language.Common.Yes,
            NoText = Language.Common.Noo,

            // если выбрали НАЗАД
            NoAction = () =>
            {
                _isCancelDialog = false;
                
                SoundManager.Instance.PlaySoundByName("window_close");
                
                PanelManager.Back();
            },

            // если выбрали ДА
            YesAction = () =>
            {
                _isCancelDialog = false;
                
                PanelManager.Back();

                if (QueueData == null || Data == null)
                {
                    return;
                }

                CancelQueue();
            },

            // если закрыли диалог как угодно
            CloseAction = () =>
            {
                _isCancelDialog = false;
            },
        });
    }

    /// <summary>
    /// Unsubscribes itself on its first call, then plays the cancel sound only for the End
    /// notification.
    /// </summary>
    private void WaitCancelCommandHandler(string message, CommandWaitingType command, int error)
    {
        Server.BasePlugin.Waiting -= WaitCancelCommandHandler;

        if (command != CommandWaitingType.End)
        {
            return;
        }
        
        SoundManager.Instance.PlaySoundByName("action_canceled");
    }

    public override void BoostClick()
    {
        base.BoostClick();

        ShowBuildingSpeedup();
    }

    public override void FreeBoostClick()
    {
        base.FreeBoostClick();

        // Sends nothing when the entry refuses free acceleration; otherwise build jobs complete by
        // queue key and demolitions by destroy key.
        if (QueueData == null || QueueData.FreeAccelerateDisabled())
        {
            return;
        }

        if (_isUpgrade)
        {
            CoreBase.Server.Building.Complete(Data.CityId, QueueData.QueueKey);
        }
        else
        {
            CoreBase.Server.Building.DestroyComplete(Data.CityId, QueueData.DestroyKey);
        }
    }

    /// <summary>
    /// Help exists only for a non-alliance build job, and only while the user has no construct help
    /// request for that queue key in that city.
    /// </summary>
    public override bool IsHelpAvailable
    {
        get
        {
            if (!_isUpgrade || QueueData == null || CoreBase.Game.User == null || QueueData.IsAllianceBuilding)
            {
                return false;
            }

            return !CoreBase.Game.User.ContainsUserHelpRequest(HelpType.Construct, QueueData.QueueKey, QueueData.CityId);
        }
    }

    public override void HelpClick()
    {
        SoundManager.Instance.PlaySoundByName("help_button");
        CoreBase.Server.Alliance.RequestConstructHelp(QueueData.CityId, QueueData.QueueKey);
    }

    #endregion

    #region virtual methods
    
    /// <summary>
    /// Cancels by queue key for build jobs and by destroy key for demolitions; subclasses can
    /// override it to send another request.
    /// </summary>
    protected virtual void CancelQueue()
    {
        if (_isUpgrade)
        {
            CoreBase.Server.Building.Cancel(Data.CityId, QueueData.QueueKey);
        }
        else
        {
            CoreBase.Server.Building.DestroyCancel(Data.CityId, QueueData.DestroyKey);
        }
    }

    /// <summary>
    /// Passes the queue key with false for build jobs and the destroy key with true for
    /// demolitions.
    /// </summary>
    protected virtual void ShowBuildingSpeedup()
    {
        if (_isUpgrade)
        {
            PanelManager.ShowBuildingSpeedup(Data.CityId, QueueData.QueueKey, false);
        }
        else
        {
            PanelManager.ShowBuildingSpeedup(Data.CityId, QueueData.DestroyKey, true);
        }
    }
    
    #endregion
}
