/*
 * Base for a menu driven by a MenuManagerBase: each step has a start method and a poll method, and
 * the defaults finish at once, report no cancel and leave back presses unhandled.
 */
using System;
using UnityEngine;



/// <summary>
/// メニューのコンポーネント
/// </summary>
public abstract class MenuBase : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// このメニューを管理するManager
	/// </summary>
	[System.NonSerialized]
	public MenuManagerBase Manager;

	virtual public void Initialize()
	{
	}

	virtual public bool IsInitializeEnd()
	{
		return true;
	}

	virtual public void InitializeCancel()
	{
	}

	virtual public bool IsInitializeCancel()
	{
		return false;
	}

	virtual public void Begin()
	{
	}

	virtual public bool IsBeginEnd()
	{
		return true;
	}

	virtual public void Terminate()
	{
	}

	virtual public bool IsTerminateEnd()
	{
		return true;
	}

	virtual public void End()
	{
	}

	virtual public bool Prev()
	{
		return false;
	}
}
