/*
 * Turns per-frame Unity input into callbacks for subscribers. Each of three logical buttons holds
 * an array of key codes that is polled every frame, and pressed, released and holding callbacks
 * fire for each matching key. Touch input is followed as a single-finger gesture: a start callback
 * on touch-down, a move callback with per-frame and total offsets, a swipe callback with the
 * average velocity of up to five recent samples, and an end callback with the gesture's duration.
 * Pixel positions are scaled by screen height, so Update refreshes the screen size before gesture
 * processing. Registering a listener first removes that same delegate, so the Add methods hold at
 * most one copy of it.
 */
using UnityEngine;
using System;

namespace BrataDor.Controls{
	public class SmartController : MonoBehaviour{
		//УПРАВЛЕНИЕ

		//КЛАВИШИ
		//ESCAPE
		KeyCode[] buttonEscapeKeyCode = new KeyCode[0];
		/// <summary>
		/// Grows the array by one and copies the old entries, so keys keep insertion order. A key
		/// added twice is stored twice and then fires each callback twice per frame.
		/// </summary>
		public void AddButtonEscape(KeyCode keyCode){
			KeyCode[] _buttonEscapeKeyCode = new KeyCode[buttonEscapeKeyCode.Length+1];
			for(int counter=0; counter<buttonEscapeKeyCode.Length; counter++)
				_buttonEscapeKeyCode[counter] = buttonEscapeKeyCode[counter];
			_buttonEscapeKeyCode[buttonEscapeKeyCode.Length] = keyCode;
			buttonEscapeKeyCode = _buttonEscapeKeyCode;
		}
		/// <summary>
		/// Multicast delegates that stay null until a listener is added, which is why each Event
		/// wrapper checks for null before invoking.
		/// </summary>
		Action eventButtonEscapePressed_;
		Action eventButtonEscapeReleased_;
		Action eventButtonEscapeHolding_;
		void EventButtonEscapePressed(){
			if(eventButtonEscapePressed_ != null)
				eventButtonEscapePressed_();
		}
		void EventButtonEscapeReleased(){
			if(eventButtonEscapeReleased_ != null)
				eventButtonEscapeReleased_();
		}
		void EventButtonEscapeHolding(){
			if(eventButtonEscapeHolding_ != null)
				eventButtonEscapeHolding_();
		}
		/// <summary>
		/// Removing the same delegates first means repeated calls keep one copy, so adding a
		/// handler three times still invokes it once per event. Null arguments are skipped, so a
		/// caller can register just one of the three callbacks.
		/// </summary>
		public void AddButtonEscapeListener(Action _eventButtonEscapePressed = null, Action _eventButtonEscapeReleased = null, Action _eventButtonEscapeHolding = null){
			RemoveButtonEscapeListener (_eventButtonEscapePressed, _eventButtonEscapeReleased, _eventButtonEscapeHolding);
			if(_eventButtonEscapePressed != null)
				eventButtonEscapePressed_ += _eventButtonEscapePressed;
			if(_eventButtonEscapeReleased != null)
				eventButtonEscapeReleased_ += _eventButtonEscapeReleased;
			if(_eventButtonEscapeHolding != null)
				eventButtonEscapeHolding_ += _eventButtonEscapeHolding;
		}
		/// <summary>
		/// A delegate that is not registered is left alone by -=, so this is harmless to call for
		/// handlers that were never added.
		/// </summary>
		public void RemoveButtonEscapeListener(Action _eventButtonEscapePressed = null, Action _eventButtonEscapeReleased = null, Action _eventButtonEscapeHolding = null){
			if(_eventButtonEscapePressed != null)
				eventButtonEscapePressed_ -= _eventButtonEscapePressed;
			if(_eventButtonEscapeReleased != null)
				eventButtonEscapeReleased_ -= _eventButtonEscapeReleased;
			if(_eventButtonEscapeHolding != null)
				eventButtonEscapeHolding_ -= _eventButtonEscapeHolding;
		}
		/// <summary>
		/// Walks keys from last added to first, with independent checks per key. On the frame a key
		/// goes down, both GetKeyDown and GetKey are true, so pressed and then holding fire in that
		/// same frame; on the release frame only released fires.
		/// </summary>
		void ProcessButtonEscape(){
			for(int counter=buttonEscapeKeyCode.Length-1; counter>=0; counter--){
				if(Input.GetKeyDown (buttonEscapeKeyCode[counter]))
					EventButtonEscapePressed ();
				if(Input.GetKeyUp (buttonEscapeKeyCode[counter]))
					EventButtonEscapeReleased ();
				if(Input.GetKey (buttonEscapeKeyCode[counter]))
					EventButtonEscapeHolding ();
			}
		}

		//ENTER
		KeyCode[] buttonEnterKeyCode = new KeyCode[0];
		/// <summary>
		/// Enter keys form their own list, so one key code can be added to several buttons and will
		/// trigger each of them.
		/// </summary>
		public void AddButtonEnter(KeyCode keyCode){
			KeyCode[] _buttonEnterKeyCode = new KeyCode[buttonEnterKeyCode.Length+1];
			for(int counter=0; counter<buttonEnterKeyCode.Length; counter++)
				_buttonEnterKeyCode[counter] = buttonEnterKeyCode[counter];
			_buttonEnterKeyCode[buttonEnterKeyCode.Length] = keyCode;
			buttonEnterKeyCode = _buttonEnterKeyCode;
		}
		Action eventButtonEnterPressed_;
		Action eventButtonEnterReleased_;
		Action eventButtonEnterHolding_;
		void EventButtonEnterPressed(){
			if(eventButtonEnterPressed_ != null)
				eventButtonEnterPressed_();
		}
		void EventButtonEnterReleased(){
			if(eventButtonEnterReleased_ != null)
				eventButtonEnterReleased_();
		}
		void EventButtonEnterHolding(){
			if(eventButtonEnterHolding_ != null)
				eventButtonEnterHolding_();
		}
		/// <summary>
		/// Same remove-then-add rule as the Escape listeners.
		/// </summary>
		public void AddButtonEnterListener(Action _eventButtonEnterPressed = null, Action _eventButtonEnterReleased = null, Action _eventButtonEnterHolding = null){
			RemoveButtonEnterListener (_eventButtonEnterPressed, _eventButtonEnterReleased, _eventButtonEnterHolding);
			if(_eventButtonEnterPressed != null)
				eventButtonEnterPressed_ += _eventButtonEnterPressed;
			if(_eventButtonEnterReleased != null)
				eventButtonEnterReleased_ += _eventButtonEnterReleased;
			if(_eventButtonEnterHolding != null)
				eventButtonEnterHolding_ += _eventButtonEnterHolding;
		}

		public void RemoveButtonEnterListener(Action _eventButtonEnterPressed = null, Action _eventButtonEnterReleased = null, Action _eventButtonEnterHolding = null){
			if(_eventButtonEnterPressed != null)
				eventButtonEnterPressed_ -= _eventButtonEnterPressed;
			if(_eventButtonEnterReleased != null)
				eventButtonEnterReleased_ -= _eventButtonEnterReleased;
			if(_eventButtonEnterHolding != null)
				eventButtonEnterHolding_ -= _eventButtonEnterHolding;
		}
		/// <summary>
		/// Update runs this after the Escape pass, so in a frame where both fire, Escape callbacks
		/// come first.
		/// </summary>
		void ProcessButtonEnter(){
			for(int counter=buttonEnterKeyCode.Length-1; counter>=0; counter--){
				if(Input.GetKeyDown (buttonEnterKeyCode[counter]))
					EventButtonEnterPressed ();
				if(Input.GetKeyUp (buttonEnterKeyCode[counter]))
					EventButtonEnterReleased ();
				if(Input.GetKey (buttonEnterKeyCode[counter]))
					EventButtonEnterHolding ();
			}
		}

		//SPACE
		KeyCode[] buttonSpaceKeyCode = new KeyCode[0];
		public void AddButtonSpace(KeyCode keyCode){
			KeyCode[] _buttonSpaceKeyCode = new KeyCode[buttonSpaceKeyCode.Length+1];
			for(int counter=0; counter<buttonSpaceKeyCode.Length; counter++)
				_buttonSpaceKeyCode[counter] = buttonSpaceKeyCode[counter];
			_buttonSpaceKeyCode[buttonSpaceKeyCode.Length] = keyCode;
			buttonSpaceKeyCode = _buttonSpaceKeyCode;
		}
		Action eventButtonSpacePressed_;
		Action eventButtonSpaceReleased_;
		Action eventButtonSpaceHolding_;
		void EventButtonSpacePressed(){
			if(eventButtonSpacePressed_ != null)
				eventButtonSpacePressed_();
		}
		void EventButtonSpaceReleased(){
			if(eventButtonSpaceReleased_ != null)
				eventButtonSpaceReleased_();
		}
		void EventButtonSpaceHolding(){
			if(eventButtonSpaceHolding_ != null)
				eventButtonSpaceHolding_();
		}
		/// <summary>
		/// Same remove-then-add rule as the other button listeners.
		/// </summary>
		public void AddButtonSpaceListener(Action _eventButtonSpacePressed = null, Action _eventButtonSpaceReleased = null, Action _eventButtonSpaceHolding = null){
			RemoveButtonSpaceListener (_eventButtonSpacePressed, _eventButtonSpaceReleased, _eventButtonSpaceHolding);
			if(_eventButtonSpacePressed != null)
				eventButtonSpacePressed_ += _eventButtonSpacePressed;
			if(_eventButtonSpaceReleased != null)
				eventButtonSpaceReleased_ += _eventButtonSpaceReleased;
			if(_eventButtonSpaceHolding != null)
				eventButtonSpaceHolding_ += _eventButtonSpaceHolding;
		}
		public void RemoveButtonSpaceListener(Action _eventButtonSpacePressed = null, Action _eventButtonSpaceReleased = null, Action _eventButtonSpaceHolding = null){
			if(_eventButtonSpacePressed != null)
				eventButtonSpacePressed_ -= _eventButtonSpacePressed;
			if(_eventButtonSpaceReleased != null)
				eventButtonSpaceReleased_ -= _eventButtonSpaceReleased;
			if(_eventButtonSpaceHolding != null)
				eventButtonSpaceHolding_ -= _eventButtonSpaceHolding;
		}
		/// <summary>
		/// Runs last of the three button passes in Update, before touch processing.
		/// </summary>
		void ProcessButtonSpace(){
			for(int counter=buttonSpaceKeyCode.Length-1; counter>=0; counter--){
				if(Input.GetKeyDown (buttonSpaceKeyCode[counter]))
					EventButtonSpacePressed ();
				if(Input.GetKeyUp (buttonSpaceKeyCode[counter]))
					EventButtonSpaceReleased ();
				if(Input.GetKey (buttonSpaceKeyCode[counter]))
					EventButtonSpaceHolding ();
			}
		}

		//ДВИЖЕНИЕ
		//SWIPE
		const int SWIPE_SPEED_NUMBER_MAX = 5;
		/// <summary>
		/// Gesture positions in screen-height units: the first is stored at touch-down, the
		/// previous one at the last move frame, and the last at the newest sample.
		/// </summary>
		Vector3 firstTouchPosition_;
		Vector3 previousTouchPosition_;
		Vector3 lastTouchPosition_;
		/// <summary>
		/// swipeStarted_ marks an active gesture; swipeEnded_ lets the swipe callback fire once per
		/// gesture and is cleared when a new gesture starts.
		/// </summary>
		bool swipeStarted_;
		bool swipeEnded_;
		/// <summary>
		/// Finger id of the touch being followed; other fingers are ignored until this gesture
		/// ends.
		/// </summary>
		int swipeTouchId_;
		/// <summary>
		/// Velocity samples with the newest at index 0; swipeSpeedNumber_ counts the valid ones,
		/// capped at SWIPE_SPEED_NUMBER_MAX.
		/// </summary>
		Vector3[] swipeSpeed_ = new Vector3[SWIPE_SPEED_NUMBER_MAX];
		int swipeSpeedNumber_;
		Vector3 swipeSpeedAverage_;
		public float screenProportion;
		public float screenProportionDiv;
		float screenWidth;
		float screenHeight;
		/// <summary>
		/// Time.time at touch-down, used to give EndMove the gesture length in seconds.
		/// </summary>
		float startTouchTimer_;
		Action<Vector2> eventsSwipe_;
		void EventSwipe(Vector2 _swipeSpeed){
			if(eventsSwipe_ != null)
				eventsSwipe_(_swipeSpeed);
		}
		public void AddSwipeListener(Action<Vector2> _eventSwipe){
			RemoveSwipeListener (_eventSwipe);
			eventsSwipe_ += _eventSwipe;
		}
		public void RemoveSwipeListener(Action<Vector2> _eventSwipe){
			eventsSwipe_ -= _eventSwipe;
		}
		Action<Vector2, Vector2> eventsMove_;
		/// <summary>
		/// The first argument is the offset since the previous move frame, the second the offset
		/// since touch-down.
		/// </summary>
		void EventMove(Vector2 _swipeMove, Vector2 _startMove){
			if(eventsMove_ != null)
				eventsMove_(_swipeMove, _startMove);
		}
		public void AddMoveListener(Action<Vector2, Vector2> _eventMove){
			RemoveMoveListener (_eventMove);
			eventsMove_ += _eventMove;
		}
		public void RemoveMoveListener(Action<Vector2, Vector2> _eventMove){
			eventsMove_ -= _eventMove;
		}
		Action<Vector2> eventsStartMove_;
		void EventStartMove(Vector2 _startMove){
			if(eventsStartMove_ != null)
				eventsStartMove_(_startMove);
		}
		public void AddStartMoveListener(Action<Vector2> _eventStartMove){
			RemoveStartMoveListener (_eventStartMove);
			eventsStartMove_ += _eventStartMove;
		}
		public void RemoveStartMoveListener(Action<Vector2> _eventStartMove){
			eventsStartMove_ -= _eventStartMove;
		}
		Action<Vector2, Vector2, float> eventsEndMove_;
		/// <summary>
		/// Receives the last and first positions and the seconds elapsed since the gesture began.
		/// </summary>
		void EventEndMove(Vector2 _endMove, Vector2 _startMove, float _time){
			if(eventsEndMove_ != null)
				eventsEndMove_(_endMove, _startMove, _time);
		}
		public void AddEndMoveListener(Action<Vector2, Vector2, float> _eventEndMove){
			RemoveEndMoveListener (_eventEndMove);
			eventsEndMove_ += _eventEndMove;
		}
		public void RemoveEndMoveListener(Action<Vector2, Vector2, float> _eventEndMove){
			eventsEndMove_ -= _eventEndMove;
		}

		/// <summary>
		/// On a 1920x1080 screen the proportion is 1.777… and its inverse 0.5625.
		/// </summary>
		void RefreshScreen(){
			screenWidth = Screen.width;
			screenHeight = Screen.height;
			screenProportion = (float)screenWidth/(float)screenHeight;
			screenProportionDiv = 1.0F/screenProportion;
		}

		/// <summary>
		/// Divides both axes by height, so y spans 0 to 1 and x spans 0 to the width-to-height
		/// ratio; on 1920x1080 the pixel (960, 540) becomes about (0.889, 0.5). RefreshScreen must
		/// have set screenHeight first, because at its initial zero the division yields infinite
		/// values.
		/// </summary>
		Vector2 GetViewportPosition(Vector2 _pixelPosition){
			Vector2 _viewportPosition = _pixelPosition;
			_viewportPosition.x /= screenHeight;
			_viewportPosition.y /= screenHeight;
			return _viewportPosition;
		}

		/// <summary>
		/// Mouse-button-0 form of the gesture: a press starts it, a held button adds velocity
		/// samples and move events, and the first frame without the button ends it.
		/// </summary>
		void ProcessMouse(float _time){
			Vector2 _tempMousePosition = GetViewportPosition (Input.mousePosition);
			if(swipeStarted_ == false){
				if(Input.GetMouseButtonDown (0)){
					startTouchTimer_ = Time.time;
					firstTouchPosition_ = _tempMousePosition;
					previousTouchPosition_ =  _tempMousePosition;
					lastTouchPosition_ =  _tempMousePosition;
					swipeStarted_ = true;
					swipeEnded_ = false;
					// Resetting the samples keeps the previous gesture's speed out of the new
					// average.
					swipeSpeedNumber_ = 0;
					for(int counter=0; counter<SWIPE_SPEED_NUMBER_MAX; counter++)
						swipeSpeed_ [counter] = Vector3.zero;
					EventStartMove (lastTouchPosition_);
				}
			}else{
				if(Input.GetMouseButton (0)){
					lastTouchPosition_ =  _tempMousePosition;
					if(Time.deltaTime > 0.0F){
						// Shifts samples one slot toward the end, dropping the oldest, so index 0
						// is free for the newest.
						for(int counter = SWIPE_SPEED_NUMBER_MAX-1 ; counter >= 1; counter--)
							swipeSpeed_[counter] = swipeSpeed_[counter-1];
						// Velocity is displacement over time in screen-height units per second,
						// e.g. a move of 0.02 over 0.016 s gives 1.25.
						swipeSpeed_[0] = (lastTouchPosition_-previousTouchPosition_)/_time;
						swipeSpeedNumber_++;
						if(swipeSpeedNumber_ > SWIPE_SPEED_NUMBER_MAX)
							swipeSpeedNumber_ = SWIPE_SPEED_NUMBER_MAX;
						swipeSpeedAverage_ = Vector3.zero; 
						for(int counter=0; counter<swipeSpeedNumber_; counter++)
							swipeSpeedAverage_ += swipeSpeed_[counter];
						// Averages only the valid samples, e.g. two samples of (0.1, 0) and (0.3,
						// 0) give (0.2, 0), which avoids dividing by the full buffer size early in
						// a gesture.
						swipeSpeedAverage_ /= swipeSpeedNumber_;
					}
					EventMove (lastTouchPosition_-previousTouchPosition_, lastTouchPosition_-firstTouchPosition_);
					previousTouchPosition_ = lastTouchPosition_;
				}else{
					// Clearing swipeStarted_ makes this end branch run once; on later frames
					// control goes to the start branch, which waits for a new press.
					swipeStarted_ = false;
					if(swipeEnded_ == false){
						float _magnitude = swipeSpeedAverage_.magnitude; 
						swipeEnded_ = true;
						EventSwipe (swipeSpeedAverage_);
					}
					EventEndMove (lastTouchPosition_, firstTouchPosition_, Time.time-startTouchTimer_);
				}
			}
		}

		/// <summary>
		/// Follows one finger among Input.touchCount touches using the same sampling and events as
		/// ProcessMouse, with the finger matched by fingerId.
		/// </summary>
		void ProcessTouch(float _time){
			Vector2 _tempTouchPosition;
			for(int counter=0; counter<Input.touchCount; counter++){
				Touch _touch = Input.GetTouch (counter);
				if(swipeStarted_ == false){
					// When no gesture is active, any touch in the Began phase can start one; later
					// touches in the same loop then go to the tracking branch.
					if(_touch.phase == TouchPhase.Began){
						_tempTouchPosition = GetViewportPosition (_touch.position);
						startTouchTimer_ = Time.time;
						firstTouchPosition_ = _tempTouchPosition;
						previousTouchPosition_ =  _tempTouchPosition;
						lastTouchPosition_ =  _tempTouchPosition;
						swipeTouchId_ = _touch.fingerId; 
						swipeStarted_ = true;
						swipeEnded_ = false;
						swipeSpeedNumber_ = 0;
						for(int _counter=0; _counter<SWIPE_SPEED_NUMBER_MAX; _counter++)
							swipeSpeed_ [_counter] = Vector3.zero;
						EventStartMove (lastTouchPosition_);
					}
				}else{
					if(_touch.fingerId == swipeTouchId_){
						// A Stationary frame has no displacement, so it adds a zero sample that
						// pulls the average down; after five such frames the reported swipe speed
						// is zero.
						if(_touch.phase == TouchPhase.Moved || _touch.phase == TouchPhase.Stationary){
							_tempTouchPosition = GetViewportPosition(_touch.position);
							lastTouchPosition_ =  _tempTouchPosition;
							if(Time.deltaTime > 0.0F){
								for(int _counter = SWIPE_SPEED_NUMBER_MAX-1 ; _counter >= 1; _counter--)
									swipeSpeed_[_counter] = swipeSpeed_[_counter-1];
								// Unlike ProcessMouse, the sample here is divided by
								// Time.deltaTime.
								swipeSpeed_[0] = (lastTouchPosition_-previousTouchPosition_)/Time.deltaTime;
								swipeSpeedNumber_++;
								if(swipeSpeedNumber_ > SWIPE_SPEED_NUMBER_MAX)
									swipeSpeedNumber_ = SWIPE_SPEED_NUMBER_MAX;
								swipeSpeedAverage_ = Vector3.zero; 
								for(int _counter=0; _counter<swipeSpeedNumber_; _counter++)
									swipeSpeedAverage_ += swipeSpeed_[_counter];
								swipeSpeedAverage_ /= swipeSpeedNumber_;
							}
							EventMove (lastTouchPosition_-previousTouchPosition_, lastTouchPosition_-firstTouchPosition_);
							previousTouchPosition_ = lastTouchPosition_;
							// Once the tracked finger is handled, the remaining touches are not
							// examined this frame.
							break;
						}else if(_touch.phase == TouchPhase.Ended || _touch.phase == TouchPhase.Canceled){
							_tempTouchPosition = GetViewportPosition(_touch.position);
							lastTouchPosition_ =  _tempTouchPosition;
							swipeStarted_ = false;
							if(swipeEnded_ == false){
								float _magnitude = swipeSpeedAverage_.magnitude;
								swipeEnded_ = true;
								EventSwipe (swipeSpeedAverage_);
							}
							EventEndMove (lastTouchPosition_, firstTouchPosition_, Time.time-startTouchTimer_);
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// RefreshScreen comes first so the gesture pass divides by the current screen height, and
		/// button callbacks for a frame run before touch callbacks.
		/// </summary>
		void Update(){
			// A smoothed frame time, passed on to the gesture pass.
			float _time = Time.smoothDeltaTime;
			RefreshScreen ();
			ProcessButtonEscape ();
			ProcessButtonEnter ();
			ProcessButtonSpace ();
			ProcessTouch (_time);
		}
	}
}
