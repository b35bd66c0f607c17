/*
 * Extension helpers for picking a random element, formatting numbers and rich-text colors, deep
 * copying through binary serialization, mapping enum values to Japanese labels, and coroutines
 * that call an action after a delay. Both random pickers draw from the one shared System.Random
 * instance.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public static class Enhancer {
	public const string COLOR_EQUIP_MAGIC = "#00ffffa0";
	private static readonly System.Random rand = new System.Random();

	/// <summary>
	/// Rand this instance.
	/// </summary>
	public static T Random<T>(this IEnumerable<T> arg) {
		T result = default(T);
		int i = 0;
		// One-pass reservoir pick: the i-th item replaces the result with chance 1/i. With three
		// items, each ends up chosen with chance 1/3. An empty sequence returns default(T).
		foreach(T item in arg) {
			++i;
			if(rand.Next(i) == 0) result = item;
		}
		return result;
	}

	/// <summary>
	/// Rand with the specified 
	/// using specific random
	/// </summary>
	public static T Random<T>(this IEnumerable<T> arg, int randId) {
		T result = default(T);
		int i = 0;
		// Same one-pass pick as the overload above, drawn from the shared generator.
		foreach(T item in arg) {
			++i;
			if(rand.Next(i) == 0) result = item;
		}
		return result;
	}

	/// <summary>
	/// a==>3桁カンマ
	/// </summary>
	/// <returns>The comma.</returns>
	/// <param name="self">Self.</param>
	public static string WithComma(this System.Object self)
	{
		// Groups thousands, e.g. 1234567 becomes "1,234,567" under a culture that uses commas; the
		// trailing 0 keeps zero as "0".
		return string.Format("{0:#,##0}", self);
	}

	/// <summary>
	/// 指定した色を適用
	/// </summary>
	/// <returns>The color.</returns>
	/// <param name="self">Self.</param>
	/// <param name="color">Color.</param>
	public static string WithColor(this string self, string color)
	{
		// Wraps the text in a Unity rich-text color tag, e.g. with COLOR_EQUIP_MAGIC.
		return "<color="+color+">"+self+"</color>";
	}

	/// <summary>
	/// オブジェクトをDeep Copyする
	/// </summary>
	/// <returns>The copy.</returns>
	public static object DeepCopy(this object target) {
		object result;
		var bf = new BinaryFormatter();
		var ms = new MemoryStream();
		try {
			// BinaryFormatter throws unless every object in the graph is serializable; the finally
			// block still closes the stream.
			bf.Serialize(ms, target);
			ms.Position = 0;
			result = bf.Deserialize(ms);
		}
		finally {
			ms.Close();
		}
		return result;
	}

	#region Display Name
	public static string DisplayName(this Equip.Category category) {
		string[] names = { "剣", "斧", "鈍器", "軽防具", "重防具", "鍛冶ツール", "鍛冶装備" };
		// Indexed by the enum's integer value, so the array order must match the enum declaration;
		// a value past the end throws IndexOutOfRangeException.
		return names[(int)category];
	}

	public static string DisplayName(this Item.Kind kind) {
		string[] names = { "素材", "武器", "盾", "兜", "鎧", "脚", "アクセ", "不明" };
		return names[(int)kind];
	}

	public static string DisplayNameHiragana(this Item.Kind kind) {
		string[] names = { "そざい", "ぶき", "たて", "かぶと", "よろい", "あし", "アクセ", "不明" };
		return names[(int)kind];
	}
	#endregion

	#region DelayedMethod
	/// <summary>
	/// Nothing runs until the returned enumerator is passed to StartCoroutine; the action then
	/// fires after waitTime seconds of scaled game time.
	/// </summary>
	public static IEnumerator DelayMethod<T1, T2>(this MonoBehaviour mono, float waitTime, Action<T1, T2> action, T1 t1, T2 t2) {
	    yield return new WaitForSeconds(waitTime);
	    action(t1, t2);
	}

	public static IEnumerator DelayMethod<T>(this MonoBehaviour mono, float waitTime, Action<T> action, T t) {
		yield return new WaitForSeconds(waitTime);
		action(t);
	}

	public static IEnumerator DelayMethod(this MonoBehaviour mono, float waitTime, Action action) {
		yield return new WaitForSeconds(waitTime);
		action();
	}
	#endregion
}
