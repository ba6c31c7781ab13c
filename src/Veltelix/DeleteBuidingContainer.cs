namespace Veltelix
{
	public class DeleteBuidingContainer : global::DeleteBuidingContainer
	{
		/// <summary>The dialog's width; the height follows the content.</summary>
		public DeleteBuidingContainer() : base(new Point(566, 0))
		{
		}

		/// <summary>The removal's one way: the torch block, to apply a torch held or buy one.</summary>
		protected override void CreateControls()
		{
			base.CreateControls();
			AddChild(new DeleteBuildingDestroyBlock());
		}
	}
}
