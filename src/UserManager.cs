/*
 * Copies server-side player updates into the local user model and re-raises them as client events.
 * The constructor subscribes to thirteen server user events. Each handler writes the new value
 * into the user object before firing the matching event, so subscribers read updated state. Boost
 * and bookmark batches are applied item by item and reported as a list of ids or keys. Rate-us
 * requests are held back by a coroutine until no view switch or hero level-up window is showing,
 * and the avatar helpers map between server and local avatar strings and can be overridden.
 */
using System.Collections;
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API.Model;
using UnityEngine;
using BoostType = Braredex.Vikings.Server.API.Dictionary.BoostType;

/// <summary>
/// Менеджер игрока
/// </summary>
public class UserManager: BaseManager
{
   /// <summary>
    /// Сообщает об изменении состояния игрока
    /// </summary>
    public event EmptyHandler UserChanged;

    /// <summary>
    /// Сообщает об изменении бустов игрока
    /// </summary>
    public event UpdateHandler<List<BoostType>> BoostChanged;

    /// <summary>
    /// Сообщает об изменении количества закладок
    /// </summary>
    public event EmptyHandler BookmarkQuantityUpdate;

    /// <summary>
    /// Событие сообщает о получении максимального количества армий города
    /// </summary>
    public event ParameterHandler<int> MaxArmorsGet;

    /// <summary>
    /// Событие сообщает об обновлении максимального количества армий города
    /// </summary>
    public event ParameterHandler<int> MaxArmorsUpdate;

    /// <summary>
    /// Событие срабатывает, когда изменяется состояние закладок игрока (добавление, изменение, удаление)
    /// </summary>
    public event UpdateHandler<List<int>> BookmarkChanged;

    /// <summary>
    /// Сообщает об изменении выбранного режима отображения банка
    /// </summary>
    public event ParameterHandler<BankViewMode> BankViewModeChanged; 


    public UserManager()
    {
        CoreBase.Server.User.LevelChanged += LevelChangedHandler;
        CoreBase.Server.User.XpChanged += XpChangedHandler;
        CoreBase.Server.User.MoneyChanged += MoneyChangedHandler;
        CoreBase.Server.User.LoyaltyPointsChanged += LoyaltyPointsChangedHandler;
        CoreBase.Server.User.BoostChanged += BoostChangedHandler;
        CoreBase.Server.User.UserProfileChanged += UserProfileChangedHandler;
        CoreBase.Server.User.PowerChanged += PowerChangedHandler;
        CoreBase.Server.User.BookmarkChanged += BookmarkChangedHandler;
        CoreBase.Server.User.BookmarkQuantityUpdate += BookmarkQuantityUpdateHandler;
        CoreBase.Server.User.RateUsRequired += RateUsRequiredHandler;
        CoreBase.Server.User.MaxArmorsGet += MaxArmorsGetHandler;
        CoreBase.Server.User.MaxArmorsUpdate += MaxArmorsUpdateHandler;
        CoreBase.Server.User.BankViewModeChanged += BankViewModeChangedHandler;
    }

    private void UserProfileChangedHandler( UserData data ) {
        // Nothing is written and UserChanged does not fire when no local user exists yet or the
        // payload is null.
        if( User == null || data == null ) {
            return;
        }

        User.Name = data.Name;
        User.Power = data.PowerTotal;
        // A null or empty photo falls back to the local path for avatar id 0.
        User.Avatar = AvatarServerToLocal( data.Photo );
        FireUserChanged();
        
    }

    private void MoneyChangedHandler( int v )
    {
        CoreBase.Game.User.Money = v;
        FireUserChanged();
    }
    
    
    private void LoyaltyPointsChangedHandler( int v )
    {
        CoreBase.Game.User.LoyaltyPoints = v;
        FireUserChanged();
    }

    /// <summary>
    /// Quest power is stored together with total power, and a single UserChanged follows.
    /// </summary>
    private void PowerChangedHandler(double v, double qp)
    {
        CoreBase.Game.User.Power = v;
        CoreBase.Game.User.QuestPower = qp;
        FireUserChanged();
    }

    private void LevelChangedHandler( int v )
    {
        CoreBase.Game.User.Level = v;
        FireUserChanged();
    }

    private void XpChangedHandler( int v )
    {
        CoreBase.Game.User.Xp = v;
        FireUserChanged();
    }

    /// <summary>
    /// The null check avoids invoking an event that has no subscribers.
    /// </summary>
    private void FireUserChanged( )
    {
        if( UserChanged != null ) {
            UserChanged();
        }
    }

    /// <summary>
    /// Applies every boost with the batch's single update type and collects every boost id into the
    /// list passed to BoostChanged, including ids skipped because they were absent.
    /// </summary>
    private void BoostChangedHandler( UpdateTypes type, ArrayData<BoostData> data )
    {

        List<BoostType> list = new List<BoostType>();
        foreach( BoostData boost in data.List ) {
            switch( type ) {
                case UpdateTypes.Add: {
                    // Add starts the timer first and then overwrites any existing entry with the
                    // same id.
                    AddTimer( boost );
                    User.Boosts[ boost.Id ] = boost;
                    break;
                }
                case UpdateTypes.Update: {
                    // Updates for unknown ids are ignored rather than added.
                    if (User.Boosts.ContainsKey(boost.Id))
                    {
                        User.Boosts[boost.Id].Update(boost);
                    }
                    break;
                }
                case UpdateTypes.Remove: {
                    if( User.Boosts.ContainsKey( boost.Id ) ) {
                        // The timer is removed using the stored boost object, not the incoming
                        // one.
                        RemoveTimer( User.Boosts[ boost.Id ] );
                        User.Boosts.Remove( boost.Id );
                    }
                    break;
                }
            }
            list.Add( boost.Id );
        }
        // This fires even when data.List is empty, passing an empty id list.
        if( BoostChanged != null ) {
            BoostChanged( type, list );
        }
    }

    /// <summary>
    /// Bookmarks are indexed twice, by key and by point, and each branch changes both dictionaries.
    /// </summary>
    private void BookmarkChangedHandler( UpdateTypes type, BookmarkEventData data )
    {
        List<int> list = new List<int>();
        foreach( BookmarkData bookmark in data.List ) {
            switch( type ) {
                case UpdateTypes.Add: {
                    User.Bookmarks[ bookmark.Key ] = bookmark;
                    User.BookmarksByPoint[ bookmark.Point ] = bookmark;
                    break;
                }
                case UpdateTypes.Update: {
                    BookmarkData outBookmark = null;
                    if ( User.Bookmarks.TryGetValue( bookmark.Key, out outBookmark ) ) {
                        outBookmark.Update( bookmark );
                    }
                    // The point index is looked up on its own, so it gets the update even when the
                    // key lookup failed.
                    if( User.BookmarksByPoint.TryGetValue( bookmark.Point, out outBookmark ) ) {
                        outBookmark.Update( bookmark );
                    }
                    break;
                }
                case UpdateTypes.Remove: {
                    BookmarkData outBookmark;
                    // The point entry is removed through the stored bookmark's Point, taken before
                    // the key entry is dropped.
                    if( User.Bookmarks.TryGetValue( bookmark.Key, out outBookmark ) ) {
                        User.BookmarksByPoint.Remove( outBookmark.Point );
                    }
                    // The key is removed even when it is unknown; Dictionary.Remove then returns
                    // false.
                    User.Bookmarks.Remove( bookmark.Key );
                    break;
                }
            }

            list.Add( bookmark.Key );
        }
        if( BookmarkChanged != null ) {
            BookmarkChanged( type, list );
        }
    }

    private void BookmarkQuantityUpdateHandler( int quantity )
    {
        User.BookmarkQuantity = quantity;

        if( BookmarkQuantityUpdate != null ) {
            BookmarkQuantityUpdate();
        }
    }

    /// <summary>
    /// Non-null while a rate-us dialog is waiting to show, which blocks a second coroutine.
    /// </summary>
    private IEnumerator _rateUsCoroutine;
    
    
    private void RateUsRequiredHandler(int reason)
    {
        // Further requests made while one is pending are dropped, along with their reason.
        if (_rateUsCoroutine != null)
        {
            return;
        }

        CoreBase.Game.StartCoroutine(_rateUsCoroutine = RateUsCoroutine(reason));
    }

    /// <summary>
    /// Checks once per frame, waits out view switches and a visible new-hero-level window, then
    /// shows the dialog once and clears the pending marker.
    /// </summary>
    private IEnumerator RateUsCoroutine(int reason)
    {
        while (true)
        {
            // Yielding first means the dialog never appears in the same frame as the request.
            yield return null;
            if (ViewSwitcher.Instance.IsSwitching)
            {
                continue;
            }

            if( Ngui.gui.NewHeroLevel.Visible) {
                continue;
            }

            PanelManager.ShowRateUsDialog(reason);
            break;
        }
        _rateUsCoroutine = null;
    }

    private void MaxArmorsGetHandler( int maxArmors ) {

        // The Get and Update handlers both store the city maximum and differ only in which event
        // they fire.
        User.CurrentCity.MaxArmors = maxArmors;

        if (MaxArmorsGet != null) {
            MaxArmorsGet(maxArmors);
        }

    }

    private void MaxArmorsUpdateHandler(int maxArmors) {

        User.CurrentCity.MaxArmors = maxArmors;

        if (MaxArmorsUpdate != null) {
            MaxArmorsUpdate(maxArmors);
        }

    }

    private void BankViewModeChangedHandler(BankViewMode vm)
    {
        User.BankViewMode = vm;
        
        if(BankViewModeChanged != null) {
            BankViewModeChanged(User.BankViewMode);
        }
    }


    /// <summary>
    /// Static entry point that routes to the running UserManager's overridable implementation; it
    /// logs a warning and returns null when no game or manager exists.
    /// </summary>
    public static string GetAvatarPath( int id, int fraction = 0 ) {
        if( CoreBase.Game == null || CoreBase.Game.UserManager == null ) {
            CoreBase.LogWarning( "Avatar request when UserManager is not exists" );
            return null;
        }

        return CoreBase.Game.UserManager.GetAvatarPathInternal( id, fraction );
    }

    protected virtual string GetAvatarPathInternal( int id, int fraction ) {
        // For example, id 7 gives GUI/Avatars/avatar_7; fraction is ignored in this
        // implementation.
        return "GUI/Avatars/avatar_" + id;
    }

    public virtual string AvatarServerToLocal( string avatar, int fraction = 0 ) {
        // Any non-empty server avatar string is returned unchanged, and fraction is unused here.
        return string.IsNullOrEmpty( avatar ) ? GetAvatarPath( 0, 0 ) : avatar;
    }

    public virtual string AvatarLocalToServer( string avatar ) {
        return avatar;
    }

    public void ChangeAvatar( string avatar, bool money = false ) {
        CoreBase.Server.User.ChangeAvatar( AvatarLocalToServer( avatar ), money );
    }
}
