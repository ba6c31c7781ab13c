/*
 * Shows a queued unit in the barrack training panel: its tier, its name, how many the player has
 * in and out of the city, and a description image drawn through GUIObjectRenderer. UnitsUpdated
 * drives all of this, and FlagUpdate lets other controls trigger it. CreateControls sizes the
 * block from the screen height before the base builds it. OpenFullScreenImage opens the
 * full-screen view for the same unit.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using ResourceController = NGUI.Meshing.ResourceController;

namespace Veltelix
{
    public class BarrackTrainingUnitIconBlock : global::BarrackTrainingUnitIconBlock
    {
        /// <summary>
        /// Layout heights in panel units: the full image height, the space left for the training
        /// panel, and the top panel height that is subtracted from the screen height.
        /// </summary>
        private const int FullImageHeight = 445;
        private const int TrainPanelHeight = 238;
        private const int TopPanelHeight = 346;

        private readonly Property<string> _privateAdditionalInfoCaptionProperty = new Property<string>();
        private readonly Property<string> _privateAdditionalInfoValueProperty = new Property<string>();
        private readonly Property<string> _privateTierProperty = new Property<string>();
        private readonly Property<string> _privateAdditionalInfoUnitNameProperty = new Property<string>();

        public BarrackTrainingUnitIconBlock() : base("BuildingsPanel/Barrack/Train/BarrackUnitTrainIconBlock")
        {
        }

        public Property<string> AdditionalInfoCaptionProperty
        {
            get { return _privateAdditionalInfoCaptionProperty; }
        }

        public string AdditionalInfoCaption
        {
            get { return AdditionalInfoCaptionProperty.GetValue(); }
            set { AdditionalInfoCaptionProperty.SetValue(value); }
        }

        public Property<string> AdditionalInfoValueProperty
        {
            get { return _privateAdditionalInfoValueProperty; }
        }

        public string AdditionalInfoValue
        {
            get { return AdditionalInfoValueProperty.GetValue(); }
            set { AdditionalInfoValueProperty.SetValue(value); }
        }

        public Property<string> TierProperty
        {
            get { return _privateTierProperty; }
        }

        public string Tier
        {
            get { return TierProperty.GetValue(); }
            set { TierProperty.SetValue(value); }
        }

        public Property<string> AdditionalInfoUnitNameProperty
        {
            get { return _privateAdditionalInfoUnitNameProperty; }
        }

        public string AdditionalInfoUnitName
        {
            get { return AdditionalInfoUnitNameProperty.GetValue(); }
            set { AdditionalInfoUnitNameProperty.SetValue(value); }
        }
        private int GetScrollHeight()
        {
            // Screen pixels are divided by the panel scale to get panel units, and then the top
            // panel height is removed. Example: 1536 px at scale 1.2 gives 1280, and 1280 minus
            // 346 is 934.
            return (int)(Screen.height / PanelManager.Instance.Scale) - TopPanelHeight;
        }
        /// <summary>
        /// Public entry point for a refresh, called by BarrackTrainContent when its visibility
        /// changes.
        /// </summary>
        public void FlagUpdate()
        {
            UnitsUpdated();
        }

        protected override void UnitsUpdated()
        {
            base.UnitsUpdated();

            // Without data there is no city id to read, so nothing after the base update runs.
            if (this.Data == null)
                return;

            var city = CoreBase.Game.User.GetCity(this.Data.CityId);
            // The block is hidden whenever the city's training queue is empty. The rest of the
            // method runs only while something is queued.
            Visible = !(city.UnitsQueue.Count == 0);

            if (Visible == false)
                return;

            if (_queueData == null)
                return;
            // Tier text is set only for real tiers; for UnitTier.None, the earlier Tier value
            // stays.
            if (_queueData.Unit.Tier != UnitTier.None)
                Tier = ((int) _queueData.Unit.Tier).ToString();
            AdditionalInfoUnitName = (string) Language.Units.Name[(int) _queueData.Unit.Id];
            var unit = DataHelper.GetUnitById(_queueData.Unit.Id, this.Data.CityId);
            // The owned count is the in-city count (zero if no unit record is found) plus the
            // units outside the city.
            int count = unit != null ? unit.Count : 0;
            count += DataHelper.GetOutOfCityUnitCount(_queueData.Unit.Id, this.Data.CityId);
            AdditionalInfoCaption = Language.Items_Store_Dialog.PlayerHas;
            AdditionalInfoValue = Helper.FormatNumberWithSeparator(count);
            // The text fields are filled even for an inactive object, but the rendered image is
            // switched only when the GameObject is active in the hierarchy.
            if (Instance.activeInHierarchy == false)
                return;
            // Hides the current image before choosing a new one. If no case below matches, no
            // image is shown.
            GUIObjectRenderer.Hide();
            // Scouts use one image whatever their tier, and other units pick an image by tier. The
            // Low variant is used when OpenGL 3 is not supported.
            if (_queueData.Unit.Type == UnitType.Scout)
            {
                GUIObjectRenderer.ShowObject(CoreBase.Params.SupportOpenGL3
                    ? GUIObjectType.BarrackDescriptionImageScout
                    : GUIObjectType.BarrackDescriptionImageScoutLow);
            }
            else
            {
                switch (_queueData.Unit.Tier)
                {
                    case UnitTier.Unit1:
                        GUIObjectRenderer.ShowObject(CoreBase.Params.SupportOpenGL3
                            ? GUIObjectType.BarrackDescriptionImage1
                            : GUIObjectType.BarrackDescriptionImage1Low);
                        break;
                    case UnitTier.Unit2:
                        GUIObjectRenderer.ShowObject(CoreBase.Params.SupportOpenGL3
                            ? GUIObjectType.BarrackDescriptionImage2
                            : GUIObjectType.BarrackDescriptionImage2Low);
                        break;
                    case UnitTier.Unit3:
                        GUIObjectRenderer.ShowObject(CoreBase.Params.SupportOpenGL3
                            ? GUIObjectType.BarrackDescriptionImage3
                            : GUIObjectType.BarrackDescriptionImage3Low);
                        break;
                    case UnitTier.Unit4:
                        GUIObjectRenderer.ShowObject(CoreBase.Params.SupportOpenGL3
                            ? GUIObjectType.BarrackDescriptionImage4
                            : GUIObjectType.BarrackDescriptionImage4Low);
                        break;
                }
            }
        }

        protected override void CreateControls()
        {
            // If the scroll height is above 683, the height is the full 445; otherwise it is the
            // scroll height minus 238. 683 is 445 plus 238, so both branches meet at 445. Example:
            // 934 gives 445, and 600 gives 362. The height is set before base.CreateControls runs.
            _preferableSizeController.Height.Const = GetScrollHeight() - 683 > 0 ? FullImageHeight : (GetScrollHeight() - TrainPanelHeight);
            base.CreateControls();
        }

        /// <summary>
        /// Opens the full-screen image for the queued unit in this block's city.
        /// </summary>
        public void OpenFullScreenImage()
        {
            var unitId = _queueData.Unit.Id;
            PanelManager.OpenFullScreenImagePanel(this.Data.CityId, unitId, 0);
        }
    }
}
