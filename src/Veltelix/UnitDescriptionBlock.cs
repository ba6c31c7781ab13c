/*
 * Shows the selected unit's description in the barrack: its skin sprite, tier, name and a rendered
 * description image. The image is chosen in UpdateFlag. UpdateFlag runs once after controls are
 * created and again whenever the new-hero-level WideVisible property changes, and Clean removes
 * that subscription. The block's height follows the screen height and shrinks below the full image
 * height on short screens.
 */
using Data;
using UnityEngine;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using ResourceController = NGUI.Meshing.ResourceController;

namespace Veltelix
{
    public class UnitDescriptionBlock : global::UnitDescriptionBlock
    {
        /// <summary>
        /// These play the same roles as in the training icon block, but with a different training
        /// panel height and top panel height.
        /// </summary>
        private const int FullImageHeight = 445;
        private const int TrainPanelHeight = 353;
        private const int TopPanelHeight = 214;

        private readonly Property<Sprite> _privateUnitSpriteProperty = new Property<Sprite>();
        private readonly Property<string> _privateTierProperty = new Property<string>();
        private readonly Property<string> _privateAdditionalInfoUnitNameProperty = new Property<string>();
        
        public Property<Sprite> UnitSpriteProperty
        {
            get { return _privateUnitSpriteProperty; }
        }

        public Sprite UnitSprite
        {
            get { return UnitSpriteProperty.GetValue(); }
            set { UnitSpriteProperty.SetValue(value); }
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
            // Example: a screen 1280 panel units tall, minus 214, gives a scroll height of 1066.
            return (int)(Screen.height / PanelManager.Instance.Scale) - TopPanelHeight;
        }

        public override Point PreferableSize
        {
            get
            {
                // The width is the raw screen width. The height is 445 when the scroll height is
                // above 798, and otherwise the scroll height minus 353. 798 is 445 plus 353, so
                // both branches give 445 at the boundary. Example: 1066 gives 445, and 700 gives
                // 347.
                return new Point(Screen.width,
                    GetScrollHeight() - 798 > 0 ? FullImageHeight : (GetScrollHeight() - TrainPanelHeight));
            }
        }

        protected override void SetDescriptionImage(DictionaryInfo.Unit unit)
        {
            // The sprite is the skin DataHelper.GetUnitSkin returns for this unit with argument 0.
            SetImage(UnitSpriteProperty, DataHelper.GetUnitSkin(unit, 0));
        }

        protected override void CreateControls()
        {
            base.CreateControls();
            // Subscribes so the image is refreshed on each change. Clean must unsubscribe, or the
            // event keeps a reference to this block and keeps calling it after the block is gone.
            Ngui.gui.NewHeroLevel.WideVisibleProperty.OnChange += UpdateFlag;
            UpdateFlag();
        }

        public override void Clean()
        {
            base.Clean();
            Ngui.gui.NewHeroLevel.WideVisibleProperty.OnChange -= UpdateFlag;
        }

        protected void UpdateFlag()
        {
            // The current image is hidden first, so each early return below leaves no image shown.
            GUIObjectRenderer.Hide();
            var unitId = this.Data.Get<UnitId>("unitId");

            if (unitId == UnitId.NONE)
                return;

            DictionaryInfo.Unit unit;
            // TryGetValue lets an id missing from the dictionary return quietly instead of
            // throwing.
            if (!CoreBase.Game.Dictionary.Units.TryGetValue(unitId, out unit))
                return;

            // Tier text changes only for real tiers.
            if (unit.Tier != UnitTier.None)
                Tier = ((int)unit.Tier).ToString();

            AdditionalInfoUnitName = (string)Language.Units.Name[(int)unitId];

            if (unit.Type == UnitType.Scout)
            {
                // The full image is used only with OpenGL 3 support and IsLock false; otherwise
                // the Low variant is shown. A locked unit, for example, always gets the Low image.
                GUIObjectRenderer.ShowObject(CoreBase.Params.SupportOpenGL3 && !IsLock
                    ? GUIObjectType.BarrackDescriptionImageScout
                    : GUIObjectType.BarrackDescriptionImageScoutLow);
            }
            else
            {
                switch (unit.Tier)
                {
                case UnitTier.Unit1:
                    GUIObjectRenderer.ShowObject(CoreBase.Params.SupportOpenGL3 && !IsLock
                        ? GUIObjectType.BarrackDescriptionImage1
                        : GUIObjectType.BarrackDescriptionImage1Low);
                    break;
                case UnitTier.Unit2:
                    GUIObjectRenderer.ShowObject(CoreBase.Params.SupportOpenGL3 && !IsLock
                        ? GUIObjectType.BarrackDescriptionImage2
                        : GUIObjectType.BarrackDescriptionImage2Low);
                    break;
                case UnitTier.Unit3:
                    GUIObjectRenderer.ShowObject(CoreBase.Params.SupportOpenGL3 && !IsLock
                        ? GUIObjectType.BarrackDescriptionImage3
                        : GUIObjectType.BarrackDescriptionImage3Low);
                    break;
                case UnitTier.Unit4:
                    GUIObjectRenderer.ShowObject(CoreBase.Params.SupportOpenGL3 && !IsLock
                        ? GUIObjectType.BarrackDescriptionImage4
                        : GUIObjectType.BarrackDescriptionImage4Low);
                    break;
                }
            }
        }
    }
}
