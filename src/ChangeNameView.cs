/*
 * Name-editing dialog opened by the ShowChangeName event; confirming saves the input field's text
 * as GameData.LocalPlayerName, and every exit returns to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeNameView : BaseUiView {

    public InputField NameInput;
    public GameObject ConfirmBtn;
    public GameObject CancleBtn;
    public GameObject CloseBtn;

    void Awake() {
        AppMgr.Instance.EventMgr.AddListener(EventEnums.ShowChangeName, OnShow);
        UGUIEventListener.Get(ConfirmBtn).onClick += OnConfirm;
        // Cancel and close share a handler, so both leave the name unchanged.
        UGUIEventListener.Get(CancleBtn).onClick += OnCancle;
        UGUIEventListener.Get(CloseBtn).onClick += OnCancle;
        // Starts hidden until ShowChangeName arrives.
        Hide();
    }

    private void OnCancle(GameObject go) {
        Back();
    }

    private void OnConfirm(GameObject go) {
        GameData.LocalPlayerName = NameInput.text;
        Back();
    }

    void OnShow(IEventData obj) {
        Show();
    }

    /// <summary>
    /// Confirm, cancel and close all leave through here: hide the view and queue ShowMainMenu.
    /// </summary>
    void Back() {
        Hide();
        AppMgr.Instance.EventMgr.QueueSimpleEvent(EventEnums.ShowMainMenu);
    }
}
