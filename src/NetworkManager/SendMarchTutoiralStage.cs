/*
 * Guides the player through quest 974: from the quest list to the world map, then to a demo
 * location, and then to sending an attack march there. It then reacts to march queue updates until
 * the march turns back. Each step is a handler that first unsubscribes itself from a
 * TutorialManager, ViewSwitcher, KingdomView_v2 or server event and then subscribes the next step,
 * so the chain only moves on when the expected panel opens or closes or the view changes. The
 * overlays are the shared screens of TutorialScreenManager. Their fake and additional actions run
 * in place of the real button presses. _currentMarchDirection keeps the direction seen in the
 * latest queue event for the handlers that check it, and Finish ends the stage either at the
 * reward step or after the final dialog.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

namespace NetworkManager
{
    /// <summary>
    /// послать марш на атаку
    /// </summary>
    public class SendMarchTutoiralStage : TutorialStage
    {
        /// <summary>
        /// Direction of the march from the most recent march queue event, overwritten on every
        /// event whose march is found.
        /// </summary>
        private MarchDirection _currentMarchDirection;
        private ResourceItem _item;

        public SendMarchTutoiralStage() { }

        /// <summary>
        /// Besides identifying the quest, this id is passed to FocusOnQuestListItem to pick this
        /// quest's row in the quest list.
        /// </summary>
        public override int QuestId
        {
            get { return 974; }
        }

        /// <summary>
        /// The task counts as in progress as soon as the current city has any march at all,
        /// whatever its type or target.
        /// </summary>
        public override bool IsTaskInProgress
        {
            get { return CoreBase.Game.User.CurrentCity.March.Count > 0; }
        }

        /// <summary>
        /// If the quest list is already open, the dialog starts on that panel at once. Otherwise
        /// the quest button is highlighted and the dialog waits for the next panel to open. In both
        /// cases the march queue handler is subscribed, so the later steps run when the march
        /// appears.
        /// </summary>
        public override void StartTaskSteps()
        {
            base.StartTaskSteps();

            if (PanelManager.Instance.ActivePanel is QuestListPanel)
                SendMarchQuestDialog(PanelManager.Instance.ActivePanel);
            else
            {
                TutorialHelper.FocusOnQuestButton();
                // SendMarchQuestDialog receives whichever panel opens next and removes itself
                // first, so it runs only once.
                TutorialManager.Instance.PanelOpened += SendMarchQuestDialog;
            }

            TutorialManager.Instance.MarchQueueChanged += MarchQueueChangedHandler;
        }

        /// <summary>
        /// When resuming with a march already in the city, the guidance steps are skipped and only
        /// march queue changes are followed.
        /// </summary>
        public override void StartTaskInProgressSteps()
        {
            base.StartTaskInProgressSteps();

            TutorialManager.Instance.MarchQueueChanged += MarchQueueChangedHandler;
        }

        /// <summary>
        /// The reward step ends the stage at once, without any further overlay.
        /// </summary>
        public override void StartRewardSteps()
        {
            base.StartRewardSteps();
           
            Finish();
        }

        /// <summary>
        /// Shows the opening dialog. Its continue button highlights this quest's row in the given
        /// panel, and the next opened panel is handed to FocusOnStartQuestButton.
        /// </summary>
        private void SendMarchQuestDialog(DynamicControl panel)
        {
            TutorialManager.Instance.PanelOpened -= SendMarchQuestDialog;

            // This is subscribed before the dialog is shown, so the panel opened from the
            // highlighted row is caught.
            TutorialManager.Instance.PanelOpened += FocusOnStartQuestButton;

            TutorialScreenManager.DialogTutorialScreen.Update(
                Language.Tutorial.N9_1AttackToGetResources,
                Language.Common.GoOn,
                () => { TutorialHelper.FocusOnQuestListItem(panel, QuestId); });

            TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
        }

        /// <summary>
        /// Highlights the start button in the opened quest panel. When a panel next closes, the
        /// guidance moves on to the world map button.
        /// </summary>
        private void FocusOnStartQuestButton(DynamicControl panel)
        {
            TutorialManager.Instance.PanelOpened -= FocusOnStartQuestButton;

            TutorialHelper.FocusOnStartQuestButton(panel);
            TutorialManager.Instance.PanelClosed += FocusOnGlobalMapButton;
        }

        private void FocusOnGlobalMapButton(DynamicControl panel)
        {
            TutorialManager.Instance.PanelClosed -= FocusOnGlobalMapButton;

            // The shaded screen covers the gap while the panels close and the map button is
            // measured.
            TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);

            PanelManager.CloseAll();

            // The spotlight's target is the map button itself, but its size and place come from a
            // separate tutorial rect widget. A missing rect object or widget stops the chain
            // through ErrorHandler.
            UIWidget button = Ngui.gui.BottomPanel.CityWorldBtnGameObject.GetComponent<UIWidget>();

            if (Ngui.gui.BottomPanel.TutorialRectMapButtonGameObject == null)
            {
                TutorialHelper.ErrorHandler("no tutorial rect on City World btn");
                return;
            }

            UIWidget rect = Ngui.gui.BottomPanel.TutorialRectMapButtonGameObject.GetComponent<UIWidget>();

            if (rect == null)
            {
                TutorialHelper.ErrorHandler("no widget on tutorial rect on City World btn");
                return;
            }

            // pos is a viewport rect whose z and w are scaled by the screen size below. For
            // example, z = 0.1 on a 1920-pixel-wide screen gives an animation width of 192.
            var pos = TutorialHelper.GetViewportPosFromWidget(rect);
            TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(pos);
            TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(button.gameObject);
            TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);

            Ngui.gui.InputBlockerPanel.AnimationEffectWidth = (int)(UnityEngine.Screen.width * pos.z);
            Ngui.gui.InputBlockerPanel.AnimationEffectHeight = (int)(UnityEngine.Screen.height * pos.w);

            // The chain goes on when the view switches, which happens once the player taps the
            // highlighted map button.
            ViewSwitcher.Instance.Changed += RequestWorldLocations;
        }

        /// <summary>
        /// A one-shot bridge from the view change to setting up the world map tutorial.
        /// </summary>
        private void RequestWorldLocations()
        {
            ViewSwitcher.Instance.Changed -= RequestWorldLocations;

            WorldLocationUpdateHandler();
        }

        /// <summary>
        /// KingdomView_v2 calls this as it shows locations. Every point except the study location
        /// and the current city is ignored. On a match, it explains tapping an object, and after
        /// continue it places a round spotlight at the screen centre (0.5, 0.5, size 0.2 by 0.1)
        /// with no target object.
        /// </summary>
        void PositionChanged(Point p)
        {
            if (p != CoreBase.Game.StudyLocationPoint && p != CoreBase.Game.User.CurrentCity.Point)
                return;
            // Removed after the first matching point, so the dialog is set up only once.
            KingdomView_v2.Instance.TutorialLocationShowed -= PositionChanged;
            TutorialScreenManager.DialogTutorialScreen.Update(
            Language.Tutorial.N9_12TapOnObjectToGetInformation,
            Language.Common.GoOn, () =>
            {
                TutorialScreenManager.SpotRoundBorderScreen.UpdateFakeAction(()=> {
                    // The fake action clears itself before opening the location dialog, so a
                    // second tap does not open it again. The next opened panel is expected to be
                    // that dialog.
                    TutorialScreenManager.SpotRoundBorderScreen.UpdateFakeAction(null);
                    WorldLocationData data = DataHelper.GetLocationData(CoreBase.Game.StudyLocationPoint);
                    PanelManager.ShowWorldLocationDialog(data, CoreBase.Game.StudyLocationPoint);
                    TutorialManager.Instance.PanelOpened += FocusOnAttackButton;
                });
                TutorialScreenManager.SpotRoundBorderScreen.UpdatePosition(new UnityEngine.Vector4(0.5f, 0.5f, 0.2f, 0.1f));
                TutorialScreenManager.SpotRoundBorderScreen.UpdateTargetGameObject(null);
                TutorialScreenManager.Show(TutorialScreenManager.SpotRoundBorderScreen);

            });

            TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
        }     

        /// <summary>
        /// Switches the GUI to the world, asks the kingdom manager for the demo location, and
        /// shades the screen while KingdomView_v2 shows the tutorial path between the city and the
        /// study point.
        /// </summary>
        private void WorldLocationUpdateHandler()
        {
            CoreBase.GuiManager.ChangeLocation(GUILocationType.World);
            CoreBase.Game.KingdomManager.RequestDemoLocation();

            TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);

            // It is subscribed before ShowLocationTutorial is called, so an event raised during
            // that call still reaches PositionChanged.
            KingdomView_v2.Instance.TutorialLocationShowed += PositionChanged;
            if(CoreBase.Game.StudyLocationPoint != null)
            KingdomView_v2.Instance.ShowLocationTutorial(CoreBase.Game.User.CurrentCity.Point, CoreBase.Game.StudyLocationPoint);
            else
            KingdomView_v2.Instance.ShowLocationTutorial(CoreBase.Game.StudyLocationPoint, CoreBase.Game.User.CurrentCity.Point);
        }

        /// <summary>
        /// Points the spotlight at the attack button of the world location dialog. The button is
        /// found by walking the child tree from the spacer to the background and then to the grab
        /// button block. The shading shown first stays up if any lookup stops the chain.
        /// </summary>
        private void FocusOnAttackButton(DynamicControl panel)
        {
            TutorialManager.Instance.PanelOpened -= FocusOnAttackButton;

            TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);

            WorldLocationDialog locationDialog = panel as WorldLocationDialog;
            if (locationDialog == null)
            {
                TutorialHelper.ErrorHandler("panel is not world location dialog");
                return;
            }

            SpacingControl spacer = locationDialog.FindChild<SpacingControl>();
            WorldBackgroundControl bg = spacer.FindChild<WorldBackgroundControl>();
            WorldGrabButtonBlock block = bg.FindChild<WorldGrabButtonBlock>();

            if (block == null ||
               block.ButtonGameObject == null)
            {
                TutorialHelper.ErrorHandler("no attack button in world location dialog");
                return;
            }

            UIWidget button = block.ButtonGameObject.GetComponent<UIWidget>();

            if (button == null)
            {
                TutorialHelper.ErrorHandler("no UIWidget on attack button in world location dialog");
                return;
            }

            var pos = TutorialHelper.GetViewportPosFromWidget(button);

            TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(pos);
            TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(button.gameObject);
            TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);

            // Tapping the highlighted attack button opens the send units panel, which
            // ShowAttackDialog handles.
            TutorialManager.Instance.PanelOpened += ShowAttackDialog;
        }

        /// <summary>
        /// Selects every unit row and records its unit id and count, then explains choosing
        /// warriors. After continue, a rect spotlight sits over the send button. Its fake action
        /// sends a tutorial attack march through the server with the recorded units, instead of the
        /// panel's own send.
        /// </summary>
        private void ShowAttackDialog(DynamicControl panel)
        {
            TutorialManager.Instance.PanelOpened -= ShowAttackDialog;

            TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);

            WorldSendUnitsPanel sendUnitsPanel = panel as WorldSendUnitsPanel;
            if (sendUnitsPanel == null)
            {
                TutorialHelper.ErrorHandler("panel is not world send Units panel");
                return;
            }
            BackgroundControl bg = sendUnitsPanel.FindChild<BackgroundControl>();
            Scroll scroller = bg.FindChild<Scroll>();
            // Maps unit id to the count read from each row after ChooseAll. Children that are not
            // WorldSendUnitItem are skipped, and a repeated id keeps the last row's count.
            Dictionary<UnitId, int> units = new Dictionary<UnitId, int>();
            for (int i = 0; i < scroller.ChildCount; i++)
            {
                WorldSendUnitItem item = scroller.GetChild(i) as WorldSendUnitItem;
                if (item == null) continue;

                item.ChooseAll();
                units[item.Unit.Id] = item.Unit.Count;
            }
            WorldSendBlock block = bg.FindChild<WorldSendBlock>();
            if (block == null ||
                block.SendButtonGameObject == null)
            {
                TutorialHelper.ErrorHandler("no send button in world location dialog");
                return;
            }

            UIWidget button = block.SendButtonGameObject.GetComponent<UIWidget>();

            var pos = TutorialHelper.GetViewportPosFromWidget(button);

            TutorialScreenManager.DialogTutorialScreen.Update(
                Language.Tutorial.N9_21ChooseWarriorsAndSendAttack,
                Language.Common.GoOn,
                () =>
                {                    

                    // The fake action clears itself first, so the march is sent only once per tap
                    // sequence.
                    TutorialScreenManager.SpotRectBorderScreen.UpdateFakeAction(() =>
                    {
                        TutorialScreenManager.SpotRectBorderScreen.UpdateFakeAction(null);

                        CoreBase.Server.March.TutorialSend(sendUnitsPanel.Data.CityId,
                            MarchType.Attack,
                            sendUnitsPanel.Data.WorldLocation.Data.Point,
                            units,
                            true);

                        // Watches the server's waiting events so that an error from the tutorial
                        // send is reported.
                        Server.BasePlugin.Waiting += WaitSendHandler;
                        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
                        PanelManager.CloseAll();
                    });
                    
                    TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(pos);
                    // No target object is set here, unlike the attack button step; the send is
                    // done by the fake action above.
                    TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(null);
                    TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);
                });

            TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
        }


        /// <summary>
        /// OpenScreen events are ignored and keep the handler subscribed. The first event of any
        /// other type unsubscribes it, and only Error is reported.
        /// </summary>
        private void WaitSendHandler(string cmd, CommandWaitingType type, int error)
        {
            if (type == CommandWaitingType.OpenScreen)
                return;

            Server.BasePlugin.Waiting -= WaitSendHandler;

            if (type == CommandWaitingType.Error)
                TutorialHelper.ErrorHandler("error while sending tutorial march");
        }

        /// <summary>
        /// Looks up the march named by the first key in list, so list must not be empty. An unknown
        /// march leaves everything unchanged. A found march re-centres the map on the study
        /// location and stores its direction. Add starts tracking and the speed-up dialog, and
        /// Remove stops listening.
        /// </summary>
        private void MarchQueueChangedHandler(UpdateTypes type, int cityId, List<string> list)
        {
            MarchData data = DataHelper.GetMarchData(cityId, list[0]);

            if (data == null)
                return;

            KingdomView_v2.ShowLocation(CoreBase.Game.StudyLocationPoint);

            _currentMarchDirection = data.Direction;

            switch (type)
            {
                case UpdateTypes.Add:
                    // The search runs five frames later, so it sees the march views that exist at
                    // that time, not the ones present now.
                    Helper.WaitFrame(5, () =>
                    {
                        var marchViews = KingdomView_v2.Instance.MarchesContainer.GetComponentsInChildren<MarchView>();

                        foreach (var marchView in marchViews)
                        {
                            if (marchView.marchData.IsMyMarch && marchView.marchData.EndPoint == CoreBase.Game.StudyLocationPoint)
                            {
                                // Only the first own march heading to the study location is
                                // tracked.
                                marchView.Tracking = true;
                                break;
                            }
                        }
                    });

                    StartSpeedUpTutorialChain();
                    break;
                case UpdateTypes.Update:
                    if (_currentMarchDirection == MarchDirection.ToUser)
                        StartMiningTutorialChain();
                    // Once the march is moving back to the user, listening stops and the closing
                    // dialog is shown.
                    if (_currentMarchDirection == MarchDirection.BackToUser)
                    {
                        TutorialManager.Instance.MarchQueueChanged -= MarchQueueChangedHandler;
                        ShowFinalDialog();
                    }
                    break;
                case UpdateTypes.Remove:
                    TutorialManager.Instance.MarchQueueChanged -= MarchQueueChangedHandler;
                    break;
                
            }            
            
        }

        /// <summary>
        /// Tells the player to watch the army move. Continuing calls ShowSpeedUpDialog.
        /// </summary>
        private void StartSpeedUpTutorialChain()
        {            
            TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.N9_27WatchYourArmyMoveOnMap,
                                                              Language.Common.GoOn, ShowSpeedUpDialog);

            TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
        }

        private void ShowSpeedUpDialog()
        {
            // This screen is built with shading off and the blocker on.
            TutorialScreenManager.Show(TutorialScreenManager.TransparentSolidBlockedScreen);
        }

        private void FocusOnSpeedUpButtonInProgressWidget()
        {
            TutorialHelper.FocusOnMarchBoostInProgressWidget();
            TutorialManager.Instance.PanelOpened += FocusOnBoostApplyButton;
        }

        private void FocusOnBoostApplyButton(DynamicControl panel)
        {
            TutorialManager.Instance.PanelOpened -= FocusOnBoostApplyButton;

            if (_currentMarchDirection != MarchDirection.ToCity)
                return;

            MarchSpeedupPanel speedupPanel = panel as MarchSpeedupPanel;
            if (speedupPanel == null)
            {
                TutorialHelper.ErrorHandler("panel is not march speedup panel");
                return;
            }

            Ngui.gui.InputBlockerPanel.FakeAction = null;
            Ngui.gui.InputBlockerPanel.AdditionalAction = null;

            BackgroundControl bg = speedupPanel.FindChild<BackgroundControl>();
            Scroll scroller = bg.FindChild<Scroll>();

            List<ResourceItem> items = scroller.GetChilds<ResourceItem>();
            int fraction = 0;
            int total = 0;
            foreach (var item in items)
            {
                total++;
                if (_item == null && item.Count > 0)
                {
                    _item = item;
                    fraction = total;
                }
            }

            float pos = (float)fraction / total;

            scroller.ScrollPositionChanged += ScrollPositionChangedHandler;
            scroller.ResetPosition(new UnityEngine.Vector2(0, pos));
        }

        private void ScrollPositionChangedHandler(bool byUser, ListBox listBox)
        {
            Scroll scroller = listBox as Scroll;

            scroller.ScrollPositionChanged -= ScrollPositionChangedHandler;


            if (_item.UseButtonGameObject == null)
                return;
            UIWidget button = _item.UseButtonGameObject.GetComponent<UIWidget>();
            if (button == null)
                return;

            _item = null;

            var pos = TutorialHelper.GetViewportPosFromWidget(button);

            TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(pos);
            TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(button.gameObject);
            TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(() =>
            {
                TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(null);
                PanelManager.CloseAll();
                TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
            });
            TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);
        }

        private void StartMiningTutorialChain()
        { }

        private void FocusOnWithdrawButton(DynamicControl panel)
        {
            TutorialManager.Instance.PanelOpened -= FocusOnWithdrawButton;

            if (_currentMarchDirection != MarchDirection.ToUser)
                return;

            Ngui.gui.InputBlockerPanel.TargetObject = null;
            Ngui.gui.InputBlockerPanel.FakeAction = null;
            Ngui.gui.InputBlockerPanel.AdditionalAction = null;

            WorldLocationDialog locationDialog = panel as WorldLocationDialog;
            if (locationDialog == null)
            {
                TutorialHelper.ErrorHandler("panel is not world location dialog");
                return;
            }

            WorldBackgroundControl bg = locationDialog.FindChild<WorldBackgroundControl>();

            WorldGrabButtonBlock block = bg.FindChild<WorldGrabButtonBlock>();

            if (block == null ||
               block.ButtonGameObject == null)
            {
                TutorialHelper.ErrorHandler("no attack button in world location dialog");
                return;
            }

            UIWidget button = block.ButtonGameObject.GetComponent<UIWidget>();

            if (button == null)
            {
                TutorialHelper.ErrorHandler("no UIWidget on attack button in world location dialog");
                return;
            }

            var pos = TutorialHelper.GetViewportPosFromWidget(button);

            TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(pos);
            TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(button.gameObject);

            WorldLocationData data = locationDialog.Data.WorldLocation;
            MarchData march = DataHelper.GetMarchByPoint(data.Data.Point, locationDialog.Data.CityId, MarchDirection.BackToCity);

            TutorialScreenManager.SpotRectBorderScreen.UpdateFakeAction(() =>
            {
                TutorialScreenManager.SpotRectBorderScreen.UpdateFakeAction(null);
                PanelManager.CloseAll();
                CoreBase.Server.March.Return(locationDialog.Data.CityId, march.TimerKey);
            });

            TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);
        }


        /// <summary>
        /// Closes all panels and shows the last message. Its continue button shades the screen,
        /// removes the demo location requested earlier, and finishes the stage.
        /// </summary>
        private void ShowFinalDialog()
        {
            PanelManager.CloseAll();

            TutorialScreenManager.DialogTutorialScreen.Update(
                Language.Tutorial.N9_46ResourcesWillBeAddedAfterReturnOfYourArmy,
                Language.Common.GoOn,
                () =>
                {
                    TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
                    CoreBase.Game.KingdomManager.RemoveDemoLocation();
                    Finish();
                });

            TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
        }
    }
}
