/*
 * Lazily builds and caches one JSONArray of localized strings taken from a fixed range of keys.
 */
using UnityEngine;
using SimpleJson;

public class XTasks  {
    
    JSONArray _Title_;
    public XTasks() {
        
    }

    public JSONArray Title {
        get {
            if (_Title_ == null) {
                _Title_ = new JSONArray();
                // Both bounds are inclusive, so 1685 - 1307 + 1 = 379 entries are added in
                // ascending key order.
                for (int id = 1307; id <= 1685; id++) {
                    _Title_.Add(Language.listId["id" + id]);
                }
            }
            return _Title_;
        }
    }
}
