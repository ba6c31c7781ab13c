/*
 * Gives bookmark items an icon path inside the container hierarchy and bracketed hex color tags
 * for enemy and own kingdoms.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

namespace Veltelix
{
    public class BookmarkItem : global::BookmarkItem
    {
        private const string EnemyKingdom = "[821600]";
        private const string MyKingdom = "[6B3005]";

        public BookmarkItem(BookmarkData data) : base(data)
        {
        }
        protected override string GetIconPath()
        {
            return "container/iconBackground/icon";
        }

        protected override string GetEnemyKingdomColor()
        {
            return EnemyKingdom;
        }

        protected override string GetMyKingdomColor()
        {
            return MyKingdom;
        }
    }
}
