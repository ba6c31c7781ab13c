/// <summary>
/// Base for profile panels: on creation it uses statistics cached in Data under userStatistic, or
/// subscribes to EnemyManager and requests them. The handler unsubscribes, caches the result and
/// calls the abstract FillPanel. Clean removes a pending subscription.
/// </summary>
public abstract class ProfileContent : BuildingContentControl {
	protected TabControl _tabControl;

	protected ProfileContent(string prefabName = "EmptyControlWithBackground")
		: base(prefabName) {
	}

	public override void Clean() {
		base.Clean();
		CoreBase.Game.EnemyManager.StatisticReceived -= this.EnemyManager_StatisticReceived;
	}

	protected override void CreateControls() {
		base.CreateControls();

		var stats = this.Data.Get<Data.UserStatistic>("userStatistic");

		if (stats == null) {
			CoreBase.Game.EnemyManager.StatisticReceived += this.EnemyManager_StatisticReceived;
			CoreBase.Game.EnemyManager.RequestMyStatistics();
		} else {
			this.FillPanel(stats);
		}
	}

	protected abstract void FillPanel(Data.UserStatistic stats);

	void EnemyManager_StatisticReceived(Data.UserStatistic stats) {
		CoreBase.Game.EnemyManager.StatisticReceived -= this.EnemyManager_StatisticReceived;
		this.Data.Set("userStatistic", stats);
		this.FillPanel(stats);
	}
}
