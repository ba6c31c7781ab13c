/*
 * Hosts a MassMaterailCombinationBlock in a modal dialog. It reads the material id, class type and
 * callback from the dialog Data under the three key constants, then builds the block under a
 * caption, between top and bottom spacers inside a modal background.
 */
using Braredex.Vikings.Server.API.Dictionary;
public class MassMaterailCombinationDialog : CompactDialog
    {
        /// <summary>
        /// Whoever opens this dialog must store the values in Data under these exact keys.
        /// </summary>
        public const string MaterailIdKey = "materialId";
        public const string ClassTypeKey = "classType";
        public const string CallbackKey = "callback";

        protected DynamicControl Bg;

        public MassMaterailCombinationDialog() : base("EmptyDialogWithShading")
        {
        }

        protected override void CreateControls()
        {
            base.CreateControls();
            AddCompactControl(
                AddChild(new DialogCaptionControl(Language.Forge_Dialog.Combining)));
            // The spacers and the block become children of Bg; Bg itself is not passed to
            // AddCompactControl.
            Bg = AddChild(new ModalBackground());
            AddTopSpacing();
            // The Get types must match the types stored in Data: int, MaterialClassType and
            // ParameterHandler<int>.
            AddCompactControl(
                Bg.AddChild(IoCSetup.Resolve<MassMaterailCombinationBlock>(Data.Get<int>(MaterailIdKey),
                                                                         Data.Get<MaterialClassType>(ClassTypeKey),
                                                                         Data.Get<ParameterHandler<int>>(CallbackKey))));
            AddBottomSpacing();
        }

        /// <summary>
        /// Virtual so subclasses can change the spacer sizes, 35 at the top and 30 at the bottom.
        /// </summary>
        protected virtual void AddTopSpacing()
        {
            AddCompactControl(Bg.AddChild(new VBorderSpacingControl(35)));
        }

        protected virtual void AddBottomSpacing()
        {
            AddCompactControl(Bg.AddChild(new VBorderSpacingControl(30)));
        }
    }
