/*
 * Carries per-object state for a draggable option: an optional error arrow, its 2D collider and
 * free-form user values and dictionaries that other code reads and resets.
 */
using UnityEngine;
using System.Collections.Generic;

public class HandleTarget : MonoBehaviour
{
    /// <summary>
    /// 出错提示箭头
    /// </summary>
    [HideInInspector]
    public GameObject arrow;
    /// <summary>
    /// 选项碰撞
    /// </summary>
    [HideInInspector]
    public Collider2D col;
    /// <summary>
    /// 用户参数
    /// </summary>
    [HideInInspector]
    public int userInteger;
    [HideInInspector]
    public float userFloat;
    [HideInInspector]
    public bool userBool;
    /// <summary>
    /// 用户自定义数据
    /// </summary>
    [HideInInspector]
    public string userData = string.Empty;

    public Dictionary<string, float> floatDic = new Dictionary<string, float>();

    public Dictionary<string, string> stringDic = new Dictionary<string, string>();

    void Start()
    {
        // arrow stays null when no direct child is named Arrow; col is null without a Collider2D.
        Transform arr = transform.Find("Arrow");
        if (arr)
        {
            arrow = arr.gameObject;
        }
        col = GetComponent<Collider2D>();
    }

	/// <summary>
	/// Clears only the user values; arrow and col are kept.
	/// </summary>
	public void ResetData()
	{
		userData = string.Empty;
		userInteger = 0;
		userFloat = 0;
		userBool = false;
		floatDic.Clear();
		stringDic.Clear();
	}

	/// <summary>
	/// A missing key yields 0 here and an empty string in StringData, so an absent key looks the
	/// same as a stored default.
	/// </summary>
	public float FloatData(string key)
	{
		if (floatDic.ContainsKey(key))
		{
			return floatDic[key]; 
		}

		return 0.0f;
	}

	public string StringData(string key)
	{
		if (stringDic.ContainsKey(key))
		{
			return stringDic[key]; 
		}

		return string.Empty;
	}
}
