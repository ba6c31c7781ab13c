/*
 * Lists one MessageType of alliance join requests in a scroll, or shows a no-applications message
 * when none match. CreateControls subscribes to Requests and RequestsInfo and asks the server for
 * the list. Each RequestsInfo rebuilds the children from scratch, while Requests updates and
 * declined items only trigger a new fetch. Clean unsubscribes both. Subclasses adjust spacing and
 * filtering through the virtual hooks.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class AllianceUserRequestsControl : DynamicControl
{
    readonly MessageType _requestsType;
    /// <summary>
    /// Placeholder message currently shown, if any. It is cleaned before rows are added.
    /// </summary>
    MessageBlock _message;

    public AllianceUserRequestsControl(MessageType requestsType)
        : base(null) {
        IsFlexibleWidth = IsFlexibleHeight = true;
        _requestsType = requestsType;
    }

    public override void Clean() {
        base.Clean();
        CoreBase.Server.Alliance.Requests -= UserRequestsHandler;
        CoreBase.Server.Alliance.RequestsInfo -= UserRequestsInfoHandler;
    }

    protected override void CreateControls() {
        base.CreateControls();
        CoreBase.Server.Alliance.Requests += UserRequestsHandler;
        CoreBase.Server.Alliance.RequestsInfo += UserRequestsInfoHandler;
        
        GetUserRequests();
    }

    protected virtual void AddTopSpacing() {
        AddChild(new VBorderSpacingControl(5));
    }

    protected virtual void AddBottomSpacing() {
        AddChild(new VBorderSpacingControl(14));
    }

    protected virtual void AddScrollItemsSpacing(DynamicControl layout) {
    }

    void GetUserRequests() {
        CoreBase.Server.Alliance.GetUserRequests();
    }

    void UserRequestsInfoHandler(AllianceRequestEventData data) {
        // Clears the previous build so repeated responses do not stack rows.
        CleanChilds();
        bool hasItems = false;
        if (data.List.Count > 0) {
            AddTopSpacing();
            var panel = AddChild<Scroll>();
            AddBottomSpacing();
            if (_message != null) {
                _message.Clean();
                _message = null;
            }
            // Sorts the received list in place, newest date first, since y is compared to x.
            data.List.Sort((x, y) => y.Date.CompareTo(x.Date));
            // The default hook returns the whole list, so the type check in the loop does the
            // actual filtering.
            List<AllianceRequestData> listByType = GetRequestsListByType(data.List, _requestsType);
            for (int i = 0; i < listByType.Count; ++i) {
                AllianceRequestData result = listByType[i];
                if (result.Type != _requestsType)
                    continue;
                var requestItem = IoCSetup.Resolve<AllianceRequestItemControl>(result);
                // A declined item triggers a fresh fetch, and the response to it rebuilds the
                // whole list.
                requestItem.RequestIsDeclined += RequestIsDeclinedHandler;
                panel.AddChild(requestItem);
                AddScrollItemsSpacing(panel);
            }
            // Items exist only if at least one row matched the type. For example, four requests of
            // other types leave the scroll empty, and the message is shown.
            hasItems = panel.ChildCount != 0;
        }

        if (!hasItems) {
            // Clears again to drop the spacing and empty scroll added above before the message
            // goes in.
            CleanChilds();
            _message = AddChild(new MessageBlock(Language.Alliance_PlayerIn_Dialog.NoApplications));
            _message.IsFlexibleHeight = true;
        }
        Update();
    }

    void UserRequestsHandler(UpdateTypes type, AllianceShortRequestEventData data) {
        GetUserRequests();
    }

    void RequestIsDeclinedHandler() {
        GetUserRequests();
    }

    protected virtual List<AllianceRequestData> GetRequestsListByType(List<AllianceRequestData> fullList, MessageType type) {
        return fullList;
    }
}
