/*
 * A fixed-size 152 by 206 placeholder for one material tile that keeps the tile data and builds
 * the heavier MaterialTile child only when Create is called, dropping it again in Remove. Updates,
 * count changes and highlight are forwarded while the child exists, and its clicks are relayed
 * through OnClickEvent.
 */
using Braredex.Vikings.Server.API.Dictionary;
public class MaterialTileContent : DynamicControl
{
	public delegate void OnClick(int materialId, MaterialClassType classType, int count);

	public int MaterialId;

	public MaterialClassType ClassType;

	private string _name;

	private int _count;

	private MaterialTile _item;

	public MaterialTileContent.OnClick OnClickEvent;

	public override Point PreferableSize
	{
		get
		{
			return new Point(152, 206, 0);
		}
	}

	public MaterialTileContent(MaterialClassType classType, int materialId, string name, int count) : base(null)
	{
		this.MaterialId = materialId;
		this.ClassType = classType;
		this._name = name;
		this._count = count;
	}

	/// <summary>
	/// The fields are kept so that a later Create shows the new data even while no tile exists.
	/// </summary>
	public void UpdateTile(MaterialClassType classType, int materialId, string name, int count)
	{
		this.MaterialId = materialId;
		this.ClassType = classType;
		this._name = name;
		this._count = count;
		if (this._item != null)
		{
			this._item.UpdateTile(classType, materialId, name, count);
		}
	}

	public void Create()
	{
		if (this._item != null)
		{
			return;
		}
		this._item = IoCSetup.Resolve<MaterialTile>(new object[]
		{
			this.ClassType,
			this.MaterialId,
			this._name,
			this._count
		});
		this._item.OnClickEvent += new MaterialTile.OnClick(this.OnClickHandler);
		base.AddChild<MaterialTile>(this._item, -1);
	}

	public void SetCount(int count)
	{
		this._count = count;
		if (this._item != null)
		{
			this._item.SetCount(count);
		}
	}

	/// <summary>
	/// Highlight isn't stored, so a tile built later by Create starts without it.
	/// </summary>
	public void Highlight(bool highlight)
	{
		if (this._item != null)
		{
			this._item.Highlight = highlight;
		}
	}

	private void OnClickHandler(int id, MaterialClassType classType, int count)
	{
		this.OnClickEvent(id, classType, count);
	}

	public void Remove()
	{
		if (this._item == null)
		{
			return;
		}
		// Unsubscribing before cleaning keeps the dropped tile from calling back into this
		// control.
		this._item.OnClickEvent -= new MaterialTile.OnClick(this.OnClickHandler);
		base.RemoveChild(this._item);
		this._item.Clean();
		this._item = null;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		this.UIWidget.pivot = global::UIWidget.Pivot.Center;
	}
}
