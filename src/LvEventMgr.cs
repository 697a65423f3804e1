/*
 * Static event hub: each Handle*Event field holds the single callback for one kind of game event,
 * and each Send method forwards to that field through CallEventHandler. When the field is null the
 * send does nothing, so senders never need to know whether a listener exists. Payloads are
 * EventArgs subclasses defined here, or null for the parameterless Send methods. Besides routing,
 * the class keeps one flag that tracks whether the connecting pop-up is shown. It also pairs the
 * character-status request and response events, so a requester can pass its reply callback along
 * with the request.
 */
using UnityEngine;
using System;

public class LvEventMgr
{
    /// <summary>
    /// The handler fields are public and static, so any code may assign them, and a plain
    /// assignment replaces whatever callback was there before.
    /// </summary>
    public static EventHandler HandleMoveSceneEvent;
    public static EventHandler HandleMoveUiEvent;

    /// <summary>
    /// Set by sending the activate event and cleared by sending the deactivate event; it only
    /// changes when the matching handler field is set.
    /// </summary>
    private static bool _isActivatedConnectingPopUpUi;
    public static EventHandler HandleActivateConnectingPopUpUiEvent;
    public static EventHandler HandleDeactivateConnectingPopUpUiEvent;
    public static EventHandler HandleTimeScaleEvent;
    public static EventHandler HandleCashChangeEvent;
    public static EventHandler HandleShopItemBuyEvent;
    public static EventHandler HandleTopUiActiveEvent;
    public static EventHandler HandleCoinChangeEvent;
    public static EventHandler HandleActSkillStatusEvent;
    public static EventHandler HandleReqCharStatusEvent;
    public static EventHandler HandleResCharStatusEvent;
    public static EventHandler HandleCharSkinChangeEvent;
    public static EventHandler HandleCharBuyEvent;
    public static EventHandler HandleSandbagChangeEvent;
    public static EventHandler HandleItemStatusChangeEvent;
    public static EventHandler HandleMissionStatusChangeEvent;
    public static EventHandler HandleSandbagDetailViewEvent;
    public static EventHandler HandleMoveEnhanceUiEvent;
    public static EventHandler HandleTutorialActionEvent;
    public static EventHandler HandleActSkillFreeEvent;
    public static EventHandler HandleTutorialActiveEvent;

    /// <summary>
    /// Payload classes for the Send methods; each holds exactly the values given to its
    /// constructor, and a handler casts the received EventArgs back to the type it expects.
    /// </summary>
    public class MoveSceneArgs : EventArgs { public SceneId _sceneId; public MoveSceneArgs(SceneId sceneId) { _sceneId = sceneId; } }
    public class MoveUiEventArgs : EventArgs { public UiId _moveUiId; public IUiData _uiData; public MoveUiEventArgs(UiId moveUiId, IUiData uiData = null) { _moveUiId = moveUiId; _uiData = uiData; } }

    public class TimeScaleEventArgs : EventArgs { public float _scaleRate; public TimeScaleEventArgs(float scaleRate) { _scaleRate = scaleRate; } }
    public class TopUiActiveEventArgs : EventArgs { public bool _isActive; public TopUiActiveEventArgs(bool isActive) { _isActive = isActive; } }
    public class ActSkillStatusEventArgs : EventArgs { public ActSkillType _skillType; public bool _isActSkillActive; public ActSkillStatusEventArgs(ActSkillType skillType, bool isActSkillActive) { _skillType = skillType; _isActSkillActive = isActSkillActive; } }
    public class ReqCharStatusEventArgs : EventArgs { public ActSkillType _skillType; public ReqCharStatusEventArgs(ActSkillType skillType) { _skillType = skillType; } }
    public class ResCharStatusEventArgs : EventArgs { public CharState _charState; public ResCharStatusEventArgs(CharState charState) { _charState = charState; } }
    public class SandbagDetailViewEventArgs : EventArgs { public int _sandbagId; public SandbagDetailViewEventArgs(int sandbagId) { _sandbagId = sandbagId; } }
    public class TutorialActionEventArgs : EventArgs { public int _tutorialId { get; private set; } public TutorialActionEventArgs(int tutorialId) { _tutorialId = tutorialId; } }
    public class ActSkillFreeEventArgs : EventArgs { public ActSkillType _actSkillType { get; private set; } public ActSkillFreeEventArgs(ActSkillType actSkillType) { _actSkillType = actSkillType; } }
    public class TutorialActiveEventArgs : EventArgs { public int _tutorialId { get; private set; } public TutorialActiveEventArgs(int tutorialId) { _tutorialId = tutorialId; } }

    /// <summary>
    /// Overwrites the target instead of combining with it; a null source leaves the existing
    /// handler in place, so the previous callback stays active.
    /// </summary>
    public static void SetEventHandler(ref EventHandler target, EventHandler source)
    {
        if (source != null)
        {
            target = source;
        }
    }

    /// <summary>
    /// Calls the handler with only the args; an unset handler turns the send into a silent no-op.
    /// </summary>
    public static void CallEventHandler(EventHandler eventHandler, EventArgs eventArgs)
    {
        if (eventHandler != null)
        {
            eventHandler(eventArgs);
        }
    }

    public static void MoveSceneEvent(EventArgs eventArgs)
    {
        CallEventHandler(HandleMoveSceneEvent, eventArgs);
    }

    public static void SendMoveUiEvent(EventArgs eventArgs)
    {
        CallEventHandler(HandleMoveUiEvent, eventArgs);
    }

    public static bool IsActivatedConnectingPopUpUi()
    {
        return _isActivatedConnectingPopUpUi;
    }

    public static void SendActivateConnectingPopUpUiEvent(EventArgs eventArgs = null)
    {
        // With no activate handler set, the call is skipped and the flag is not raised either.
        if (HandleActivateConnectingPopUpUiEvent != null)
        {
            // The flag is raised before the handler runs, so code inside the handler already sees
            // the pop-up as active.
            _isActivatedConnectingPopUpUi = true;
            HandleActivateConnectingPopUpUiEvent(eventArgs);
        }
    }

    public static void SendDeactivateConnectingPopUpUiEvent(EventArgs eventArgs = null)
    {
        if (HandleDeactivateConnectingPopUpUiEvent != null)
        {
            // Here the order is reversed: the handler runs first, and the flag drops only after it
            // returns.
            HandleDeactivateConnectingPopUpUiEvent(eventArgs);
            _isActivatedConnectingPopUpUi = false;
        }
    }

    public static void SendTimeScaleEvent(EventArgs eventArgs)
    {
        CallEventHandler(HandleTimeScaleEvent, eventArgs);
    }

    public static void SendCashChangeEvent()
    {
        // Parameterless sends pass null args, so their handlers must not read the argument.
        CallEventHandler(HandleCashChangeEvent, null);
    }

    public static void SendShopItemBuyEvent()
    {
        CallEventHandler(HandleShopItemBuyEvent, null);
    }

    public static void SendTopUiActiveEvent(EventArgs eventArgs)
    {
        CallEventHandler(HandleTopUiActiveEvent, eventArgs);
    }

    public static void SendCoinChangeEvent()
    {
        CallEventHandler(HandleCoinChangeEvent, null);
    }

    public static void SendActSkillStatusEvent(EventArgs eventArgs)
    {
        CallEventHandler(HandleActSkillStatusEvent, eventArgs);
    }

    public static void SendReqCharStatusEvent(EventArgs eventArgs, EventHandler eventHandler)
    {
        // The reply callback is stored before the request fires, so a listener that answers
        // synchronously through SendResCharStatusEvent reaches this caller's callback. Passing
        // null keeps whichever reply callback was stored earlier.
        SetEventHandler(ref HandleResCharStatusEvent, eventHandler);
        CallEventHandler(HandleReqCharStatusEvent, eventArgs);
    }

    public static void SendResCharStatusEvent(EventArgs eventArgs)
    {
        CallEventHandler(HandleResCharStatusEvent, eventArgs);
    }

    public static void SendCharSkinChangeEvent()
    {
        CallEventHandler(HandleCharSkinChangeEvent, null);
    }

    public static void SendCharBuyEvent()
    {
        CallEventHandler(HandleCharBuyEvent, null);
    }

    public static void SendSandbagChangeEvent()
    {
        CallEventHandler(HandleSandbagChangeEvent, null);
    }

    public static void SendItemStatusChangeEvent(EventArgs eventArgs = null)
    {
        CallEventHandler(HandleItemStatusChangeEvent, eventArgs);
    }

    public static void SendMissionStatusChangeEvent(EventArgs eventArgs = null)
    {
        CallEventHandler(HandleMissionStatusChangeEvent, eventArgs);
    }

    public static void SendSandbagDetailViewEvent(EventArgs eventArgs)
    {
        CallEventHandler(HandleSandbagDetailViewEvent, eventArgs);
    }

    public static void SendMoveEnhanceUiEvent(EventArgs eventArgs = null)
    {
        CallEventHandler(HandleMoveEnhanceUiEvent, eventArgs);
    }

    public static void SendTutorialActionEvent(EventArgs eventArgs)
    {
        CallEventHandler(HandleTutorialActionEvent, eventArgs);
    }

    public static void SendActSkillFreeEvent(EventArgs eventArgs)
    {
        CallEventHandler(HandleActSkillFreeEvent, eventArgs);
    }

    public static void SendTutorialActiveEvent(EventArgs eventArgs)
    {
        CallEventHandler(HandleTutorialActiveEvent, eventArgs);
    }
}
