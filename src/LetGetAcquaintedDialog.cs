/// <summary>
/// Shows the acquaintance dialog. On creation it reports game step 3 to the server and adds a
/// caption with its close button hidden. It then adds content through the virtual AddContent, which
/// by default resolves LetGetAcquaintedContent from the IoC container.
/// </summary>
public class LetGetAcquaintedDialog : DynamicDialog
    {
        protected DialogCaptionControl caption;

        public LetGetAcquaintedDialog()
            : base("EmptyDialogWithShading", new Point(572, 860, 0))
        {
        }

        protected override void CreateControls()
        {
            base.CreateControls();
            CoreBase.Server.Game.SendGameStep(3);
            caption = new DialogCaptionControl(Language.AcquaintanceWithPlayer_Dialog.Win_Name)
                      {
                          CloseButtonVisible = false
                      };
            AddChild(caption);
            AddContent();
        }

        protected virtual void AddContent()
        {
            AddChild(IoCSetup.Resolve<LetGetAcquaintedContent>());
        }
    }
