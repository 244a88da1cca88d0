/*
 * Holds named values of any type in a string-keyed dictionary, plus a free identifier string, for
 * passing between views and controllers. SetValue and Combine return the map so calls can be
 * chained. GetValue reads back typed values and falls back to a default instead of throwing.
 */
using System.Collections.Generic;
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Belvovo
{
	/// <summary>
	/// View parameter.
	/// View parameter is used in the communication between view and view, view and controller.
	/// ViewParameter encapsulate a dictionary, the key is use to locate the value.
	/// Mostly, the key is only use within the class.
	/// </summary>
	public class ObjectMap
	{
		private Dictionary<string, System.Object> dictRaw;
		
		/// <summary>
		/// The identifier. 
		/// When view receive a parameter from other places, it use identifier like a event type to 
		/// determine what to do with it.
		/// </summary>
		public string identifier;
		
		public ObjectMap()
		{
			dictRaw = new Dictionary<string, System.Object>();
		}
		
		/// <summary>
		/// Gets the value.<br/>
		/// 
		/// Rule: 
		/// - Write a <color=cyan>GetValue</color> function for a refer type or a value type which has a default value.<br/>
		/// - Write a <color=cyan>GetValueIE</color> for a value type which do not have a default value.<br/>
		/// 
		/// <color=red>[WARTING]</color> While using <color=cyan>GetValue</color>. The default value type MUST match with returned value type.
		/// </summary>
		/// <returns>The value.</returns>
		/// <param name="key">Key.</param>
		/// <param name="defaultValue">Default value.</param>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		public T GetValue<T>(string key, T defaultValue = default(T))
		{
			try
			{
				// Any failure gives defaultValue: a missing or null key, or a cast that does not
				// match the boxed type. For example, an int stored under the key and read with
				// GetValue<long>(key, -1) returns -1.
				return (T)dictRaw[key];
			}
			catch (Exception)
			{
				return defaultValue;
			}
		}

		/// <summary>
		/// Adds the value.
		/// </summary>
		/// <returns>The value.</returns>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		public ObjectMap SetValue(string key, System.Object value)
		{
			try
			{
				// Adds or overwrites. Only a null key fails, and that is logged as a warning
				// rather than thrown.
				if (dictRaw.ContainsKey(key))
				{
					dictRaw[key] = value;
				}
				else
				{
					dictRaw.Add(key, value);
				}
			}
			catch (Exception ex)
			{
				Debug.LogWarning("ViewParameter.SetValue - " + ex.Message + "\n" + ex.StackTrace);
			}

			return this;
		}
		
		/// <summary>
		/// Combine the specified other map.
		/// This function is used to fast combine two ViewParameters.
		/// </summary>
		/// <returns>The combine ViewParameter.</returns>
		/// <param name="otherMap">Other map.</param>
		public ObjectMap Combine(ObjectMap otherMap)
		{
			// Entries of otherMap overwrite equal keys here; its identifier is not copied.
			foreach (var pair in otherMap.dictRaw)
			{
				SetValue(pair.Key, pair.Value);
			}

			return this;
		}

		public static ObjectMap New
		{
			get
			{
				// Each read builds a new, empty map.
				return new ObjectMap();
			}
		}
	}
}
