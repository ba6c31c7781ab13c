/*
 * Shows the user's owned materials as a vertical scroll of rows, one tile per material and class,
 * sorted by count, and raises events when a tile is clicked or the list is scrolled.
 * CreateControls stacks top spacing, a container and bottom spacing, subscribes to
 * CraftManager.MaterialChanged and builds the grid, and an empty inventory shows a warning
 * instead. Tiles are kept in _materialTiles in display order, with their row and spacer in side
 * dictionaries, so UpdateMaterials can reuse, retarget or trim them in place. Rows report
 * visibility from the scroll, and only visible rows build their tile controls.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public class MaterialsBlock : VerticalDynamicContent
{
	public delegate void OnClick(int materialId, MaterialClassType classType, int count);

	private Scroll _scroll;

	private DynamicControl _warning;

	protected SpacingControl _topControl;

	protected SpacingControl _bottomControl;

	private SpacingControl _container;

	private HorizontalLayout currentLine;

	/// <summary>
	/// Maps each tile to the row that holds it, used to find the current row when reusing tiles and
	/// to clean a row once its last tile is gone.
	/// </summary>
	private Dictionary<MaterialTileContent, HorizontalLayout> _layouts = new Dictionary<MaterialTileContent, HorizontalLayout>();

	/// <summary>
	/// Maps each tile to the spacer added before it in its row, so both are removed together.
	/// </summary>
	private Dictionary<MaterialTileContent, DynamicControl> _spacings = new Dictionary<MaterialTileContent, DynamicControl>();

	/// <summary>
	/// Tiles in display order, where index i matches the i-th entry of the sorted material list.
	/// </summary>
	private List<MaterialTileContent> _materialTiles = new List<MaterialTileContent>();

	public event MaterialsBlock.OnClick OnMaterialClickEvent;

	public event EmptyHandler OnMaterialsScrollEvent;

	public MaterialsBlock(string prefab = "EmptyControlWithBackground") : base(prefab, 768)
	{
		this._layoutType = LayoutType.Vertical;
	}

	public void ResetMaterials()
	{
		this.RemoveMaterials();
		this.CreateMaterials();
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// Paired with the unsubscribe in Clean, without which the block would keep receiving
		// material changes.
		CoreBase.Game.CraftManager.MaterialChanged += new EmptyHandler(this.UpdateMaterials);
		this.AddUpSpacing();
		this.AddBottomSpacing();
		this._container = new SpacingControl(0, 0);
		base.AddChild<SpacingControl>(this._topControl, -1);
		base.AddChild<SpacingControl>(this._container, -1);
		base.AddChild<SpacingControl>(this._bottomControl, -1);
		this.ResetMaterials();
	}

	protected virtual void AddUpSpacing()
	{
		this._topControl = new VBorderSpacingControl(25);
	}

	protected virtual void AddBottomSpacing()
	{
		this._bottomControl = new VBorderSpacingControl(15);
	}

	/// <summary>
	/// Tiles per row, which derived blocks can override.
	/// </summary>
	protected virtual int GetLineCapacity()
	{
		return 4;
	}

	public override void Clean()
	{
		base.Clean();
		CoreBase.Game.CraftManager.MaterialChanged -= new EmptyHandler(this.UpdateMaterials);
		if (this._scroll != null)
		{
			this._scroll.ItemVisibleChanged -= new Parameter2Handler<DynamicControl, bool>(this.ScrollOnItemVisibleChanged);
		}
	}

	/// <summary>
	/// Only the tile whose id and class both match is highlighted, and all the rest are cleared.
	/// </summary>
	public void HighlightChosenMaterial(int type, MaterialClassType classType, int count)
	{
		if (this._scroll == null)
		{
			return;
		}
		foreach (HorizontalLayout line in this._scroll.GetChilds<HorizontalLayout>())
		{
			foreach (MaterialTileContent tile in line.GetChilds<MaterialTileContent>())
			{
				tile.Highlight(tile.MaterialId == type && tile.ClassType == classType);
			}
		}
	}

	/// <summary>
	/// Refreshes the grid in place, but falls back to a full rebuild when the warning is showing or
	/// the inventory is now empty, since those cases switch between scroll and warning.
	/// </summary>
	private void UpdateMaterials()
	{
		if (this._scroll == null)
		{
			this.ResetMaterials();
			return;
		}
		int lineCapacity = this.GetLineCapacity();
		List<MaterialModel> listOfMaterials = this.GetListOfMaterials();
		if (listOfMaterials.Count == 0)
		{
			this.ResetMaterials();
			return;
		}
		int column = 0;
		// column tracks i modulo the capacity, so new tiles join the row of the last reused tile
		// until it holds lineCapacity tiles. With capacity 4, six old tiles and nine materials,
		// tiles 6 and 7 go into the second row and tile 8 opens a third.
		for (int i = 0; i < listOfMaterials.Count; i++)
		{
			if (column >= lineCapacity)
			{
				column = 0;
			}
			MaterialModel materialModel = listOfMaterials[i];
			if (this._materialTiles.Count > i)
			{
				// The same material and class at this index only needs a new count, and otherwise
				// the tile is retargeted; either way its highlight is cleared.
				if (this._materialTiles[i].MaterialId == materialModel.MaterialId && this._materialTiles[i].ClassType == materialModel.Material)
				{
					this._materialTiles[i].SetCount(materialModel.Count);
				}
				else
				{
					this._materialTiles[i].UpdateTile(materialModel.Material, materialModel.MaterialId, Language.Materials.Name[materialModel.MaterialId].Value, materialModel.Count);
				}
				this._materialTiles[i].Highlight(false);
				this.currentLine = this._layouts[this._materialTiles[i]];
			}
			else
			{
				if (column == 0)
				{
					if (this.currentLine != null)
					{
						// The finished row is laid out before a new one is started.
						this.currentLine.Update();
					}
					this.currentLine = this.CreateLine();
					this._scroll.AddChild<HorizontalLayout>(this.currentLine, -1);
				}
				this.CreateMaterialTile(materialModel);
			}
			column++;
		}
		// Surplus tiles are dropped from the end, which keeps the index match with the list.
		while (this._materialTiles.Count > listOfMaterials.Count)
		{
			this.RemoveLastTile();
		}
		if (this.currentLine != null)
		{
			this.currentLine.Update();
		}
		this._scroll.Update();
		// The container takes the block's own height.
		this._container.PreferableSize.Y = base.PreferableSize.Y;
		this._container.Update();
	}

	/// <summary>
	/// The spacer is added before the tile, so each tile sits to the right of its spacer in the
	/// row.
	/// </summary>
	private void CreateMaterialTile(MaterialModel mPair)
	{
		MaterialTileContent materialTileContent = IoCSetup.Resolve<MaterialTileContent>(new object[]
		{
			mPair.Material,
			mPair.MaterialId,
			Language.Materials.Name[mPair.MaterialId].Value,
			mPair.Count
		});
		materialTileContent.OnClickEvent += new MaterialTileContent.OnClick(this.TileClickHandler);
		this._materialTiles.Add(materialTileContent);
		this._spacings.Add(materialTileContent, this.AddBetweenItemsSpacing(this.currentLine));
		this._layouts.Add(materialTileContent, this.currentLine);
		this.currentLine.AddChild<MaterialTileContent>(materialTileContent, -1);
	}

	private void RemoveLastTile()
	{
		MaterialTileContent materialTileContent = this._materialTiles[this._materialTiles.Count - 1];
		materialTileContent.Clean();
		this._materialTiles.RemoveAt(this._materialTiles.Count - 1);
		DynamicControl control = this._spacings[materialTileContent];
		if (control != null)
		{
			control.Clean();
		}
		this._spacings.Remove(materialTileContent);
		HorizontalLayout horizontalLayout = this._layouts[materialTileContent];
		// The row is cleaned once it reports no tiles left.
		if (horizontalLayout.GetChildsCount<MaterialTileContent>() == 0)
		{
			horizontalLayout.Clean();
		}
		this._layouts.Remove(materialTileContent);
	}

	/// <summary>
	/// Holds one entry per owned class of each material.
	/// </summary>
	private List<MaterialModel> GetListOfMaterials()
	{
		List<MaterialModel> list = new List<MaterialModel>();
		foreach (KeyValuePair<int, Data.MaterialData> materialPair in CoreBase.Game.User.Materials)
		{
			foreach (KeyValuePair<MaterialClassType, int> classPair in materialPair.Value.Classes)
			{
				list.Add(new MaterialModel(materialPair.Key, classPair.Key, classPair.Value));
			}
		}
		list.Sort(new Comparison<MaterialModel>(this.MaterialsCompare));
		return list;
	}

	/// <summary>
	/// Orders by count descending, then material id ascending, then class ascending. For example,
	/// entries (id 5, count 3), (id 2, count 3) and (id 7, count 10) sort as 7, 2, 5.
	/// </summary>
	protected int MaterialsCompare(MaterialModel it1, MaterialModel it2)
	{
		if (it2.Count - it1.Count != 0)
		{
			return it2.Count - it1.Count;
		}
		if (it1.MaterialId - it2.MaterialId != 0)
		{
			return it1.MaterialId - it2.MaterialId;
		}
		return it1.Material - it2.Material;
	}

	private void CreateMaterials()
	{
		int lineCapacity = this.GetLineCapacity();
		int column = 0;
		List<MaterialModel> listOfMaterials = this.GetListOfMaterials();
		if (listOfMaterials.Count == 0)
		{
			// The warning takes the block's full height.
			if (this._warning == null)
			{
				this._warning = new DynamicControl("BuildingsPanel/Blacksmith/NoMaterialsWarning");
			}
			this._container.AddChild<DynamicControl>(this._warning, -1);
			this._warning.PreferableSize.Y = base.PreferableSize.Y;
		}
		else
		{
			this._scroll = new Scroll();
			this._scroll.DisableInvisibleItems = true;
			this._scroll.ItemVisibleChanged += new Parameter2Handler<DynamicControl, bool>(this.ScrollOnItemVisibleChanged);
			this._container.AddChild<Scroll>(this._scroll, -1);
			this.AddScrollUpSpacing(this._scroll);
			this.currentLine = this.CreateLine();
			this._scroll.AddChild<HorizontalLayout>(this.currentLine, -1);
			foreach (MaterialModel material in listOfMaterials)
			{
				this.CreateMaterialTile(material);
				column++;
				// A new row is opened right after one fills, so a full last row leaves an empty
				// trailing row: with 8 materials and capacity 4, rows 1 and 2 fill and row 3 stays
				// empty.
				if (column >= lineCapacity)
				{
					this.currentLine = this.CreateLine();
					this._scroll.AddChild<HorizontalLayout>(this.currentLine, -1);
					column = 0;
				}
			}
			this._scroll.Update();
			this._container.PreferableSize.Y = base.PreferableSize.Y;
		}
		// That empty trailing row is cleaned here and currentLine is cleared.
		if (column == 0 && this.currentLine != null)
		{
			this.currentLine.Clean();
			this.currentLine = null;
		}
		this._container.Update();
	}

	protected virtual DynamicControl AddBetweenItemsSpacing(DynamicControl currentLine)
	{
		return currentLine.AddChild<SpacingControl>(new SpacingControl(15, 225), -1);
	}

	protected virtual void AddScrollUpSpacing(Scroll scroll)
	{
		this._scroll.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(10), -1);
	}

	/// <summary>
	/// Rows entering view build their tiles' controls and rows leaving view drop them, so only
	/// visible tiles hold MaterialTile instances.
	/// </summary>
	private void ScrollOnItemVisibleChanged(DynamicControl target, bool isVisible)
	{
		if (target is HorizontalLayout)
		{
			List<MaterialTileContent> childs = target.GetChilds<MaterialTileContent>();
			for (int i = 0; i < childs.Count; i++)
			{
				if (isVisible)
				{
					childs[i].Create();
				}
				else
				{
					childs[i].Remove();
				}
			}
		}
	}

	private void TileClickHandler(int id, MaterialClassType classtype, int count)
	{
		if (this.OnMaterialClickEvent != null)
		{
			this.OnMaterialClickEvent(id, classtype, count);
		}
	}

	/// <summary>
	/// Resets all bookkeeping so CreateMaterials starts with no row and no tiles.
	/// </summary>
	private void RemoveMaterials()
	{
		if (this._warning != null)
		{
			this._container.RemoveChild(this._warning);
			this._warning.Clean();
			this._warning = null;
		}
		if (this._scroll != null)
		{
			this._container.RemoveChild(this._scroll);
			this._scroll.CleanChilds();
			this._scroll.Clean();
			this._scroll = null;
		}
		this._container.CleanChilds();
		this.currentLine = null;
		this._layouts.Clear();
		this._spacings.Clear();
		this._materialTiles.Clear();
	}

	private HorizontalLayout CreateLine()
	{
		HorizontalLayout result = this.AddHorizontalLayout();
		this.AddHorizontalLayoutSpacing(result);
		return result;
	}

	protected virtual HorizontalLayout AddHorizontalLayout()
	{
		return new HorizontalLayout(HorizontalAnchor.Left, "LayoutControl");
	}

	protected virtual void AddHorizontalLayoutSpacing(DynamicControl layout)
	{
		layout.AddChild<SpacingControl>(new SpacingControl(40, 10), -1);
	}

	/// <summary>
	/// Raises OnMaterialsScrollEvent on every frame in which the scroll's offset is non-zero, not
	/// just once per scroll.
	/// </summary>
	protected override void FrameUpdate()
	{
		base.FrameUpdate();
		if (this._scroll != null)
		{
			if (this._scroll.AbsoluteYOffset != 0)
			{
				if (this.OnMaterialsScrollEvent != null)
				{
					this.OnMaterialsScrollEvent();
				}
			}
		}
	}
}
