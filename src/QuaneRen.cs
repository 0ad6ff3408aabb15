/*
 * Static helpers shared across the game: clamping frame deltas, toggling GameObjects, reading
 * typed values from JSON dictionaries with zero or null fallbacks, turning WWW responses into
 * FBResult callbacks, and reading device information. The CreateString overloads build numeric
 * text through one shared StringBuilder and the Concat extensions below, which write digits
 * straight into the builder.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using Facebook.MiniJSON;

public class QuaneRen : MonoBehaviour
{
	public delegate void DelegateWwwResult(FBResult _result, string _connectionId);

	/// <summary>
	/// About one thirtieth of a second. GetFrameTime caps deltas at this value, so 0.05 becomes
	/// 0.033333335 while 0.016 passes unchanged.
	/// </summary>
	public const float MAX_FRAME_TIME = 0.033333335f;

	/// <summary>
	/// Every CreateString call clears and reuses this one builder, so calls must not overlap across
	/// threads. Capacity and maximum capacity are both 1024, so appending past 1024 characters
	/// throws ArgumentOutOfRangeException.
	/// </summary>
	static private StringBuilder helperStringBuilder_ = new StringBuilder(1024, 1024);
	
	public static void Log(string _text)
	{
	}
	
	public static float GetFrameTime(float _time)
	{
		if (_time > MAX_FRAME_TIME) {
			return MAX_FRAME_TIME;
		} else {
			return _time;	
		}
	}
	
	/// <summary>
	/// Returns true only when the state actually changed; a null object, or one already in the
	/// requested activeSelf state, returns false without a call.
	/// </summary>
	public static bool SetActive(GameObject _gameObject, bool _activate)
	{
		if (_gameObject == null) {
			return false;
		}
		
		if (_gameObject.activeSelf == _activate) {
			return false;
		}
		
		_gameObject.SetActive(_activate);
		
		return true;
	}

	/// <summary>
	/// Expects a body shaped like {"error": {"code": ...}}. A missing error, an error that is not
	/// an object, or a missing or unparsable code all give 0.
	/// </summary>
	public static int GetServerErrorCode(Dictionary<string, object> _dictionary)
	{
		// error로 되어있는 경우
		object _error = GetObjectFromDictionary(_dictionary, "error");
		
		if (_error != null) {
			// dictionary로 되어있는 경우
			Dictionary<string, object> _errorDictionary = _error as Dictionary<string, object>;
			
			if (_errorDictionary != null) {
				return GetIntValueFromDictionary(_errorDictionary, "code");
			}
		}

		return 0;
	}
	
	public static object GetObjectFromDictionary(Dictionary<string, object> _dictionary, string _key)
	{
		object _return = null;
		
		if (_dictionary.TryGetValue(_key, out _return)) {
			return _return;
		} else {
			return null;
		}
	}
	
	/// <summary>
	/// The value is turned into text by concatenation, so a null value becomes an empty string and,
	/// like any unparsable text such as "3.5", yields 0. The float, long and bool readers work the
	/// same way; bool accepts "True" or "true" but not "1".
	/// </summary>
	public static int GetIntValueFromDictionary(Dictionary<string, object> _dictionary, string _key)
	{
		object _value = null;
		
		if (_dictionary.TryGetValue(_key, out _value)) {
			int _return = 0;
			
			int.TryParse(string.Empty + _value, out _return);
			
			return _return;
		}
		
		return 0;
	}
	
	public static float GetFloatValueFromDictionary(Dictionary<string, object> _dictionary, string _key)
	{
		object _value = null;
		
		if (_dictionary.TryGetValue(_key, out _value)) {
			float _return = 0.0f;
			
			float.TryParse(string.Empty + _value, out _return);
			
			return _return;
		}
		
		return 0.0f;
	}
	
	public static long GetLongValueFromDictionary(Dictionary<string, object> _dictionary, string _key)
	{
		object _value = null;
		
		if (_dictionary.TryGetValue(_key, out _value)) {
			long _return = 0L;
			
			long.TryParse(string.Empty + _value, out _return);
			
			return _return;
		}
		
		return 0L;
	}
	
	public static bool GetBoolValueFromDictionary(Dictionary<string, object> _dictionary, string _key)
	{
		object _value = null;
		
		if (_dictionary.TryGetValue(_key, out _value)) {
			bool _return = false;
			
			bool.TryParse(string.Empty + _value, out _return);
			
			return _return;
		}
		
		return false;
	}
	
	/// <summary>
	/// Unlike the numeric readers, a missing key returns null, while a key that holds null returns
	/// an empty string.
	/// </summary>
	public static string GetStringValueFromDictionary(Dictionary<string, object> _dictionary, string _key)
	{
		object _value = null;
		
		if (_dictionary.TryGetValue(_key, out _value)) {
			return string.Empty + _value;
		}
		
		return null;
	}
	
	public static int GetIntValueFromString(string _text)
	{
		int _number = 0;
		
		int.TryParse(_text, out _number);
		
		return _number;
	}
	
	public static long GetLongValueFromString(string _text)
	{
		long _number = 0;
		
		long.TryParse(_text, out _number);
		
		return _number;
	}
	
	public static float GetFloatValueFromString(string _text)
	{
		float _number = 0;
		
		float.TryParse(_text, out _number);
		
		return _number;
	}
	
	/// <summary>
	/// char.TryParse succeeds only for a string of exactly one character, and it writes '\0' into
	/// its result when it fails.
	/// </summary>
	public static char GetCharValueFromString(string _text)
	{
		char _char = '@';
		
		char.TryParse(_text, out _char);
		
		return _char;
	}
	
	/// <summary>
	/// Yields the WWW until it finishes, then calls _result exactly once, passing _connectionId
	/// through unchanged.
	/// </summary>
	public static IEnumerator WaitForRequest(WWW www, DelegateWwwResult _result, string _connectionId = null)
	{
		yield return www;
		
		// check for errors
		if (www.error != null) {
			_result(new FBResult(null, www.error), _connectionId);
		} else {
			bool _isError = false;
			
			if (string.IsNullOrEmpty(www.text) == false) {
				// 에러 처리
				var _dictionary = Json.Deserialize(www.text) as Dictionary<string, object>;
				
				// dictionary로 되어있는 경우
				if (_dictionary != null) {
					object _error = GetObjectFromDictionary(_dictionary, "error");
					
					// A JSON object body with an "error" key counts as a failure, and the whole
					// body becomes the error text; a body that is empty, not JSON or not an object
					// counts as success.
					if (_error != null) {
						_result(new FBResult(null, www.text), _connectionId);

						_isError = true;
					}
				}
			}
			
			if (_isError == false) {
				_result(new FBResult(www), _connectionId);
			}
		}	
	}
	

	

	
	public static string DeviceUniqueId()
	{		
		return SystemInfo.deviceUniqueIdentifier;
	}
	
	public static string DevicePlatformName()
	{
		return Application.platform.ToString();
	}
	
	public static string DeviceModel()
	{
		return SystemInfo.deviceModel;
	}

	public static string DeviceName()
	{
		return SystemInfo.deviceName;
	}
	
	public static string DeviceOs()
	{
		return SystemInfo.operatingSystem;
	}
	
	/// <summary>
	/// Current UTC offset in whole seconds, for example 32400 for UTC+9 and -18000 for UTC-5.
	/// </summary>
	public static int DeviceTimeZone()
	{
		return (int)(TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).TotalSeconds);
	}	
	
	/// <summary>
	/// Resolves to the int Concat extension below, so no intermediate string is made for the
	/// number; ToString copies the text out before the builder is next reused.
	/// </summary>
	public static string CreateString(int _integer1)
	{
		QuaneRen.helperStringBuilder_.Length = 0;
		
		QuaneRen.helperStringBuilder_.Concat(_integer1);
		
		return QuaneRen.helperStringBuilder_.ToString();
	}

	/// <summary>
	/// CreateString("Lv", 12) gives "Lv12"; the next overload puts the number first.
	/// </summary>
	public static string CreateString(string _text1, int _integer1)
	{
		QuaneRen.helperStringBuilder_.Length = 0;
		
		QuaneRen.helperStringBuilder_.Append(_text1);
		
		QuaneRen.helperStringBuilder_.Concat(_integer1);
		
		return QuaneRen.helperStringBuilder_.ToString();
	}

	public static string CreateString(int _integer1, string _text1)
	{
		QuaneRen.helperStringBuilder_.Length = 0;
		
		QuaneRen.helperStringBuilder_.Concat(_integer1);

		QuaneRen.helperStringBuilder_.Append(_text1);
		
		return QuaneRen.helperStringBuilder_.ToString();
	}
}

/// <summary>
/// Appends numbers to a StringBuilder digit by digit. Every overload ends in the uint version,
/// which reserves space first and then fills the digits from the right.
/// </summary>
public static class StringBuilderExtensions
{
	/// <summary>
	/// Digit characters indexed by digit value, enough for bases up to 16.
	/// </summary>
	static readonly char[] ms_digits = {'0', '1', '2', '3', '4', '5', '6', '7', '8', '9',
	'A', 'B', 'C', 'D', 'E', 'F' };

	static readonly uint ms_default_decimal_places = 5;
	static readonly char ms_default_pad_char = '0';

	/// <summary>
	/// Counts digits by repeated division, where the do-while gives 0 one digit. It then appends
	/// max(pad_amount, digits) copies of pad_char and overwrites them from the end with remainders.
	/// Example: 42 with pad 4 has two digits, so "0000" is appended, then '2' and '4' are written
	/// backwards, giving "0042"; with pad 0 the result is "42".
	/// </summary>
	public static StringBuilder Concat(this StringBuilder string_builder,
	                                   uint uint_val, uint pad_amount, char pad_char, uint base_val)
	{
		// Count number of digits.
		uint num_digits = 0;
		{
			uint div_val = uint_val;
			do
			{
				div_val /= base_val;
				++num_digits;
			}
			while (div_val > 0);
		}
		
		// Add padding.
		string_builder.Append(pad_char, (int)Math.Max(pad_amount, num_digits));
		
		// Process each digit in the value.
		{
			int insert_index = string_builder.Length;
			
			while (num_digits > 0)
			{
				--insert_index;
				string_builder[insert_index] = ms_digits[uint_val%base_val];
				uint_val /= base_val;
				
				--num_digits;
			}
		}
		
		return string_builder;
	}
	
	public static StringBuilder Concat(this StringBuilder string_builder, uint uint_val)
	{
		string_builder.Concat(uint_val,
		                      0, ms_default_pad_char, 10);
		
		return string_builder;
	}
	
	public static StringBuilder Concat(this StringBuilder string_builder, uint uint_val,
	                                   uint pad_amount)
	{
		string_builder.Concat(uint_val,
		                      pad_amount, ms_default_pad_char, 10);
		
		return string_builder;
	}
	
	public static StringBuilder Concat(this StringBuilder string_builder, uint uint_val,
	                                   uint pad_amount, char pad_char)
	{
		string_builder.Concat(uint_val,
		                      pad_amount, pad_char, 10);
		
		return string_builder;
	}
	
	/// <summary>
	/// Padding counts digits only and comes after the sign: -5 with pad 3 gives "-005".
	/// </summary>
	public static StringBuilder Concat(this StringBuilder string_builder, int int_val,
	                                   uint pad_amount, char pad_char, uint base_val)
	{
		if (int_val < 0)
		{
			string_builder.Append('-');
			
			// Negates as -(v+1)+1 so int.MinValue does not overflow: -2147483648 becomes
			// 2147483647, then 2147483648 as a uint.
			uint uint_val = ((uint)(-(int_val+1))) + (uint)1;
			
			string_builder.Concat(uint_val,
			                      pad_amount, pad_char, base_val);
		}
		else
		{
			string_builder.Concat((uint)int_val,
			                      pad_amount, pad_char, base_val);
		}
		
		return string_builder;
	}
	
	public static StringBuilder Concat(this StringBuilder string_builder, int int_val)
	{
		string_builder.Concat(int_val,
		                      0, ms_default_pad_char, 10);
		
		return string_builder;
	}
	
	public static StringBuilder Concat(this StringBuilder string_builder, int int_val,
	                                   uint pad_amount)
	{
		string_builder.Concat(int_val,
		                      pad_amount, ms_default_pad_char, 10);
		
		return string_builder;
	}
	
	public static StringBuilder Concat(this StringBuilder string_builder, int int_val,
	                                   uint pad_amount, char pad_char)
	{
		string_builder.Concat(int_val,
		                      pad_amount, pad_char, 10);
		
		return string_builder;
	}

	public static StringBuilder Concat(this StringBuilder string_builder, float float_val,
	                                   uint decimal_places, uint pad_amount, char pad_char)
	{
		// With no decimal places, the value is rounded half away from zero: 2.5 gives 3 and -2.5
		// gives -3.
		if (decimal_places == 0)
		{
			int int_part;
			
			if (float_val >= 0.0f)
			{
				int_part = (int)(float_val + 0.5f);
			}
			else
			{
				int_part = (int)(float_val - 0.5f);
			}
			
			string_builder.Concat(int_part,
			                      pad_amount, pad_char, 10);
		}
		else
		{
			// Otherwise the integer part is truncated toward zero. The fraction's absolute value
			// is scaled by 10 per place, rounded by adding 0.5 and written zero-padded to the
			// place count. Example: 3.14159 with 2 places gives 3, then 14.159 plus 0.5 truncates
			// to 14, so "3.14"; 0.05 gives 5, padded to "05", so "0.05".
			int int_part = (int)float_val;
			
			string_builder.Concat(int_part,
			                      pad_amount, pad_char, 10);
			
			string_builder.Append('.');

			float fraction_part = Mathf.Abs(float_val - (float)int_part);
			// Saved because the loop below counts decimal_places down to zero.
			uint fraction_digits = decimal_places;

			while (decimal_places > 0)
			{
				fraction_part *= 10.0f;
				--decimal_places;
			}
			
			fraction_part += 0.5f;
			
			string_builder.Concat((uint)fraction_part,
			                      fraction_digits, '0', 10);
		}
		
		return string_builder;
	}
	
	/// <summary>
	/// Five decimal places and no padding.
	/// </summary>
	public static StringBuilder Concat(this StringBuilder string_builder, float float_val)
	{
		string_builder.Concat(float_val,
		                      StringBuilderExtensions.ms_default_decimal_places, 0, ms_default_pad_char);
		
		return string_builder;
	}
	
	public static StringBuilder Concat(this StringBuilder string_builder, float float_val,
	                                   uint decimal_places)
	{
		string_builder.Concat(float_val,
		                      decimal_places, 0, ms_default_pad_char);
		
		return string_builder;
	}
	
	public static StringBuilder Concat(this StringBuilder string_builder, float float_val,
	                                   uint decimal_places, uint pad_amount)
	{
		string_builder.Concat(float_val,
		                      decimal_places, pad_amount, ms_default_pad_char);
		
		return string_builder;
	}
}
