/*
 * Wraps a string-keyed dictionary that Facebook.MiniJSON's Json converts to and from JSON text
 * through the serialized property. Set<T> and Get<T> choose a case by the compile-time type T.
 * Ints, longs, floats, bools and strings are stored as given, and nested JSON objects are stored
 * as their inner dictionary. Lists of JSON become lists of dictionaries, and Vector3, Color and
 * Quaternion become lists of 3 or 4 floats. Get<T> reverses these mappings; for a missing key or
 * data of the wrong shape it logs through Debug.Log and returns a default or zero-filled value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Facebook.MiniJSON;

namespace JalvaBex.MiniJSON {

public class JSON {
	
	private Dictionary<string, object> dictionary;
	
	public JSON() {
		dictionary = new Dictionary<string, object>();
	}
	
	public static void Log(string text) {
		Debug.Log(text);
	}
	
	public string serialized {
		get {
			string serialized_ = Json.Serialize(dictionary);
			return serialized_;
		}
		set {
			// Null or empty text is ignored and the current contents are kept. If the text does
			// not yield a top-level object, for example because it is an array, the cast leaves
			// null and the contents become an empty dictionary.
			if (String.IsNullOrEmpty(value) == true) {
				Log ("JSON set ERROR 1");
				return;
			}
			dictionary = Json.Deserialize(value) as Dictionary<string, object>;
			if (dictionary == null) {
				Log ("JSON set ERROR 2 value: " + value.ToString());
				dictionary = new Dictionary<string, object>();
			}
		}
	}
	
	/// <summary>
	/// Dispatch is on T, not on the runtime type of value, so a value passed as object falls
	/// through to the unsupported branch. The method returns false only for a null or empty key.
	/// Unsupported types are logged and store nothing, yet still return true.
	/// </summary>
	public bool Set<T>(string key, T value) {
		if (string.IsNullOrEmpty(key)) return false;
		
		Type typeDefinition = typeof(T);
		if (typeDefinition == typeof(int)) {
			dictionary[key] = value;
			return true;
		}
		if (typeDefinition == typeof(long)) {
			dictionary[key] = value;
			return true;
		}
		if (typeDefinition == typeof(float)) {
			dictionary[key] = value;
			return true;
		}
		if (typeDefinition == typeof(bool)) {
			dictionary[key] = value;
			return true;
		}
		if (typeDefinition == typeof(string)) {
			dictionary[key] = value;
			return true;
		}
		if (typeDefinition == typeof(JSON)) {
			JSON _value = (JSON)((object)value);
			// The child's own dictionary object is stored, so later changes to the child appear in
			// this object's output. A null child leaves the key untouched but still returns true.
			if (_value != null) dictionary[key] = _value.dictionary;
			return true;
		}
		if (typeDefinition == typeof(List<JSON>)) {
			List<JSON> tempValue = (List<JSON>)(object)value;
			if (tempValue != null) {
				// Each element contributes its dictionary in list order, giving a JSON array of
				// objects.
				List<object> tempList = new List<object>(tempValue.Count);
				foreach (object o in tempValue) {
					JSON e = (JSON)o;
					tempList.Add(e.dictionary);
				}
				dictionary[key] = tempList;
			}
			return true;
		}
		if (typeDefinition == typeof(Vector3)) {
			Vector3 vector3 = (Vector3)((object)value);
			// A Vector3 is stored as [x, y, z]. Get<Vector3> accepts exactly three entries in this
			// order.
			List<object> listVector3 = new List<object>(3);
			listVector3.Add(vector3.x);
			listVector3.Add(vector3.y);
			listVector3.Add(vector3.z);
			dictionary[key] = listVector3;
			return true;
		}
		if (typeDefinition == typeof(Color)) {
			Color color = (Color)((object)value);
			List<object> listColor = new List<object>(4);
			listColor.Add(color.r);
			listColor.Add(color.g);
			listColor.Add(color.b);
			listColor.Add(color.a);
			dictionary[key] = listColor;
			return true;
		}
		if (typeDefinition == typeof(Quaternion)) {
			Quaternion quaternion = (Quaternion)((object)value);
			List<object> listQuaternion = new List<object>(4);
			listQuaternion.Add(quaternion.x);
			listQuaternion.Add(quaternion.y);
			listQuaternion.Add(quaternion.z);
			listQuaternion.Add(quaternion.w);
			dictionary[key] = listQuaternion;
			return true;
		}
		Log("JSON Set ERROR. Not supported type " + typeof(T) + " for key " + key);
		return true;
	}
	
	public T Get<T>(string key) {
		object value = null;
		// A missing key and a stored null both leave value null, so both give default(T), for
		// example 0 for int or null for string.
		dictionary.TryGetValue(key, out value);

		if (value == null) {
			Log ("JSON Get ERROR. Null for key " + key);
			return default(T);
		}
		
		Type typeDefinition = typeof(T);
		if (typeDefinition == typeof(int)) {
			// Convert accepts whatever numeric type the stored value has. A non-integral value is
			// rounded, so 2.5 gives 2, and a value out of the int range throws OverflowException.
			return (T)((object)(Convert.ToInt32(value)));
		}
		if (typeDefinition == typeof(long)) {
			return (T)((object)(Convert.ToInt64(value)));
		}
		if (typeDefinition == typeof(float)) {
			return (T)((object)(Convert.ToSingle(value)));
		}
		if (typeDefinition == typeof(bool)) {
			return (T)((object)(Convert.ToBoolean(value)));
		}
		if (typeDefinition == typeof(string)) {
			return (T)((object)(Convert.ToString(value)));
		}
		if (typeDefinition == typeof(JSON)) {
			// The returned wrapper shares the stored dictionary rather than a copy. On data of the
			// wrong kind it is an empty object.
			JSON json = new JSON();
			if (value is Dictionary<string, object>) {
				json.dictionary = (Dictionary<string, object>)value;
			} else {
				Log("JSON Get ERROR. Wrong data for type " + typeof(T) + " for key " + key);
			}
			return (T)((object)(json));
		}
		if (typeDefinition == typeof(List<JSON>)) {
			if (value is List<object>) {
				List<object> _value = (List<object>)value;
				List<JSON> tempList = new List<JSON>(_value.Count);
				foreach (object o in _value) {
					JSON json = new JSON();
					// Elements that are not objects become empty JSON entries, so the list keeps
					// its length.
					if (o is Dictionary<string, object>) {
						json.dictionary = (Dictionary<string, object>)o;
					}
					tempList.Add(json);
				}
				return (T)((object)(tempList));
			} else {
				Log("JSON Get ERROR. Wrong data for type " + typeof(T) + " for key " + key);
				return default(T);
			}
		}
		if (typeDefinition == typeof(Vector3)) {
			Vector3 vector3;
			// The vector starts as all zeros, and that zero vector is what comes back after a
			// shape error is logged.
			vector3 = new Vector3();
			if (value is List<object>) {
				List<object> _value = (List<object>)value;
				if (_value.Count == 3) {
					vector3.x = Convert.ToSingle(_value[0]);
					vector3.y = Convert.ToSingle(_value[1]);
					vector3.z = Convert.ToSingle(_value[2]);
				} else {
					Log("JSON Get ERROR. 2 Wrong data for  type " + typeof(T) + " for key " + key);
				}
			} else {
				Log("JSON Get ERROR. 3 Wrong data for  type " + typeof(T) + " for key " + key);
			}
			return (T)((object)(vector3));
		}
		if (typeDefinition == typeof(Color)) {
			Color color;
			color = new Color();
			if (value is List<object>) {
				List<object> _value = (List<object>)value;
				if (_value.Count == 4) {
					color.r = Convert.ToSingle(_value[0]);
					color.g = Convert.ToSingle(_value[1]);
					color.b = Convert.ToSingle(_value[2]);
					color.a = Convert.ToSingle(_value[3]);
				} else {
					Log("JSON Get ERROR. 2 Wrong data for  type " + typeof(T) + " for key " + key);
				}
			} else {
				Log("JSON Get ERROR. 3 Wrong data for  type " + typeof(T) + " for key " + key);
			}
			return (T)((object)(color));
		}
		if (typeDefinition == typeof(Quaternion)) {
			Quaternion quaternion;
			// new Quaternion() has all four components zero, not the identity rotation, so
			// malformed data yields (0, 0, 0, 0).
			quaternion = new Quaternion();
			if (value is List<object>) {
				List<object> _value = (List<object>)value;
				if (_value.Count == 4) {
					quaternion.x = Convert.ToSingle(_value[0]);
					quaternion.y = Convert.ToSingle(_value[1]);
					quaternion.z = Convert.ToSingle(_value[2]);
					quaternion.w = Convert.ToSingle(_value[3]);
				} else {
					Log("JSON Get ERROR. 2 Wrong data for  type " + typeof(T) + " for key " + key);
				}
			} else {
				Log("JSON Get ERROR. 3 Wrong data for  type " + typeof(T) + " for key " + key);
			}
			return (T)((object)(quaternion));
		}
		
		Log("JSON Get ERROR. Not supported type " + typeof(T) + " for key " + key);
		return default(T);
	}
	
	public override string ToString() {
		// Returns the same JSON text as the serialized getter.
		return serialized;
	}
	
}

}
