/*
 * Turns callbacks from a SmartController component into cursor and gesture events that other code
 * subscribes to. The lazy smartController property adds that controller to this GameObject the
 * first time it is read, and binds Escape, Return and Space, each with one joystick button.
 * OnEnable subscribes this class to the controller's button and gesture callbacks, and OnDisable
 * removes them. Escape and Enter events are always passed on. Other input depends on whether the
 * cursor is shown: while it is hidden, swipe and drag gestures are forwarded with their x
 * components scaled. While it is shown, Space acts as the click, and drag deltas are gathered into
 * steps that move a position published to set-position listeners.
 */
using UnityEngine;
using System;
using SolvaVo.Collections;

namespace BrataDor.Controls {

/// <summary>
/// The static Reset and ResetAnalog reach the object through the Instance member inherited from
/// Singleton. Cursor visibility, position and the analog accumulator are kept per instance.
/// </summary>
public class SmartCursor : Singleton<SmartCursor> {
	/// <summary>
	/// A step is applied only once the squared length of the accumulated offset exceeds
	/// ANALOG_RADIUS2, which is 0.05 squared = 0.0025. Comparing squared lengths avoids a square
	/// root on every move event.
	/// </summary>
	private const float ANALOG_RADIUS = 0.05f;
	private const float ANALOG_RADIUS2 = ANALOG_RADIUS * ANALOG_RADIUS;
	private Vector2 analogPreviousPosition = Vector2.zero;
	/// <summary>
	/// Sum of scaled drag deltas since the last applied step, the start of a gesture or the end of
	/// one.
	/// </summary>
	private Vector2 analogPosition = Vector2.zero;
	/// <summary>
	/// Cursor position. It is set to (0.5, 0.5) on reset and after that changes only when an analog
	/// step is applied.
	/// </summary>
	private Vector2 position;
	private SmartController smartController_;
	private bool isCursorActive_;
	
	/// <summary>
	/// Creates the controller and centres the cursor when the component loads. OnEnable would also
	/// create the controller through the same property if it were still missing.
	/// </summary>
	private void Awake() {
		Initialize();
	}
	
	/// <summary>
	/// Creation happens once. After AddComponent the field is non-null, so the key bindings below
	/// are registered a single time however often the property is read.
	/// </summary>
	private SmartController smartController {
		get {
			if (smartController_ == null) {
				this.gameObject.AddComponent<SmartController>();
				smartController_ = this.gameObject.GetComponent<SmartController>();
				smartController_.AddButtonEscape(KeyCode.Escape);
				smartController_.AddButtonEscape(KeyCode.JoystickButton0);
				smartController_.AddButtonEnter(KeyCode.Return);
				smartController_.AddButtonEnter(KeyCode.JoystickButton15);
				smartController_.AddButtonSpace(KeyCode.Space);
				smartController_.AddButtonSpace(KeyCode.JoystickButton14);
			}
			return smartController_;
		}
	}
	
	private void InitializeController() {
		// The property is read only to force its lazy creation; the local value is used only for
		// the null check.
		var _GUIController = this.smartController;
		if (_GUIController == null) {
			QuaneRen.Log( "SmartCursor InitializeController error" );
			return;
		}
	}
	
	private void Initialize() {
		InitializeController();
		// Centring also notifies any set-position listeners that are already subscribed at this
		// point.
		Reset();
	}
	
	private void OnEnable() {
		var _GUIController = this.smartController;
		if (_GUIController == null) {
			QuaneRen.Log( "SmartCursor OnEnable error" );
			return;
		}
		// Each Add here has a matching Remove in OnDisable. Keep the two lists in step whenever a
		// callback is added or removed.
		_GUIController.AddButtonEscapeListener(EventButtonEscapePressed, EventButtonEscapeReleased, EventButtonEscapeHolding);
		_GUIController.AddButtonEnterListener(EventButtonEnterPressed, EventButtonEnterReleased, EventButtonEnterHolding);
		_GUIController.AddButtonSpaceListener(EventButtonSpacePressed, EventButtonSpaceReleased, EventButtonSpaceHolding);
		_GUIController.AddSwipeListener(_EventSwipe);
		_GUIController.AddMoveListener(_EventMove);
		_GUIController.AddStartMoveListener(_EventStartMove);
		_GUIController.AddEndMoveListener(_EventEndMove);
	}
	
	private void OnDisable() {
		var _GUIController = this.smartController;
		if (_GUIController == null) {
			QuaneRen.Log( "SmartCursor OnDisable error" );
			return;
		}
		_GUIController.RemoveButtonEscapeListener(EventButtonEscapePressed, EventButtonEscapeReleased, EventButtonEscapeHolding);
		_GUIController.RemoveButtonEnterListener(EventButtonEnterPressed, EventButtonEnterReleased, EventButtonEnterHolding);
		_GUIController.RemoveButtonSpaceListener(EventButtonSpacePressed, EventButtonSpaceReleased, EventButtonSpaceHolding);
		_GUIController.RemoveSwipeListener(_EventSwipe);
		_GUIController.RemoveMoveListener (_EventMove);
		_GUIController.RemoveStartMoveListener(_EventStartMove);
		_GUIController.RemoveEndMoveListener(_EventEndMove);
	}
	
// METHODS
	public void ShowCursor() {
		// While the flag is set, Space events drive the cursor click and drag deltas move the
		// cursor, and swipe and move gestures stop being forwarded to listeners.
		isCursorActive_ = true;
	}
	
	public void HideCursor() {
		isCursorActive_ = false;
	}
	
	public bool IsCursor() {
		return isCursorActive_;
	}
	
	public static void Reset() {
		Instance._Reset();
	}
	
	private void _Reset() {
		// Puts the cursor at (0.5, 0.5) and notifies set-position listeners immediately. The
		// analog accumulator is not cleared here.
		position = new Vector2(0.5f,0.5f);
		EventSetPosition(position);
	}
	
// EVENTS BUTTONS
	private void EventButtonEscapePressed() {
		// Escape and Enter events are passed on whether or not the cursor is shown.
		EventEscapePressed();
	}
	
	private void EventButtonEscapeReleased() {
		EventEscapeReleased();
	}
	
	private void EventButtonEscapeHolding() {
		EventEscapeHolding();
	}
	
	
	private void EventButtonEnterPressed() {
		EventEnterPressed();
	}
	
	private void EventButtonEnterReleased() {
		EventEnterReleased();
	}
	
	private void EventButtonEnterHolding() {
		EventEnterHolding();
	}
	
	
	private void EventButtonSpacePressed() {
		// Space is treated as the cursor's click only in cursor mode. When the cursor is hidden,
		// its press, release and hold events are dropped.
		if (!IsCursor()) return;
		EventPressed();
	}
	
	private void EventButtonSpaceReleased() {
		if (!IsCursor()) return;
		EventReleased();
	}
	
	private void EventButtonSpaceHolding() {
		if (!IsCursor()) return;
		EventHolding();
	}
	
// Analog
	public static void ResetAnalog() {
		Instance._ResetAnalog();
	}
	
	public void _ResetAnalog() {
		// Clears the partial offset so that no earlier movement counts towards the next step.
		analogPreviousPosition = Vector2.zero;
		analogPosition = Vector2.zero;
	}
	
	
	private void _EventSwipe(Vector2 _swipeSpeed) {
		if(!IsCursor()) {
			// Only x is multiplied by screenProportionDiv, and y is passed on unchanged. When the
			// cursor is shown, swipes are dropped entirely.
			_swipeSpeed.x *= smartController.screenProportionDiv;
			EventSwipe(_swipeSpeed);
			return;
		}
	}
	
	private void _EventMove(Vector2 _swipeMove, Vector2 _startMove) {
		if (!IsCursor()) {
			// Both vectors get the same x scaling before being forwarded, so listeners see values
			// in one consistent scale.
			_swipeMove.x *= smartController.screenProportionDiv;
			_startMove.x *= smartController.screenProportionDiv;
			EventMove(_swipeMove, _startMove);
			return;
		}
		// In cursor mode the delta is accumulated instead of being applied, and _startMove is
		// ignored. Example with screenProportionDiv 1: a delta of (0.03, 0.03) has a squared
		// length of 0.0018, which is below 0.0025, so nothing moves. A second identical delta
		// brings the sum to (0.06, 0.06), squared length 0.0072, and the cursor moves from (0.5,
		// 0.5) to (0.56, 0.56).
		Vector2 tempMove = _swipeMove;
		tempMove.x *= smartController.screenProportionDiv;
		analogPosition += tempMove;
		if(analogPosition.sqrMagnitude > ANALOG_RADIUS2) {
			// The accumulated distance moves the cursor from its current position; the accumulator
			// is then cleared so the next step starts again.
			position += analogPosition;
			EventSetPosition(position);
			_ResetAnalog();
		}
	}

	private void _EventStartMove(Vector2 _startMove) {
		if (!IsCursor()) {
			_startMove.x *= smartController.screenProportionDiv;
			EventStartMove(_startMove);
			return;
		}
		// Starting a drag in cursor mode discards any leftover partial offset, so that offset does
		// not add to the new gesture.
		_ResetAnalog();
	}
	
	private void _EventEndMove(Vector2 _endMove, Vector2 _startMove, float _time) {
		if (!IsCursor()) {
			_endMove.x *= smartController.screenProportionDiv;
			_startMove.x *= smartController.screenProportionDiv;
			EventEndMove(_endMove, _startMove, _time);
			return;
		}
		// A remainder below the threshold at the end of a drag is discarded rather than applied to
		// the position.
		_ResetAnalog();
	}
	
// EVENTS
	private void EventSetPosition(Vector2 _setPosition) {
		// The null check matters because invoking a delegate field that has no subscribers throws.
		// Every raise method below follows the same pattern.
		if (eventsSetPosition_ != null) eventsSetPosition_(_setPosition);
	}
	
	private Action<Vector2> eventsSetPosition_;
	public void AddSetPositionListener(Action<Vector2> _setPosition) {
		// Removing before adding means a handler is held at most once, however many times it is
		// added. Each Add*Listener method in this class works the same way.
		RemoveSetPositionListener(_setPosition);
		eventsSetPosition_ += _setPosition;
	}
	
	public void RemoveSetPositionListener(Action<Vector2> _setPosition) {
		eventsSetPosition_ -= _setPosition;
	}
	
	
	private void EventPressed() {
		if (eventsPressed_ != null) eventsPressed_();
	}
	
	/// <summary>
	/// Raised only from the Space button, and only while the cursor is shown.
	/// </summary>
	private Action eventsPressed_;
	public void AddPressedListener(Action _eventPressed) {
		RemovePressedListener(_eventPressed);
		eventsPressed_ += _eventPressed;
	}
	
	public void RemovePressedListener(Action _eventPressed) {
		eventsPressed_ -= _eventPressed;
	}
	
	
	private void EventReleased() {
		if (eventsReleased_ != null) eventsReleased_();
	}
	
	private Action eventsReleased_;
	public void AddReleasedListener(Action _eventReleased) {
		RemoveReleasedListener(_eventReleased);
		eventsReleased_ += _eventReleased;
	}
	
	public void RemoveReleasedListener(Action _eventReleased) {
		eventsReleased_ -= _eventReleased;
	}
	
	
	private void EventHolding() {
		if (eventsHolding_ != null) eventsHolding_();
	}
	
	private Action eventsHolding_;
	public void AddHoldingListener(Action _eventHolding) {
		RemoveHoldingListener(_eventHolding);
		eventsHolding_ += _eventHolding;
	}
	
	public void RemoveHoldingListener(Action _eventHolding) {
		eventsHolding_ -= _eventHolding;
	}
	
	
	private void EventEscapePressed() {
		if (eventsEscapePressed_ != null) eventsEscapePressed_();
	}
	
	private Action eventsEscapePressed_;
	public void AddEscapePressedListener(Action _eventEscapePressed) {
		RemoveEscapePressedListener(_eventEscapePressed);
		eventsEscapePressed_ += _eventEscapePressed;
	}
	
	public void RemoveEscapePressedListener(Action _eventEscapePressed) {
		eventsEscapePressed_ -= _eventEscapePressed;
	}
	
	
	private void EventEscapeReleased() {
		if (eventsEscapeReleased_ != null) eventsEscapeReleased_();
	}
	
	private Action eventsEscapeReleased_;
	public void AddEscapeReleasedListener(Action _eventEscapeReleased) {
		RemoveEscapeReleasedListener(_eventEscapeReleased);
		eventsEscapeReleased_ += _eventEscapeReleased;
	}
	
	public void RemoveEscapeReleasedListener(Action _eventEscapeReleased) {
		eventsEscapeReleased_ -= _eventEscapeReleased;
	}
	
	private void EventEscapeHolding() {
		if (eventsEscapeHolding_ != null) eventsEscapeHolding_();
	}
	
	private Action eventsEscapeHolding_;
	public void AddEscapeHoldingListener(Action _eventEscapeHolding) {
		RemoveEscapeHoldingListener(_eventEscapeHolding);
		eventsEscapeHolding_ += _eventEscapeHolding;
	}
	
	public void RemoveEscapeHoldingListener(Action _eventEscapeHolding) {
		eventsEscapeHolding_ -= _eventEscapeHolding;
	}
	
	
	private void EventEnterPressed() {
		if (eventsEnterPressed_ != null) eventsEnterPressed_();
	}
	
	private Action eventsEnterPressed_;
	public void AddEnterPressedListener(Action _eventEnterPressed) {
		RemoveEnterPressedListener(_eventEnterPressed);
		eventsEnterPressed_ += _eventEnterPressed;
	}
	
	public void RemoveEnterPressedListener(Action _eventEnterPressed) {
		eventsEnterPressed_ -= _eventEnterPressed;
	}
	
	
	private void EventEnterReleased() {
		if (eventsEnterReleased_ != null) eventsEnterReleased_();
	}
	
	private Action eventsEnterReleased_;
	public void AddEnterReleasedListener(Action _eventEnterReleased) {
		RemoveEnterReleasedListener(_eventEnterReleased);
		eventsEnterReleased_ += _eventEnterReleased;
	}
	
	public void RemoveEnterReleasedListener(Action _eventEnterReleased) {
		eventsEnterReleased_ -= _eventEnterReleased;
	}
	
	private void EventEnterHolding() {
		if (eventsEnterHolding_ != null) eventsEnterHolding_();
	}
	
	private Action eventsEnterHolding_;
	public void AddEnterHoldingListener(Action _eventEnterHolding) {
		RemoveEnterHoldingListener(_eventEnterHolding);
		eventsEnterHolding_ += _eventEnterHolding;
	}
	
	public void RemoveEnterHoldingListener(Action _eventEnterHolding) {
		eventsEnterHolding_ -= _eventEnterHolding;
	}
	
	
	/// <summary>
	/// Listeners receive the swipe with its x component already scaled by screenProportionDiv.
	/// </summary>
	private void EventSwipe(Vector2 _swipeSpeed) {
		if (eventsSwipe_ != null) eventsSwipe_(_swipeSpeed);
	}
	
	private Action<Vector2> eventsSwipe_;
	public void AddSwipeListener(Action<Vector2> _eventSwipe) {
		RemoveSwipeListener(_eventSwipe);
		eventsSwipe_ += _eventSwipe;
	}
	
	public void RemoveSwipeListener(Action<Vector2> _eventSwipe) {
		eventsSwipe_ -= _eventSwipe;
	}
	
	
	private void EventMove(Vector2 _swipeMove, Vector2 _startMove) {
		if (eventsMove_ != null) eventsMove_(_swipeMove, _startMove);
	}
	
	private Action<Vector2, Vector2> eventsMove_;
	public void AddMoveListener(Action<Vector2, Vector2> _eventMove) {
		RemoveMoveListener(_eventMove);
		eventsMove_ += _eventMove;
	}
	
	public void RemoveMoveListener(Action<Vector2, Vector2> _eventMove) {
		eventsMove_ -= _eventMove;
	}
	
	
	private void EventStartMove(Vector2 _startMove) {
		if (eventsStartMove_ != null) eventsStartMove_(_startMove);
	}
	
	private Action<Vector2> eventsStartMove_;
	public void AddStartMoveListener(Action<Vector2> _eventStartMove) {
		RemoveStartMoveListener(_eventStartMove);
		eventsStartMove_ += _eventStartMove;
	}
	
	public void RemoveStartMoveListener(Action<Vector2> _eventStartMove) {
		eventsStartMove_ -= _eventStartMove;
	}
	
	
	private void EventEndMove(Vector2 _endMove, Vector2 _startMove, float _time) {
		// The two vectors arrive with x already scaled; _time is passed on unchanged.
		if (eventsEndMove_ != null) eventsEndMove_(_endMove, _startMove, _time);
	}
	
	private Action<Vector2, Vector2, float> eventsEndMove_;
	public void AddEndMoveListener(Action<Vector2, Vector2, float> _eventEndMove) {
		RemoveEndMoveListener(_eventEndMove);
		eventsEndMove_ += _eventEndMove;
	}
	
	public void RemoveEndMoveListener(Action<Vector2, Vector2, float> _eventEndMove) {
		eventsEndMove_ -= _eventEndMove;
	}
	
}

}
