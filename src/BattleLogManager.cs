/*
 * Shows a rolling battle log of at most five lines, each typed out over one second, and can clear
 * log text objects by tag.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BattleLogManager : MonoBehaviour
{
	 [HideInInspector]
    public Queue<GameObject> logs = new Queue<GameObject>();
    public GameObject logPrefab;
	private const int MAX = 5;
    public GameObject logParent;

	/// <summary>
	/// Does nothing while the log parent is inactive. When five lines exist, the oldest is dequeued
	/// and destroyed before the new one is added at the end.
	/// </summary>
	public void Push(string value)
	{
		if (!logParent.activeInHierarchy){
            return;
        }
        if (this.logs.Count >= MAX)
        {
            GameObject first = this.logs.Dequeue();
            UnityEngine.Object.Destroy(first);
        }
        GameObject log = UnityEngine.Object.Instantiate<GameObject>(this.logPrefab);
        log.transform.SetParent(this.logParent.transform, false);
        log.GetComponent<Text>().DOText(value, 1f, true, ScrambleMode.None, null);
        this.logs.Enqueue(log);
    }

    /// <summary>
    /// Finds the log objects by the "LogText" tag, not through the queue, and destroys each one
    /// found.
    /// </summary>
    public void DeleteLogText()
    {
        GameObject[] gameobjects = GameObject.FindGameObjectsWithTag("LogText");
        foreach (GameObject go in gameobjects)
        {
            UnityEngine.Object.Destroy(go);
        }
    }
}
