namespace Veltelix
{
	public class DeleteBuidingContainer : global::DeleteBuidingContainer
	{
		/// <summary>The dialog's width; the height follows the content.</summary>
		public DeleteBuidingContainer() : base(new Point(566, 0))
		{
		}
	}
}
