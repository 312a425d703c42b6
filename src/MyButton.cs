/*
 * Forwards pointer click, down and up events to UserInputManager, but only while the button is
 * interactable. When any touch is active it passes the event's pointerId, and otherwise it passes
 * -1, as for mouse input.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MyButton : Button {
  public override void OnPointerClick(PointerEventData eventData) {
    // The base click handler runs first, even when interactable is false.
    base.OnPointerClick(eventData);
    if (interactable) {
      if (Input.touchCount > 0) {
        UserInputManager.TriggerButtonClickEvent(this.gameObject,
                                                 eventData.pointerId);
      } else {
        UserInputManager.TriggerButtonClickEvent(this.gameObject, -1);
      }
    }
  }
  public override void OnPointerDown(PointerEventData eventData) {
    if (interactable) {
      if (Input.touchCount > 0) {
        UserInputManager.TriggerButtonDownEvent(this.gameObject,
                                                eventData.pointerId);
      } else {
        UserInputManager.TriggerButtonDownEvent(this.gameObject, -1);
      }
    }
  }

  public override void OnPointerUp(PointerEventData eventData) {
    base.OnPointerUp(eventData);
    if (interactable) {
      if (Input.touchCount > 0) {
        UserInputManager.TriggerButtonUpEvent(this.gameObject,
                                              eventData.pointerId);
      } else {
        UserInputManager.TriggerButtonUpEvent(this.gameObject, -1);
      }
    }
  }
}
